/*
 * Starts the game. Awake loads four tables and initialises player, city and record data, sending a
 * "FirstUpdate" event after each of the seven steps, and Start sends the login request. A
 * successful login stores the session, server time and gold, then asks for city data with that
 * session, so the two requests run strictly in turn. Network errors are shown in a message box
 * while this object lives.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Base;
using Common.Event;
using Common.Project;
using Common.Table;
using Common.UI;
using msg;

public class PreLoad : MonoBehaviour {
	void Awake()
	{
		// Removed again in OnDestroy, so a destroyed loader is not called back.
		Messenger.AddListener<string>("NETWORK_ERROR", OnNetworkError);

		// Each loading step sends one "FirstUpdate"; FirstUpdateMaskController removes its mask after seven.
		string[] tables = { "business", "managers", "unlocks", "upgrades" };
		foreach (string table in tables)
		{
			// Loads the table under its own name from the resource path "Tables/<name>".
			TableDataManager.GetInstance().LoadTable(table, "Tables/" + table);
			EventCenter.GetInstance().SendEvent("FirstUpdate");
		}
		PlayerModel.GetInstance().Init();
		EventCenter.GetInstance().SendEvent("FirstUpdate");
		CWManager.GetInstance().Init();
		EventCenter.GetInstance().SendEvent("FirstUpdate");
		CWShortRecordManager.GetInstance().LoadRecords();
		EventCenter.GetInstance().SendEvent("FirstUpdate");
	}
	// Use this for initialization
	void Start()
	{
		c2s_login request = new c2s_login();
		request.name = PlayerModel.GetInstance().playerName;
		request.password = PlayerModel.GetInstance().password;
		request.device_id = SystemInfo.deviceUniqueIdentifier;
		request.dataeye_id = string.Empty;
		request.device_type = Application.platform.ToString();
		// Without a VersionManager in the scene, the request goes out with no version set.
		VersionManager versionManager = FindObjectOfType<VersionManager>();
		if (versionManager != null)
		{
			request.version = versionManager.PackageVersionString;
		}
		MonoSingleton<ShortConnectManager>.GetInstance().Send((int)ID.ID_c2s_login, request, OnLogin);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener<string>("NETWORK_ERROR", OnNetworkError);
	}

	void OnLogin(NetPackage pk)
	{
		s2c_login response = pk.GetProtoData<s2c_login>();
		// Only 1 counts as success; any other value is logged and stops the chain.
		if (response.success == 1)
		{
			PlayerModel.GetInstance().session = response.session;
			PlayerModel.GetInstance().id = response.player_id;
			TimerManager.SetServerTime(response.server_time);
			AllMoney.GetInstance().SetGold(response.coin);

			// The city counts in the profits and the city button before it is first entered.
			c2s_get_cw_info cwRequest = new c2s_get_cw_info();
			cwRequest.player_id = response.player_id;
			cwRequest.session = response.session;
			MonoSingleton<ShortConnectManager>.GetInstance().Send((int)ID.ID_c2s_get_cw_info, cwRequest, OnCWInfo);
		}
		else
		{
			GLogger.LogError("network", "login failed: " + response.success);
		}
	}

	void OnCWInfo(NetPackage pk)
	{
		s2c_get_cw_info response = pk.GetProtoData<s2c_get_cw_info>();
		// Any other state leaves the city data and angle unchanged.
		if (response.state == 1)
		{
			CWManager.GetInstance().SetFieldData(response.cw);
			AllMoney.GetInstance().SetAngle(response.angle);
		}
	}

	void OnNetworkError(string message)
	{
		MessageBoxController.ShowMessage(message);
	}

	// Update is called once per frame
	void Update()
	{
	}
}
