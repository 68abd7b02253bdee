/*
 * Displays and operates one business row. GameManager instantiates the row and calls Init with its
 * Business. From then on, Update advances that business every frame and moves the progress bar.
 * RefreshUI switches between the locked panel and the open panel. On the open panel it fills in
 * the level-up count, cost and button state for GameManager's current levelUpType. Money, manager
 * and upgrade events recompute what can be afforded and redraw the row. Start, Update and the
 * handlers use mBusiness, so Init has to be called before them.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Base;
using Common.Event;
using Common.Project;

public class BusinessController : MonoBehaviour
{

    public Text TLevel;
    public Text TProfit;
    public Text TLevelUpCost;
    public Text TTime;
    public Slider TProcess;
    public Image TProcessImage;
    public Button TStartButton;
    public Text TCanLevelUp;
    public Button TLevelUpButton;
    public Image TIcon;
    public GameObject TBusinessPanel;
    public GameObject TBusinessOpenPanel;
    public Button TBusinessOpenButton;
    public Text TUnopenBusinessName;
    public Text TunopenBusinessCost;

    /// <summary>
    /// Assigned by Init and never cleared. The event handlers and Start dereference it without a
    /// null check.
    /// </summary>
    private Business mBusiness;
    private Sprite mFullSpeedProcess;

    float mUpdateUITime;

    /// <summary>
    /// Handlers are registered in Awake and removed in OnDestroy, so a destroyed row stops
    /// receiving these events.
    /// </summary>
    void Awake()
    {
        EventCenter.GetInstance().AddEventHandler("UseMoney", OnUseMoney);
        EventCenter.GetInstance().AddEventHandler("AddMoney", OnAddMoney);
        EventCenter.GetInstance().AddEventHandler("BuyManager", OnBuyManager);
        EventCenter.GetInstance().AddEventHandler("BuyUpgrade", OnBuyUpgrade);
    }

    void OnDestroy()
    {
        EventCenter.GetInstance().RemoveEventHandler("UseMoney", OnUseMoney);
        EventCenter.GetInstance().RemoveEventHandler("AddMoney", OnAddMoney);
        EventCenter.GetInstance().RemoveEventHandler("BuyManager", OnBuyManager);
        EventCenter.GetInstance().RemoveEventHandler("BuyUpgrade", OnBuyUpgrade);
    }

    void OnBuyManager(object sender, System.EventArgs args)
    {
        RefreshUI();
    }

    void OnBuyUpgrade(object sender, System.EventArgs args)
    {
        RefreshUI();
    }

    void Start()
    {
        mFullSpeedProcess = Resources.Load<Sprite>("Textures/process_2");
        //Set the icon
        TIcon.sprite = Resources.Load<Sprite>("Textures/" + mBusiness.Icon);
    }

    void Update()
    {
        if (mBusiness != null)
        {
            mBusiness.Update();
            // For a managed business whose cycle is 125 or less, the bar is pinned full and the
            // full-speed sprite is used. The time label is not updated in this branch.
            if (mBusiness.GetCurrentDuration() <= 125f && mBusiness.Managed)
            {
                TProcess.value = 1;
                TProcessImage.sprite = mFullSpeedProcess;
            }
            else
            {
                TProcess.value = mBusiness.GetCurrentProcess();
                // Remaining time is duration × (1 − progress). For example, a duration of 1000 at
                // progress 0.25 shows 750.
                TTime.text = GameUtil.FormatTime(mBusiness.GetCurrentDuration() * (1 - mBusiness.GetCurrentProcess()));
            }
        }
    }

    public void Init(Business business)
    {
        mBusiness = business;
        mBusiness.UpdateCanlevelUp();
        RefreshUI();
    }

    public void RefreshUI()
    {
        if (!mBusiness.Opened)
        {
            TBusinessOpenPanel.SetActive(true);
            TBusinessPanel.SetActive(false);

            // The open button is enabled only when money is at least OpenCost, and is re-evaluated
            // on each money event.
            if (mBusiness.OpenCost <= Singleton<AllMoney>.GetInstance().GetAllMoney())
            {
                TBusinessOpenButton.interactable = true;
            }
            else
            {
                TBusinessOpenButton.interactable = false;
            }

            TUnopenBusinessName.text = Singleton<LocalizationManager>.GetInstance().GetString(mBusiness.Name);
            TunopenBusinessCost.text = Singleton<MoneyFormat>.GetInstance().Format(mBusiness.OpenCost);
        }
        else
        {
            TBusinessOpenPanel.SetActive(false);
            TBusinessPanel.SetActive(true);
            TLevel.text = mBusiness.GetCurrentLevel().ToString();
            TProfit.text = Singleton<MoneyFormat>.GetInstance().Format(mBusiness.GetCurrentProfit());

            // In the fixed modes, the button needs at least that many affordable levels, yet the
            // cost of the full step is still shown. For example, in Ten mode with 7 affordable
            // levels, the button is disabled and the label shows the cost of 10.
            switch (MonoSceneSingleton<GameManager>.GetInstance().levelUpType)
            {
                case LevelUpType.One:
                    TCanLevelUp.text = "X 1";
                    TLevelUpButton.interactable = mBusiness.GetCanLevelUp() >= 1;
                    TLevelUpCost.text = Singleton<MoneyFormat>.GetInstance().Format(mBusiness.GetLevelUpCost(1));
                    break;

                case LevelUpType.Ten:
                    TCanLevelUp.text = "X 10";
                    TLevelUpButton.interactable = mBusiness.GetCanLevelUp() >= 10;
                    TLevelUpCost.text = Singleton<MoneyFormat>.GetInstance().Format(mBusiness.GetLevelUpCost(10));
                    break;

                case LevelUpType.Hundred:
                    TCanLevelUp.text = "X 100";
                    TLevelUpButton.interactable = mBusiness.GetCanLevelUp() >= 100;
                    TLevelUpCost.text = Singleton<MoneyFormat>.GetInstance().Format(mBusiness.GetLevelUpCost(100));
                    break;

                // Max mode shows the affordable count and its total cost. When nothing is
                // affordable, it shows the cost of a single level instead, with the button
                // disabled.
                case LevelUpType.Max:
                    TCanLevelUp.text = "X " + mBusiness.GetCanLevelUp().ToString();
                    TLevelUpButton.interactable = mBusiness.GetCanLevelUp() >= 1;
                    if (mBusiness.GetCanLevelUp() > 0)
                    {
                        TLevelUpCost.text = Singleton<MoneyFormat>.GetInstance().Format(mBusiness.GetCanLevelUpCost());
                    }
                    else
                    {
                        TLevelUpCost.text = Singleton<MoneyFormat>.GetInstance().Format(mBusiness.GetLevelUpCost(1));
                    }
                    break;
            }
        }
    }

    public void StartBusiness()
    {
        if (mBusiness != null)
        {
            mBusiness.Start();
            MonoSingleton<AudioPlayer>.GetInstance().PlayAudio("Audio/snd_business");
        }
    }

    /// <summary>
    /// Uses the same mode-to-count mapping as RefreshUI. Max levels up by whatever GetCanLevelUp
    /// currently reports.
    /// </summary>
    public void UpLevel()
    {
        if (mBusiness != null)
        {
            switch (MonoSceneSingleton<GameManager>.GetInstance().levelUpType)
            {
                case LevelUpType.One:
                    mBusiness.LevelUp(1);
                    break;
                case LevelUpType.Ten:
                    mBusiness.LevelUp(10);
                    break;
                case LevelUpType.Hundred:
                    mBusiness.LevelUp(100);
                    break;
                case LevelUpType.Max:
                    mBusiness.LevelUp(mBusiness.GetCanLevelUp());
                    break;
            }
            // Money was spent, so what can be afforded is recomputed before the row is redrawn.
            mBusiness.UpdateCanlevelUp();
            RefreshUI();
            MonoSingleton<AudioPlayer>.GetInstance().PlayAudio("Audio/snd_coin");
        }
    }

    public void OpenBusiness()
    {
        // This method does not check OpenCost. RefreshUI only disables the button when money is
        // short.
        mBusiness.Open();
        mBusiness.UpdateCanlevelUp();
        RefreshUI();
        MonoSingleton<AudioPlayer>.GetInstance().PlayAudio("Audio/snd_build");
    }

    void OnAddMoney(object sender, System.EventArgs args)
    {
        mUpdateUITime += Time.deltaTime;

        // Gaining money uses the add-money recompute, while spending money (OnUseMoney) uses the
        // full UpdateCanlevelUp.
        mBusiness.UpdateCanLevelUpOnAddMoney();
        RefreshUI();

        if (mUpdateUITime > 0.2f)
        {
            mUpdateUITime = 0;
        }
    }

    void OnUseMoney(object sender, System.EventArgs args)
    {
        mBusiness.UpdateCanlevelUp();
        RefreshUI();
    }
}
