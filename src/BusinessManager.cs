/*
 * Holds the ten businesses as one lazily created instance. The constructor builds each business
 * with InitById and then Load, and GetInstance then calls Init, so UnlockManager.UpdateUnlockZero
 * runs only after all are loaded. Other methods loop over ids 1 to kBusinessCount to total up
 * money, counts and offline earnings, or to pause, resume, jump time or restart every business.
 */
using Common.Base;
using Common.Event;
using Common.Table;
using UnityEngine;

public class BusinessManager
{
    private static BusinessManager sInstance = null;
    public const int kBusinessCount = 10;

    /// <summary>
    /// The array has 11 slots so business ids index it directly. Slot 0 stays null.
    /// </summary>
    private Business[] mBusinesses = new Business[11];

    public BusinessManager()
    {
        for (int i = 1; i <= kBusinessCount; ++i)
        {
            mBusinesses[i] = new Business();
            mBusinesses[i].InitById(i);
            mBusinesses[i].Load();
        }
    }

    public static BusinessManager GetInstance()
    {
        if (sInstance == null)
        {
            sInstance = new BusinessManager();
            sInstance.Init();
        }
        return sInstance;
    }

    private void Init()
    {
        UnlockManager.GetInstance().UpdateUnlockZero();
    }

    public Business[] GetBusinesses()
    {
        return mBusinesses;
    }

    public Business GetBusinessById(int id)
    {
        return mBusinesses[id];
    }

    public int GetMinLevel()
    {
        // The loop starts at 0 and keeps the larger value, so it returns the highest current
        // level. The null check skips slot 0.
        int minLevel = 0;
        foreach (Business business in mBusinesses)
        {
            if (business != null && business.GetCurrentLevel() > minLevel)
            {
                minLevel = business.GetCurrentLevel();
            }
        }
        return minLevel;
    }

    public double GetAllCostMoney()
    {
        double allCost = 0;
        for (int i = 1; i <= kBusinessCount; ++i)
        {
            allCost += mBusinesses[i].GetLevelUpCostedMoney();
        }
        return allCost;
    }

    public void RestartAllBusiness()
    {
        for (int i = 1; i <= kBusinessCount; ++i)
        {
            mBusinesses[i].Restart();
        }
        // Unlocks are reset only after every business has restarted. Opening business 1 then
        // charges its OpenCost.
        UnlockManager.GetInstance().UpdateUnlockZero();
        mBusinesses[1].Open();
        EventCenter.GetInstance().SendEvent("RestartAllBusiness");
    }

    public void JumpHourAllBusiness(int hour)
    {
        for (int i = 1; i <= kBusinessCount; ++i)
        {
            // Hours become seconds, for example 2 hours gives 7200.
            mBusinesses[i].JumpSecond(3600 * hour);
        }
    }

    public void JumpDayAllBusiness(int day)
    {
        for (int i = 1; i <= kBusinessCount; ++i)
        {
            mBusinesses[i].JumpDay(day);
        }
    }

    public bool IsAnyOneBusinessManaged()
    {
        for (int i = 1; i <= kBusinessCount; ++i)
        {
            if (mBusinesses[i].Managed)
            {
                return true;
            }
        }
        return false;
    }

    // 计算离线收益使用金额
    public double GetMoneyByTimeForIdle(double time)
    {
        // 计算离线收益返回值计算单位为钱 
        double money = 0;
        for (int i = 1; i <= kBusinessCount; ++i)
        {
            money += mBusinesses[i].GetMoneyByTimeForIdle(time);
        }
        return money;
    }

    public double GetMoneySpeed()
    {
        double speed = 0;
        for (int i = 1; i <= kBusinessCount; ++i)
        {
            if (mBusinesses[i].Managed)
            {
                // The speed is money per millisecond of cycle time. For example, profit 60 over
                // 3000 ms adds 0.02.
                speed += (mBusinesses[i].GetCurrentProfit() / mBusinesses[i].GetCurrentDuration());
            }
        }
        return speed;
    }

    public int GetBusinessManagerCount()
    {
        int count = 0;
        for (int i = 1; i <= kBusinessCount; ++i)
        {
            if (mBusinesses[i].Managed)
            {
                count++;
            }
        }
        return count;
    }

    public void PauseAllBusiness()
    {
        for (int i = 1; i <= kBusinessCount; ++i)
        {
            // Only opened businesses are paused and resumed, so the resume offset shifts only
            // their start times.
            if (mBusinesses[i].Opened)
            {
                mBusinesses[i].PauseUpdate();
            }
        }
    }

    public void ResumeAllBusiness(double timeOffset)
    {
        for (int i = 1; i <= kBusinessCount; ++i)
        {
            if (mBusinesses[i].Opened)
            {
                mBusinesses[i].ResumeUpdate(timeOffset);
            }
        }
    }
}
