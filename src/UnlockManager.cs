/*
 * Loads every row of the "unlocks" table and groups the rows by business id. The list for business
 * 0 holds unlocks governed by the lowest business level. SetUnlock recomputes which entries a
 * business has reached at a given level and returns only those newly reached. It also records how
 * many are reached, for GetUnlockedCount. GetDurationFactor and GetProfitFactor turn reached
 * entries into multipliers, and UpdateUnlockZero refreshes business 0 from BusinessManager's
 * minimum level.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Table;
using Common.Event;
using Common.UI;
using Common.Base;

/// <summary>
/// One row of the "unlocks" table; unlock is runtime state set by UnlockManager and is not saved
/// here.
/// </summary>
public class UnlockData
{
    public int id = 0;
    public string name;
    public string context;
    public int businessId;
    public int unlockLevel;
    public UnlockType unlockType;
    public int profitTimes;

    public bool unlock = false;

    public UnlockData()
    {

    }

    /// <summary>
    /// If the table is missing, every field except id keeps its default.
    /// </summary>
    public void InitById(int dataId)
    {
        id = dataId;
        TableData data = TableDataManager.GetInstance().GetTable("unlocks");
        if (data != null)
        {
            name = data.GetString(id, "name");
            context = data.GetString(id, "context");
            businessId = data.GetInt(id, "businessid");
            unlockLevel = data.GetInt(id, "unlocklevel");
            unlockType = (UnlockType)data.GetInt(id, "unlocktype");
            profitTimes = data.GetInt(id, "profittimes");
        }
    }

}

public class UnlockManager : Singleton<UnlockManager>
{
    int mUnlockDataCount = 0;
    /// <summary>
    /// Each list follows the order of the table's id list; GetNextUnlockByBusinessId relies on that
    /// order.
    /// </summary>
    Dictionary<int, List<UnlockData>> mUnlockDict = new Dictionary<int, List<UnlockData>>();

    public UnlockManager()
    {
        List<int> ids = TableDataManager.GetInstance().GetTable("unlocks").GetIDList();
        mUnlockDataCount = ids.Count;
        foreach (int id in ids)
        {
			UnlockData data = new UnlockData();
            data.InitById(id);
            if (!mUnlockDict.ContainsKey(data.businessId))
            {
                mUnlockDict.Add(data.businessId, new List<UnlockData>());
            }
            mUnlockDict[data.businessId].Add(data);
        }
	}
    
    /// <summary>
    /// Reached count per business, written by SetUnlockInternal, so every businessId used must be
    /// below 11.
    /// </summary>
    int[] mUnlockCount = new int[11];

	public Dictionary<int, List<UnlockData>> GetAllUnlockData()
    {
        return mUnlockDict;
    }

	public List<UnlockData> GetUnlockDataByBusiness(int bussinessId)
    {
        if (mUnlockDict.ContainsKey(bussinessId))
        {
            return mUnlockDict[bussinessId];
        }

        return null;
    }
    /// <summary>
    /// Return the new got unlock
    /// </summary>
    public List<UnlockData> SetUnlock(int businessId, int level)
    {
        return SetUnlockInternal(businessId, level);
    }

    /// <summary>
    /// Returns the first unreached entry in table order, or null when all are reached or the
    /// business has no entries.
    /// </summary>
    public UnlockData GetNextUnlockByBusinessId(int businessId)
    {
        if (mUnlockDict.ContainsKey(businessId))
        {
            List<UnlockData> unlocks = mUnlockDict[businessId];
            foreach (UnlockData data in unlocks)
            {
                if (!data.unlock)
                {
                    return data;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Both businessId and 0 must be keys, since the dictionary indexer throws
    /// KeyNotFoundException. Each reached SpeedDouble halves the duration: with entries at 25 and
    /// 50 on the business and one at 100 on list 0, level 100 gives 1/8 = 0.125.
    /// </summary>
    public double GetDurationFactor(int businessId, int level)
    {
        List<UnlockData> uds = mUnlockDict[businessId];
        double factor = 1.0;
        if (uds != null)
        {
            foreach (UnlockData data in uds)
            {
                if (data.unlockType == UnlockType.SpeedDouble)
                {
                    if (level >= data.unlockLevel)
                    {
                        factor /= 2.0;
                    }
                }
            }
        }
        uds = mUnlockDict[0];
        if (uds != null)
        {
            foreach (UnlockData data in uds)
            {
                if (data.unlockType == UnlockType.SpeedDouble)
                {
                    if (level >= data.unlockLevel)
                    {
                        factor /= 2.0;
                    }
                }
            }
        }
        return factor;
    }

    /// <summary>
    /// Reads only the business's own list, not list 0. ProfitTimes entries reached with profitTimes
    /// 3 and 2 give a factor of 6.
    /// </summary>
    public double GetProfitFactor(int businessId, int level)
    {
        List<UnlockData> uds = mUnlockDict[businessId];
        double factor = 1.0;
        if (uds != null)
        {
            foreach (UnlockData data in uds)
            {
                if (data.unlockType == UnlockType.ProfitTimes)
                {
                    if (level >= data.unlockLevel)
                    {
                        factor *= data.profitTimes;
                    }
                }
            }
        }
        return factor;
    }

    public int GetUnlockCount()
    {
        return mUnlockDataCount;
    }

    /// <summary>
    /// Totals the counts from the last SetUnlockInternal call for each business; businesses never
    /// set contribute 0.
    /// </summary>
    public int GetUnlockedCount()
    {
        int count = 0;
        foreach (int tmp in mUnlockCount)
        {
            count += tmp;
        }
        return count;
    }

    /// <summary>
    /// Business 0's unlocks follow the lowest level across all businesses.
    /// </summary>
    public void UpdateUnlockZero()
    {
        int minLevel = BusinessManager.GetInstance().GetMinLevel();
        SetUnlockInternal(0, minLevel);
    }

    /// <summary>
    /// Every flag is recomputed from level, so a lower level clears flags again. With entries at
    /// 25, 50 and 100, where 25 is already reached, level 60 returns only the 50 entry and stores a
    /// count of 2. The count overwrites the previous value instead of adding to it.
    /// </summary>
    private List<UnlockData> SetUnlockInternal(int businessId, int level)
    {
        List<UnlockData> newUnlocks = new List<UnlockData>();

		List<UnlockData> uds = mUnlockDict[businessId];
        int count = 0;
        if (uds != null)
        {
            foreach (UnlockData data in uds)
            {
                if (data.unlockLevel <= level)
                {
                    if (!data.unlock)
                    {
                        newUnlocks.Add(data);
                    }
                    data.unlock = true;
                    count += 1;
                }
                else
                {
                    // A restart for investors takes the level back below it.
                    data.unlock = false;
                }
            }
        }
        mUnlockCount[businessId] = count;

        return newUnlocks;
    }

}
