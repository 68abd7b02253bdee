/*
 * Runs the main business screen as a scene singleton. On awake it creates the manager singletons
 * and listens for the business-reset event. Start restores the saved level-up mode, builds one
 * BusinessControl row per business, and sets the mode label and CW button. OnSwitchLevelUp cycles
 * the mode, saves it and redraws every row. OnCW checks the nickname and unlock condition, then
 * requests CW info and the enemy list. A successful reply opens the colorful scene and makes this
 * canvas ignore raycasts. AddIdleMoney turns offline time into money, with returns that shrink
 * after the first hour.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Common.UI;
using Common.Base;
using Common.Project;
using Common.Event;
using msg;

/// <summary>
/// Saved to local data as its int value and cast back in Start, so reordering these members changes
/// what a saved value means.
/// </summary>
public enum LevelUpType{
    One,
    Ten,
    Hundred,
    Max
}

public class GameManager : MonoSceneSingleton<GameManager>, ICanvasRaycastFilter
{

    public GameObject Container;
    public GameObject GameMenu;
    public LocalizationText SwitchLevelUp;
    public GameObject TStore;
    public GameObject ColorWorld;
    public GameObject CWUI;
    public GameObject PlayerNameController;
    public GameObject InvestmentPanel;
    /// <summary>
    /// Read by every BusinessController in RefreshUI and UpLevel. When no saved value exists, the
    /// inspector value becomes the default and is written out.
    /// </summary>
    public LevelUpType levelUpType;

    public GameObject CWButton;

    /// <summary>
    /// Indexed by business index, so slot 0 stays empty. This array assumes GetBusinesses returns
    /// at most 11 entries.
    /// </summary>
    private GameObject[] mBusinessControls = new GameObject[11];
    private bool mEnableTouch = true;

    const string kLevelUpKey = "LevelUpType";

    protected override void OnSingletonAwake()
    {
        // These GetInstance calls only create the singletons, before Start builds rows that rely
        // on them.
        Singleton<ManagerDataManager>.GetInstance();
        Singleton<UnlockManager>.GetInstance();
        Singleton<UpgradesManager>.GetInstance();
        Singleton<ShopManager>.GetInstance();

        EventCenter.GetInstance().AddEventHandler("RestartAllBusiness", OnResetBusiness);
    }

    void OnResetBusiness(object sender, System.EventArgs args)
    {
        InitBusinesses();
    }

    // Use this for initialization
    void Start()
    {
        if (LocalDataManager.HasKey(kLevelUpKey))
        {
            levelUpType = (LevelUpType)LocalDataManager.GetInt(kLevelUpKey);
        }
        else
        {
            LocalDataManager.SetInt(kLevelUpKey, (int)levelUpType);
        }
        
        InitBusinesses();

        RefreshUI();
        UpdateCWButton();

        Messenger.AddListener<double>(EventType.E_ANGLE_CHANGED, OnAngleChange);
    }

    void OnDestroy()
    {
        EventCenter.GetInstance().RemoveEventHandler("RestartAllBusiness", OnResetBusiness);
        Messenger.RemoveListener<double>(EventType.E_ANGLE_CHANGED, OnAngleChange);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void InitBusinesses()
    {
        // Old rows are removed first, so rebuilding after a reset does not duplicate them.
        Common.Util.RemoveAllChildren(Container);

        Business[] businesses = BusinessManager.GetInstance().GetBusinesses();
        // Starts at 1, so the business at index 0 never gets a row.
        for (int i = 1; i < businesses.Length; ++i)
        {
            if (businesses[i] != null)
            {
                GameObject businessControl = Instantiate(Resources.Load("UI/BusinessControl")) as GameObject;
                businessControl.transform.SetParent(Container.transform);
                businessControl.transform.localScale = Vector3.one;
                businessControl.GetComponent<BusinessController>().Init(businesses[i]);
                mBusinessControls[i] = businessControl;
            }
        }

        // The saved value is a string with default "0", and long.Parse throws if it is not
        // numeric. Any positive value pauses every business after the rows are built.
        long idleStartTime = long.Parse(LocalDataManager.GetString("idle_start_time", "0"));

        if (idleStartTime > 0){
            for (int i = 1; i < businesses.Length; ++i) {
                if (businesses[i] != null) {
                    businesses[i].PauseUpdate();
                }
            }
        }
    }

    void OnAngleChange(double angle)
    {
        UpdateCWButton();
    }

    public void OnMenu()
    {
        MonoSingleton<AdRewardManager>.GetInstance().TryToShowAdHard();

        GameMenu.SetActive(true);

        // 播放音效.
        MonoSingleton<AudioPlayer>.GetInstance().PlayAudio("Audio/snd_button");
    }

    public void OnStore()
    {
        TStore.SetActive(true);

        // 播放音效.
        MonoSingleton<AudioPlayer>.GetInstance().PlayAudio("Audio/snd_button");
    }

    public void OnCW()
    {
        // The nickname check comes first. After that, the CW is open if the player owns any
        // property or at least 100 angels; otherwise an alert offers to open the investment panel.
        if (string.IsNullOrEmpty(Singleton<PlayerModel>.GetInstance().nickname)){

            MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("need_name_before_cw"), OnOpenNameSetting);

        } else if ( Singleton<CWManager>.GetInstance().GetAllProperty() > 0 || Singleton<AllMoney>.GetInstance().GetAllAngel() >= 100 ){

            UpdateCWInfo();

        } else {

            MessageBoxController.ShowMessage(String.Format(Singleton<LocalizationManager>.GetInstance().GetString("first_enter_cw_alert"), 100), GotoInvestment, Singleton<LocalizationManager>.GetInstance().GetString("go_investment"), Singleton<LocalizationManager>.GetInstance().GetString("close"));

        }

        MonoSingleton<AudioPlayer>.GetInstance().PlayAudio("Audio/snd_button");
    }

    private void UpdateCWInfo()
    {
        // The two requests are sent separately and each has its own callback, so this code does
        // not fix which reply arrives first.
        c2s_get_cw_info request = new c2s_get_cw_info();
        request.player_id = Singleton<PlayerModel>.GetInstance().id;
        request.session = Singleton<PlayerModel>.GetInstance().session;

        MonoSingleton<ShortConnectManager>.GetInstance().Send((int)ID.ID_c2s_get_cw_info, request, OnUpdateCWInfoResponse);

        // Get the enemy list.
        
        c2s_get_enemy_list requestEnemy = new c2s_get_enemy_list();
        requestEnemy.player_id = Singleton<PlayerModel>.GetInstance().id;
        requestEnemy.session = Singleton<PlayerModel>.GetInstance().session;

        MonoSingleton<ShortConnectManager>.GetInstance().Send((int)ID.ID_c2s_get_enemy_list, requestEnemy, OnGetEnemyList);
    }

    private void OnUpdateCWInfoResponse(NetPackage pk)
    {
        s2c_get_cw_info response = pk.GetProtoData<s2c_get_cw_info>();
        if (response.state == 1)
        {
            Singleton<PlayerModel>.GetInstance().CWRanking = response.ranking;
            Singleton<AllMoney>.GetInstance().SetAngle(response.angle);
            Singleton<CWManager>.GetInstance().SetFieldData(response.cw);
            Singleton<CWShortRecordManager>.GetInstance().newRecordNumber = response.new_record_count;

            MonoSceneSingleton<ColorfulScene>.GetInstance().LoadFields(CWType.Mine);
            MonoSceneSingleton<ColorfulScene>.GetInstance().Show();

            // With touch off, IsRaycastLocationValid returns false, so this canvas ignores input
            // while the colorful scene is shown. Something has to set enableTouch back to true.
            mEnableTouch = false;
        }
    }

    private void OnGetEnemyList(NetPackage pk)
    {
        s2c_get_enemy_list response = pk.GetProtoData<s2c_get_enemy_list>();
        if (response.state == 1)
        {
            List<CWLadderItemData> enemyList = new List<CWLadderItemData>();
            foreach( cw_ladder_player player in response.enemys){
                CWLadderItemData item = new CWLadderItemData(player);
                enemyList.Add(item);
            }
            Singleton<PlayerModel>.GetInstance().enemy = enemyList;
            Messenger.Broadcast(EventType.E_ENEMY_LIST_CHANGE);
        }

    }

    /// <summary>
    /// Uses the same unlock condition as OnCW. It is re-checked at Start and on every
    /// E_ANGLE_CHANGED.
    /// </summary>
    public void UpdateCWButton()
    {
        if ( Singleton<CWManager>.GetInstance().GetAllProperty() > 0 || Singleton<AllMoney>.GetInstance().GetAllAngel() >= 100 ){
            CWButton.SetActive(true);
        } else {
            CWButton.SetActive(false);
        }
    }

    private void OnOpenNameSetting(bool ok)
    {
        // The bool is ignored, so the name panel opens whichever button closes the message.
        PlayerNameController.SetActive(true);
    }

    private void GotoInvestment(bool ok)
    {
        if (ok){
            InvestmentPanel.SetActive(true);
            InvestmentPanel.GetComponent<AngelCanvasController>().Init();
        } else {
            
        }
    }

    public bool enableTouch
    {
        get
        {
            return mEnableTouch;
        }
        set
        {
            mEnableTouch = value;
        }
    }

    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return mEnableTouch;
    }

    public void OnSwitchLevelUp()
    {
        // The mode cycles One, Ten, Hundred, Max and back to One.
        switch (levelUpType)
        {
            case LevelUpType.One:
                levelUpType = LevelUpType.Ten;
                break;
            case LevelUpType.Ten:
                levelUpType = LevelUpType.Hundred;
                break;
            case LevelUpType.Hundred:
                levelUpType = LevelUpType.Max;
                break;
            case LevelUpType.Max:
                levelUpType = LevelUpType.One;
                break;
        }
        RefreshUI();
        // Every existing row is redrawn so that its count, cost and button state match the new
        // mode at once.
        for (int i = 0; i < mBusinessControls.Length; i++)
        {
            if (mBusinessControls[i] != null)
            {
                mBusinessControls[i].GetComponent<BusinessController>().RefreshUI();
            }
        }
        //Save the switch state
        LocalDataManager.SetInt(kLevelUpKey, (int)levelUpType);

        MonoSingleton<AudioPlayer>.GetInstance().PlayAudio("Audio/snd_button");
    }

    private void RefreshUI()
    {
        switch (levelUpType)
        {
            case LevelUpType.One:
                SwitchLevelUp.text = Singleton<LocalizationManager>.GetInstance().GetString("multiply1");
                break;
            case LevelUpType.Ten:
                SwitchLevelUp.text = Singleton<LocalizationManager>.GetInstance().GetString("multiply10");
                break;
            case LevelUpType.Hundred:
                SwitchLevelUp.text = Singleton<LocalizationManager>.GetInstance().GetString("multiply100");
                break;
            case LevelUpType.Max:
                SwitchLevelUp.text = Singleton<LocalizationManager>.GetInstance().GetString("max");
                break;
        }
    }

    /// <summary>
    /// timeSpan is in milliseconds. Under 60 s only an alert is shown. The first hour counts in
    /// full. Time beyond that is credited at a rate that falls linearly from 1 to 0 over 23 hours.
    /// </summary>
    public void AddIdleMoney(double timeSpan)
    {
        // 只在60秒以上的时间间隔才有意义.
        if (timeSpan > 60000)
        {
            if (timeSpan > 3600000){
                double extraTime = timeSpan - 3600000;
                // For 23 hours or more of extra time, the factor is (0 + 1) / 2 = 0.5, giving
                // 3600000 + 41400000 = 45000000 ms, which is the cap. For 11.5 hours extra, the
                // factor is (0.5 + 1) / 2 = 0.75, giving 3600000 + 31050000 ms.
                timeSpan = 3600000 + ( Math.Max(82800000 - extraTime, 0) / 82800000 + 1 ) / 2 * Math.Min(82800000, extraTime);
            }

            double money = BusinessManager.GetInstance().GetMoneyByTimeForIdle(timeSpan);
            // A result of 1 or less credits nothing and shows no message.
            if (money > 1)
            {
                Singleton<AllMoney>.GetInstance().AddMoney(money);
                MessageBoxController.ShowMessage(string.Format(Singleton<LocalizationManager>.GetInstance().GetString("idle_reward"), Singleton<MoneyFormat>.GetInstance().Format(money)));
            }
        } else {
            MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("idle_mode_short_time_alert"));
        }
    }

}
