/*
 * Loads one ManagerData for every id in the "managers" table and derives a per-business cost
 * multiplier from the managers the player owns. UpdateCheaperFactor rebuilds that multiplier from
 * scratch, so it has to run again whenever any manager's owned state changes. The constructor and
 * RestartAllManagers both call it at their end. GetAllCostMoney adds up what the owned cash-priced
 * managers cost.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Base;
using Common.Event;
using Common.Table;

public class ManagerDataManager : Singleton<ManagerDataManager>
{
    Dictionary<int, ManagerData> managerDatas = new Dictionary<int, ManagerData>();

    /// <summary>
    /// Indexed directly by businessId, so every manager's businessId must be below 11;
    /// UpdateCheaperFactor resets slots 0 through BusinessManager.kBusinessCount.
    /// </summary>
    double[] mCheaperFactor = new double[11];

	public ManagerDataManager()
	{
		List<int> ids = TableDataManager.GetInstance().GetTable("managers").GetIDList();
		foreach (int id in ids)
		{
            managerDatas[id] = new ManagerData();
            managerDatas[id].InitById(id);
		}
        UpdateCheaperFactor();
	}

    public void UpdateCheaperFactor()
    {
        for (int i = 0; i <= BusinessManager.kBusinessCount; i++)
        {
            mCheaperFactor[i] = 1.0;
        }
        // Factors stack by multiplication: an owned MostCheaper plus an owned TenPercent on
        // business 3 give 1.0 × 0.001 × 0.9 = 0.0009. Managers that are not owned, or have any
        // other type, leave their slot at 1.0.
        foreach (var manager in managerDatas)
        {
            if (manager.Value.got)
            {
                if (manager.Value.manageType == ManageType.MostCheaper)
                {
                    mCheaperFactor[manager.Value.businessId] *= 0.001;
                }
                else if (manager.Value.manageType == ManageType.TenPercent)
                {
                    mCheaperFactor[manager.Value.businessId] *= 0.9;
                }
            }
        }
    }


    public Dictionary<int, ManagerData> GetManagers()
    {
        return managerDatas;
    }

    public double GetCheaperFactor(int businessId)
    {
        return mCheaperFactor[businessId];
    }

    public double GetAllCostMoney()
    {
        double total = 0.0;
        foreach (var manager in managerDatas)
        {
            if (manager.Value.got && manager.Value.costType == CostType.Money)
            {
                total += manager.Value.cost;
            }
        }
        return total;
    }

    /// <summary>
    /// Only cash-priced managers are restarted, so others keep their state; the factor is then
    /// recomputed from what remains owned.
    /// </summary>
    public void RestartAllManagers()
    {
        foreach (var manager in managerDatas)
        {
            if (manager.Value.costType == CostType.Money)
            {
                manager.Value.Restart();
            }
        }
        UpdateCheaperFactor();
    }

    /// <summary>
    /// Returns null for an id the table did not list.
    /// </summary>
    public ManagerData GetManagerById(int id)
    {
        if (managerDatas.ContainsKey(id))
        {
            return managerDatas[id];
        }

        return null;
    }
}
