/*
 * Models one business in an idle game. It reads its settings from the "business" table, runs timed
 * production cycles from StartTime, pays each finished cycle's profit into AllMoney, and stores
 * its state under keys built from "b" plus its id. InitById must run before Load, because Load
 * builds its keys from id and then refreshes unlocks and the cached factors for the loaded level.
 * After that, per-frame Update drives the cycles. Level-ups and the "BuyManager" and "BuyUpgrade"
 * events change the cached factors and the Managed flag that Update and the offline-earning
 * methods read.
 */
using Common.Base;
using Common.Event;
using Common.Table;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Business
{
    public int id;
    public string Name = string.Empty;
    public double LevelCostFactor = 1.0f;
    public string Icon = string.Empty;
    public double StartProfit = 0;
    public double StartDuration = 0;
    public double StartUpCost = 0;
    public double OpenCost = 0;
    public int Level = 1;

    /// <summary>
    /// DateTime.MinValue means no cycle is running, and Update then shows progress 0. Any other
    /// value is the moment the current cycle began.
    /// </summary>
    public DateTime StartTime = DateTime.MinValue;
    public bool Managed = false;
    public bool Opened = false;

    /// <summary>
    /// These three cached multipliers keep their 1.0 defaults until Load or a level or upgrade
    /// change calls the matching Update method.
    /// </summary>
    private double DurationLevelFactor = 1.0f;
    private double UnlockLevelProfitFactor = 1.0f;
    private double UpgradesProfitFactor = 1.0f;


    private float CurrentProcess = 0;

    /// <summary>
    /// mCanLevelUp is how many levels in a row the current money can buy, capped at 200.
    /// mCanLevelUpCost is the total price of that many levels.
    /// </summary>
    private int mCanLevelUp = 0;
    private double mCanLevelUpCost = 0;

    /// <summary>
    /// mSaveTime adds up frame time during running cycles, so saves on cycle completion happen at
    /// most once per second of such time.
    /// </summary>
    private float mSaveTime = 0;
    private bool mPause = false;

    /// <summary>
    /// Every instance listens for both events. OnBuyManager filters by id, and OnBuyUpgrade
    /// refreshes the factors and unlocks no matter which business was upgraded.
    /// </summary>
    public Business()
    {
        EventCenter.GetInstance().AddEventHandler("BuyManager", OnBuyManager);
        EventCenter.GetInstance().AddEventHandler("BuyUpgrade", OnBuyUpgrade);
    }

    /// <summary>
    /// Only static settings are read here. Level, timing and ownership come later from Load.
    /// </summary>
    public void InitById(int iDataId)
    {
        id = iDataId;
        TableData table = TableDataManager.GetInstance().GetTable("business");
        Name = table.GetString(id, "name");
        Icon = table.GetString(id, "icon");
        StartProfit = table.GetDouble(id, "startprofit");
        StartDuration = table.GetDouble(id, "startduration");
        LevelCostFactor = table.GetDouble(id, "upcostfactor");

        StartUpCost = table.GetDouble(id, "startupcost");
        OpenCost = table.GetDouble(id, "opencost");
    }

    public double GetCurrentProfit()
    {
        // Profit is the floored product of all multipliers. For example, StartProfit 4 at
        // effective level 10 with every factor 1 gives 40.
        return Math.Floor(StartProfit * GetCurrentLevel() * UnlockLevelProfitFactor * UpgradesProfitFactor * AllMoney.GetInstance().GetAngelFactor() * CWManager.GetInstance().GetCWFactor());
    }

    public int GetCurrentLevel()
    {
        // The effective level adds levels granted by upgrades to the levels bought. Only Level
        // itself is saved.
        return Level + UpgradesManager.GetInstance().GetLevelUp(id);
    }

    public double GetLevelUpCost(int level)
    {
        double totalCost = 0;
        for (int i = 0; i < level; ++i)
        {
            // Buying n levels sums n steps, each priced StartUpCost times LevelCostFactor^(current
            // level + i - 1) times the manager discount, and floored separately. For example, with
            // StartUpCost 4, factor 1.07, level 1 and no discount, two levels cost floor(4) +
            // floor(4.28) = 8.
            totalCost += Math.Floor(StartUpCost * Math.Pow(LevelCostFactor, GetCurrentLevel() + i - 1) * ManagerDataManager.GetInstance().GetCheaperFactor(id));
        }
        return totalCost;
    }

    public void Save()
    {
        // With id 3 the keys are "b3Level", "b3ST", "b3M" and "b3O".
        string key = "b" + id;
        LocalDataManager.SetInt(key + "Level", Level);
        LocalDataManager.SetString(key + "ST", StartTime.Ticks.ToString());
        LocalDataManager.SetInt(key + "M", Managed ? 1 : 0);
        LocalDataManager.SetInt(key + "O", Opened ? 1 : 0);
    }

    public void Load()
    {
        string key = "b" + id;
        // With no saved level, the field defaults stay in place, but unlocks and factors are still
        // computed below.
        if (LocalDataManager.HasKey(key + "Level"))
        {
            Level = LocalDataManager.GetInt(key + "Level");
            // The start time is stored as its tick count in text and turned back into a DateTime
            // here.
            StartTime = new DateTime(long.Parse(LocalDataManager.GetString(key + "ST")));
            Managed = LocalDataManager.GetInt(key + "M") == 1;
            Opened = LocalDataManager.GetInt(key + "O") == 1;
        }

        UnlockManager.GetInstance().SetUnlock(id, GetCurrentLevel());

        UpdateDurationLevelFactor();
        UpdateUnlockLevelProfitFactor();
        UpdateUpgradesProfitFactor();

        // Business 1 is opened here whatever the saved flag says.
        if (id == 1)
        {
            Opened = true;
        }
    }

    public void LevelUp(int level)
    {
        // This test uses the cached count, so UpdateCanlevelUp or UpdateCanLevelUpOnAddMoney must
        // have run since money last changed.
        if (GetCanLevelUp() >= level)
        {
            // The price is taken before Level grows, because GetLevelUpCost depends on the current
            // level.
            AllMoney.GetInstance().UseMoney(GetLevelUpCost(level));
            Level += level;
            OnLevelChanged();

            Save();
        }
    }

    public int GetCanLevelUp()
    {
        return mCanLevelUp;
    }

    public double GetCanLevelUpCost()
    {
        return mCanLevelUpCost;
    }

    public void UpdateCanlevelUp()
    {
        // 计算可以升级的次数
        mCanLevelUp = 0;
        mCanLevelUpCost = 0;
        double moneyAll = AllMoney.GetInstance().GetAllMoney();
        double levelUpCost = GetLevelUpCost(mCanLevelUp + 1);
        // GetLevelUpCost(n) is the total for n levels, so each step compares money with a growing
        // total. For example, with money 10 and totals 4, 8 and 12, the loop stops with a count of
        // 2 and a cost of 8.
        while (moneyAll >= levelUpCost && mCanLevelUp < 200)
        {
            mCanLevelUpCost = levelUpCost;
            mCanLevelUp++;
            levelUpCost = GetLevelUpCost(mCanLevelUp + 1);
        }
    }

    /// <summary>
    /// This continues from the current count without resetting it. The result holds only if money
    /// has not dropped since the last count.
    /// </summary>
    public void UpdateCanLevelUpOnAddMoney()
    {
        // 累加可以升级的次数，为了防止意外，设置最大次数为200次
        double moneyAll = AllMoney.GetInstance().GetAllMoney();
        double levelUpCost = GetLevelUpCost(mCanLevelUp + 1);
        while (moneyAll >= levelUpCost && mCanLevelUp < 200)
        {
            mCanLevelUpCost = levelUpCost;
            mCanLevelUp++;
            levelUpCost = GetLevelUpCost(mCanLevelUp + 1); // 根据当前升级次数加1进行计算，计算出下一次升级所需价格
        }
    }

    public double GetLevelUpCostedMoney()
    {
        double cost = 0;
        for (int i = 1; i < Level; ++i)
        {
            // This sums the unfloored price of each level bought so far (1 to Level-1), without
            // the manager discount or the levels granted by upgrades.
            cost += StartUpCost * Math.Pow(LevelCostFactor, i - 1);
        }
        return cost;
    }

    public double GetCurrentDuration()
    {
        // The duration is in milliseconds, because Update compares it with elapsed
        // TotalMilliseconds.
        return StartDuration * DurationLevelFactor;
    }

    public float GetCurrentProcess()
    {
        return CurrentProcess;
    }

    public void Update()
    {
        if (!Opened)
        {
            return;
        }

        if (mPause)
        {
            return;
        }

        if (StartTime == DateTime.MinValue)
        {
            CurrentProcess = 0;
            return;
        }

        double offset = (DateTime.Now - StartTime).TotalMilliseconds;
        // If the start lies in the future, for example after ResumeUpdate shifts it forward,
        // nothing happens until that time arrives.
        if (offset < 0)
        {
            return;
        }
        double dur = GetCurrentDuration();
        mSaveTime += Time.deltaTime;
        // One payout is made per finished cycle even if several durations have passed. A managed
        // business restarts at Now, so any overshoot is dropped.
        if (offset >= dur)
        {
            if (Managed)
            {
                StartTime = DateTime.Now;
            }
            else
            {
                // An unmanaged business goes idle after a cycle and waits for Start.
                StartTime = DateTime.MinValue;
            }

            CurrentProcess = 0;
            AllMoney.GetInstance().AddMoney(GetCurrentProfit());
            
            if (mSaveTime > 1f)
            {
                mSaveTime = 0;
                Save();
                AllMoney.GetInstance().Save();
            }
        }
        else
        {
            // Progress is a fraction of the cycle. For example, 1500 ms into a 3000 ms cycle gives
            // 0.5.
            CurrentProcess = (float)(offset / dur);
        }
    }

    public void Start()
    {
        // Start has no effect while a manager runs the business or while a cycle is already in
        // progress.
        if (!Managed && StartTime == DateTime.MinValue)
        {
            StartTime = DateTime.Now;
            Save();
        }
    }

    public void Open()
    {
        AllMoney.GetInstance().UseMoney(OpenCost);
        Opened = true;
        Save();
    }

    public void Restart()
    {
        Level = 1;
        StartTime = DateTime.MinValue;
        Managed = false;
        Opened = false;
        DurationLevelFactor = 1.0f;
        // Level and flags go back to their starting values. Unlocks and profit factors are
        // recomputed just below.
        CurrentProcess = 0;
        // The level is back to 1 and angel upgrades outlast the reset: unlocks and factors are
        // looked up again.
        UnlockManager.GetInstance().SetUnlock(id, GetCurrentLevel());
        UpdateUnlockLevelProfitFactor();
        UpdateUpgradesProfitFactor();
        Save();
    }

    public void JumpSecond(int second)
    {
        if (Managed)
        {
            // The ratio counts how many cycles fit in the jump, including fractions. For example,
            // 3600 s with a 3000 ms duration gives 1200 cycles of profit.
            double ratio = (1000.0 * second) / GetCurrentDuration();
            AllMoney.GetInstance().AddMoney(GetCurrentProfit() * ratio);
        }
    }

    public void JumpDay(int day)
    {
        if (Managed)
        {
            // A day is 86,400,000 ms. The resulting cycle count is not floored.
            double ratio = (1000.0 * 60 * 60 * 24 * day) / GetCurrentDuration();
            AllMoney.GetInstance().AddMoney(GetCurrentProfit() * ratio);
        }
    }

    // 计算使用离线收益期间的收益，返回值计算单位为钱
    public double GetMoneyByTimeForIdle(double time)
    {
        // The time is in milliseconds, like the duration. For example, 10000 ms over 3000 ms
        // cycles gives a ratio of 3.33 and pays floor(2.33) = 2 profits. A ratio below 2, or an
        // unmanaged business, earns 0.
        double ratio = time / GetCurrentDuration();

        if (Managed && ratio >= 2)
        {
            return Math.Floor(ratio - 1) * GetCurrentProfit();
        }

        return 0;
    }

    public void PauseUpdate()
    {
        mPause = true;
    }

    public void ResumeUpdate(double timeOffset)
    {
        mPause = false;

        if (StartTime != DateTime.MinValue)
        {
            // Moving the start forward by the paused span keeps that span out of the cycle
            // progress. An idle business has no start to shift.
            StartTime = StartTime.AddMilliseconds(timeOffset);
            Save();
        } 
    }

    private void UpdateDurationLevelFactor()
    {
        DurationLevelFactor = UnlockManager.GetInstance().GetDurationFactor(id, GetCurrentLevel());
    }

    private void UpdateUnlockLevelProfitFactor()
    {
        UnlockLevelProfitFactor = UnlockManager.GetInstance().GetProfitFactor(id, GetCurrentLevel());
    }

    private void UpdateUpgradesProfitFactor()
    {
        UpgradesProfitFactor = UpgradesManager.GetInstance().GetProfitFactor(id);
    }

    private void OnBuyManager(object sender, System.EventArgs args)
    {
        // The event argument must be a BuyManagerArgs. Only a Run-type manager for this id reacts,
        // and it restarts the cycle from now.
        ManagerData data = (args as BuyManagerArgs).data;

        if (data.businessId == id)
        {
            if (data.manageType == ManageType.Run)
            {
                Managed = true;
                StartTime = DateTime.Now;
                Save();

                Messenger.Broadcast<int>(EventType.E_START_MANAGE_BUSINESS, id);
            }
        }
    }

    private void OnBuyUpgrade(object sender, System.EventArgs args)
    {
        UpdateUpgradesProfitFactor();
        // A Level upgrade raises the current level as a level-up does.
        OnLevelChanged();
    }

    // The current level changed: its factors follow, and the unlocks it reaches are shown.
    private void OnLevelChanged()
    {
        // The duration and unlock factors follow the new level, and SetUnlock returns the unlocks
        // reached at that level for the canvas to show.
        UpdateDurationLevelFactor();
        UpdateUnlockLevelProfitFactor();
        List<UnlockData> datas = UnlockManager.GetInstance().SetUnlock(id, GetCurrentLevel());
        MonoSingleton<UnlockShowCanvasController>.GetInstance().AddUnlockDatas(datas);
    }
}
