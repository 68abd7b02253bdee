/*
 * Fetches remote feature switches once asset bundles finish downloading. It posts the channel and
 * version to ConfigURL and reads "redeem" and "idle" as flags. It then marks the config valid and
 * broadcasts "GAME_CONFIG_LOADED".
 */
using UnityEngine;
using System.Collections;
using LitJson;
using Common.Base;
using Common.Event;

namespace Common.Project{
public class GameConfigManager : MonoSingleton<GameConfigManager>{

		public string ConfigURL;

		public bool ShowRedeem = false;
		public bool ShowIdleButton = false;

		private bool mValid = false;

		void Start()
		{
			Messenger.AddListener ("ASSETBUNDLE_DOWNLOAD_COMPLETE", OnLoadComplete);
		}
		
		// Update is called once per frame
		void Update()
		{
		}

		public bool IsValid(){
			return mValid;
		}

		void OnLoadComplete(){
			StartCoroutine (LoadConfig ());
		}

		IEnumerator LoadConfig(){
			WWWForm postData = new WWWForm ();
			postData.AddField ("channel", VersionManager.GetInstance().Channel.ToString ());
			postData.AddField ("version", VersionManager.GetInstance().GetVersion().GetString());
			WWW downloader = new WWW (ConfigURL, postData);
			yield return downloader;
			// On a failed request nothing changes: flags keep their defaults, IsValid stays false
			// and nothing is retried.
			if(downloader!=null && string.IsNullOrEmpty(downloader.error)){
				JsonData res = JsonMapper.ToObject (downloader.text);
				if (res != null) {
					mValid = true;
					// Each value must be an int; 1 gives true, any other number false.
					ShowRedeem = (int)res ["redeem"] == 1;
					ShowIdleButton = (int)res ["idle"] == 1;
					Messenger.Broadcast ("GAME_CONFIG_LOADED");
				}
			}
		}

}
}
