/*
 * Distribution channels numbered 0–7 in order; two names share 99, and Other is 100.
 */
using UnityEngine;

namespace Common.Project
{
	public enum EChannelType
	{
		TEST,
		AppStore,
		GooglePlay,
		AndroidQQ,
		AndroidTapTap,
		AndroidMi,
		AndroidMiGlobal,
		AndroidHuawei,
		AndroidWantgame = 99,
		AndroidWelsario = AndroidWantgame,
		Other = 100,
	}
}
