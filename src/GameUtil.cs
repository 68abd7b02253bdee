/*
 * Static display helpers that turn millisecond durations into clock text, business ids into
 * texture paths, and cost types into localized unit strings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Common.Project;
using System.Text;

public class GameUtil
{
	public GameUtil ()
	{

	}

	/// <summary>
	/// t is in milliseconds, e.g. 3725000 gives 1 h, then 2 min from the 125000 left, then 5 s, so
	/// "01:02:05"; hours above 99 print in full.
	/// </summary>
	public static string FormatTime(double t)
	{
		int hour = (int)Math.Floor(t / (60 * 60 * 1000));
		double secFirst = t - hour * (60 * 60 * 1000);
		int min = (int)Math.Floor(secFirst / (60 * 1000));
		double secLast = secFirst - min * (60 * 1000);
		int sec = (int)Math.Floor(secLast / 1000);

		return string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
	}

	public static string GetBusinessIcon(int id)
	{
		// Ids 1 through kBusinessCount come from BusinessManager, 0 and 99 have fixed icons, and
		// any other id gives an empty string.
		if (id >= 1 && id <= BusinessManager.kBusinessCount)
		{
			return "Textures/" + BusinessManager.GetInstance().GetBusinessById(id).Icon;
		}
		else if (id == 0)
		{
			return "Textures/icon0";
		} 
		else if (id == 99)
		{
			return "Textures/icon99";
		}
		else
		{
			return string.Empty;
		}
	}

	public static string GetMoneyType(CostType type)
	{
		if (type == CostType.Money)
		{
			return LocalizationManager.GetInstance().GetString("cash_unit");
		}
		else
		{
			return LocalizationManager.GetInstance().GetString("investment_unit");
		}
	}
}
