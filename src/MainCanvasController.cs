/*
 * Keeps the main HUD current and drives idle mode. Messenger events refresh the cash label, the
 * player name and avatar, and the idle button. The idle button shows only with a valid game
 * config, ShowIdleButton set and GetBusinessManagerCount() above zero. Idle mode starts after a
 * confirmation and a server reply: the server's start time is saved under "idle_start_time",
 * IdlePanel shows and all businesses pause. Ending it asks the server for the elapsed time and
 * resumes with that. When offline and confirmed, it resumes with zero instead, and either way the
 * saved time is reset to "0".
 */
using Common.Base;
using Common.Event;
using Common.Project;
using Common.UI;
using msg;
using UnityEngine;
using UnityEngine.UI;

public class MainCanvasController : MonoBehaviour
{
    public Text CashText;
    public PlayerNamePanelController PlayerNameController;
    public Image AvatarImage;
    public Text PlayerName;
    public GameObject IdlePanel;
    public GameObject IdleButton;

    // Use this for initialization
    void Start ()
    {
        Messenger.AddListener<double>(EventType.E_CASH_CHANGED, UpdateCash);
        Messenger.AddListener(EventType.E_UPDATE_PLAYER_INFO, UpdatePlayerInfo);
        Messenger.AddListener<int>(EventType.E_START_MANAGE_BUSINESS, OnStartManageBusiness);
        Messenger.AddListener(EventType.E_INVESTMENT, OnInvestment);
        Messenger.AddListener("GAME_CONFIG_LOADED", OnGameConfigLoaded);

        // The listeners only catch later changes, so the current cash and player info are drawn
        // once here.
        UpdateCash(AllMoney.GetInstance().GetAllMoney());
        UpdatePlayerInfo();

        // A nonzero saved start time means idle mode was still on when the game last stopped, so
        // the panel is shown again. The value is only ever written as "0" or a server long, which
        // long.Parse accepts.
        long t = long.Parse(LocalDataManager.GetString("idle_start_time", "0"));
        if(t > 0)
        {
            IdlePanel.SetActive(true);
        }

        // OnStartManageBusiness ignores its id, so 0 just triggers the idle button check.
        OnStartManageBusiness(0);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<double>(EventType.E_CASH_CHANGED, UpdateCash);
        Messenger.RemoveListener(EventType.E_UPDATE_PLAYER_INFO, UpdatePlayerInfo);
        Messenger.RemoveListener<int>(EventType.E_START_MANAGE_BUSINESS, OnStartManageBusiness);
        Messenger.RemoveListener(EventType.E_INVESTMENT, OnInvestment);
        Messenger.RemoveListener("GAME_CONFIG_LOADED", OnGameConfigLoaded);
    }

    void OnInvestment()
    {
        OnStartManageBusiness(0);
    }

    void OnGameConfigLoaded()
    {
        OnStartManageBusiness(0);
    }

    void OnStartManageBusiness(int id)
    {
        if(MonoSingleton<GameConfigManager>.GetInstance().IsValid()
            && MonoSingleton<GameConfigManager>.GetInstance().ShowIdleButton
            && BusinessManager.GetInstance().GetBusinessManagerCount() > 0)
        {
            IdleButton.SetActive(true);
        }else
        {
            IdleButton.SetActive(false);
        }
    }
	// Update is called once per frame
	void Update () {
		
	}

    void UpdateCash(double cash)
    {
        CashText.text = LocalizationManager.GetInstance().GetString("cash") + ":" + MoneyFormat.GetInstance().Format(cash);
    }

    void UpdatePlayerInfo()
    {
        PlayerName.text = PlayerModel.GetInstance().nickname;
        // With an avatarId of 0 or less, the current sprite is kept; avatarId 3 loads
        // "Textures/avatar_3".
        if(PlayerModel.GetInstance().avatarId > 0)
        {
            string path = string.Format("Textures/avatar_{0}", PlayerModel.GetInstance().avatarId);
            AvatarImage.sprite = ResourceLoader.LoadResource<Sprite>(path, false);
        }
    }

    public void OnOpenPlayerName()
    {
        PlayerNameController.gameObject.SetActive(true);
    }

    public void StartIdleMode()
    {
        MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("idle_mode_alert"), StartIdleModeInternal);
    }

    void StartIdleModeInternal(bool ok)
    {
        if(ok)
        {
            c2s_start_idle_mode request = new c2s_start_idle_mode();
            request.player_id = PlayerModel.GetInstance().id;
            request.session = PlayerModel.GetInstance().session;
            MonoSingleton<ShortConnectManager>.GetInstance().Send<c2s_start_idle_mode>((int)ID.ID_c2s_start_idle_mode, request, StartIdleResponse);
        }
    }

    void StartIdleResponse(NetPackage pk)
    {
        s2c_start_idle_mode data = pk.GetProtoData<s2c_start_idle_mode>();
        // State 1 is the only success value; anything else shows a generic error and leaves idle
        // mode off.
        if(data.state == 1)
        {
            LocalDataManager.SetString("idle_start_time", data.start_time.ToString());
            IdlePanel.SetActive(true);
            BusinessManager.GetInstance().PauseAllBusiness();
        }else
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("unknown_error"));
        }
    }

    public void EndIdleMode()
    {
        if(PlayerModel.GetInstance().IsLogin())
        {
            c2s_end_idle_mode request = new c2s_end_idle_mode();
            request.player_id = PlayerModel.GetInstance().id;
            request.session = PlayerModel.GetInstance().session;
            // The start time saved at idle start is sent back with the request.
            request.start_time = long.Parse(LocalDataManager.GetString("idle_start_time", "0"));
            MonoSingleton<ShortConnectManager>.GetInstance().Send<c2s_end_idle_mode>((int)ID.ID_c2s_end_idle_mode, request, EndIdleResponse);
        }else
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("idle_mode_net_alert"), EndIdleWithoutNetAlert);
        }
    }

    public void EndIdleWithoutNetAlert(bool ok)
    {
        if (ok)
        {
            BusinessManager.GetInstance().ResumeAllBusiness(0);
            LocalDataManager.SetString("idle_start_time", "0");
            IdlePanel.SetActive(false);
        }
    }

    void EndIdleResponse(NetPackage pk)
    {
        s2c_end_idle_mode data = pk.GetProtoData<s2c_end_idle_mode>();
        if(data.state == 1)
        {
            // Example: start_time 1000 and end_time 4600 give t = 3600, which is paid out through
            // AddIdleMoney and passed to ResumeAllBusiness. A failed reply resumes with 0 and pays
            // nothing.
            long t = data.end_time - data.start_time;
            GameManager.GetInstance().AddIdleMoney(t);
            BusinessManager.GetInstance().ResumeAllBusiness(t);
        }else
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("idle_mode_failed"));
            BusinessManager.GetInstance().ResumeAllBusiness(0);
        }
        // Reached on success and failure alike, so a failed end request still leaves idle mode.
        LocalDataManager.SetString("idle_start_time", "0");
        IdlePanel.SetActive(false);
    }
}
