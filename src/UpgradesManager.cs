/*
 * UpgradesData reads one row of the "upgrades" table together with a persisted owned flag under
 * "upgrade" + id, where 1 means owned. At Init, UpgradesManager puts owned upgrades into effect
 * buckets by upgradeType: profit per business, level and angel. Unowned cash and angel upgrades go
 * into purchase lists by cost type. A cash purchase completes at once in Buy. An angel purchase
 * first goes to the server and completes in OnBuyResponse. Both paths end in OnBought, which moves
 * the upgrade into its bucket and raises "BuyUpgrade". RestartAllUpgrades clears only cash-bought
 * ownership and rebuilds everything through Init.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Table;
using Common.Base;
using Common.UI;
using Common.Project;

using msg;
using Common.Event;

public class UpgradesData
{
    public int id = 0;
    public string name;
    public string context;
    public int businessId;
    public double cost;
    public CostType costType;
    public UpgradeType upgradeType;
    public int upgradeCount;

    /// <summary>
    /// Mirrors the persisted flag once InitById has run.
    /// </summary>
    public bool got = false;

    public UpgradesData()
    {

    }

    public void InitById(int dataId)
    {
        id = dataId;
        TableData data = TableDataManager.GetInstance().GetTable("upgrades");
        if (data != null)
        {
            name = data.GetString(id, "name");
            context = data.GetString(id, "context");
            businessId = data.GetInt(id, "businessid");
            cost = data.GetDouble(id, "cost");
            costType = (CostType)data.GetInt(id, "costtype");
            upgradeType = (UpgradeType)data.GetInt(id, "upgradetype");
            upgradeCount = data.GetInt(id, "upgradecount");
            // A missing key is written as 0, so the key exists after the first load; any value
            // other than 1 counts as not owned.
            if (LocalDataManager.HasKey("upgrade" + id.ToString()))
            {
                int gotValue = LocalDataManager.GetInt("upgrade" + id.ToString());
                if (gotValue == 1)
                {
                    got = true;
                }
            }
            else
            {
                LocalDataManager.SetInt("upgrade" + id.ToString(), 0);
            }
        }
    }

    /// <summary>
    /// Upgrades of any other cost type do nothing here. The cash path deducts money locally. The
    /// angel path deducts nothing locally, because the server's reply supplies the new angel total.
    /// </summary>
    public void Buy()
    {
        if (costType == CostType.Money)
        {
            if (AllMoney.GetInstance().GetAllMoney() >= cost)
            {
                AllMoney.GetInstance().UseMoney(cost);
                got = true;
                LocalDataManager.SetInt("upgrade" + id.ToString(), 1);
                UpgradesManager.GetInstance().OnBought(this);
             }
            else
            {
                GLogger.LogError("upgrade", string.Format("not enough cash for upgrade {0}", id));
                return;
            }
        }
        else if (costType == CostType.Angel)
        {
            if (AllMoney.GetInstance().GetAllAngel() >= cost)
            {
                c2s_use_angle req = new c2s_use_angle();
                req.player_id = PlayerModel.GetInstance().id;
                req.session = PlayerModel.GetInstance().session;
                req.angle = cost;
                req.owned_angle = AllMoney.GetInstance().GetAllAngel();
                req.param1 = 1;
                req.param2 = id;
                ShortConnectManager.GetInstance().Send<c2s_use_angle>((int)ID.ID_c2s_use_angle, req, OnBuyResponse);
            }
            else
            {
                GLogger.LogError("upgrade", string.Format("not enough angle for upgrade {0}", id));
                return;
            }
        }
    }

    /// <summary>
    /// Only state 1 marks the upgrade owned, persists it and notifies the manager. Other states
    /// show a message and leave got false, so the purchase can be tried again.
    /// </summary>
    private void OnBuyResponse(NetPackage pk)
    {
        s2c_use_angle rsp = pk.GetProtoData<s2c_use_angle>();
        if (rsp.state == 1)
        {
            AllMoney.GetInstance().SetAngle(rsp.angle);
            got = true;
            LocalDataManager.SetInt("upgrade" + id.ToString(), 1);
            UpgradesManager.GetInstance().OnBought(this);
        }
        else if (rsp.state == (int)ErrorState.ANGLE_NOT_ENOUGH)
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("angle_not_enough"), null, string.Empty, string.Empty);
        }
        else
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("upgrade_failed"), null, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Clears ownership in memory and in storage; the manager's lists are not touched here.
    /// </summary>
    public void Restart()
    {
        got = false;
        LocalDataManager.SetInt("upgrade" + id.ToString(), 0);
    }
}

public class UpgradesManager : Singleton<UpgradesManager>
{
    //data group by businessId
    Dictionary<int, List<UpgradesData>> mBusinessUpgrades = new Dictionary<int, List<UpgradesData>>();
    /// <summary>
    /// Sum of costs of cash-priced upgrades added to the owned buckets since the last Init; Init
    /// resets it to 0.
    /// </summary>
    private double mCostedMoney = 0;

    /// <summary>
    /// Owned Level upgrades; GetLevelUp sums them.
    /// </summary>
    List<UpgradesData> mLevelUpgrades = new List<UpgradesData>();

    /// <summary>
    /// Owned Angle upgrades; GetAngelFactor sums them.
    /// </summary>
    List<UpgradesData> mAngleUpgrades = new List<UpgradesData>();

    /// <summary>
    /// Unowned cash-priced upgrades in table order; these back the shop lists and BuyUpgrade
    /// lookups.
    /// </summary>
    List<UpgradesData> mCostMoneyUpgrades = new List<UpgradesData>();

    List<UpgradesData> mCostAngelUpgrades = new List<UpgradesData>();

    public UpgradesManager()
    {
        Init();
    }

    /// <summary>
    /// Searches only the purchase list for the given cost type, so an id that is already owned or
    /// unknown does nothing. Any cost type other than Money searches the angel list.
    /// </summary>
    public void BuyUpgrade(int id, CostType costType)
    {
        if (costType == CostType.Money)
        {
            foreach (UpgradesData data in mCostMoneyUpgrades)
            {
                if (data.id == id)
                {
                    data.Buy();
                    return;
                }
            }
        }
        else
        {
            foreach (UpgradesData data in mCostAngelUpgrades)
            {
                if (data.id == id)
                {
                    data.Buy();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Counts an upgrade once it is paid: at once for cash, on the server's yes for angels.
    /// </summary>
    public void OnBought(UpgradesData data)
    {
        // Removing from both lists is harmless, because List.Remove simply returns false for the
        // list that does not hold the item.
        AddToGotList(data);
        mCostMoneyUpgrades.Remove(data);
        mCostAngelUpgrades.Remove(data);
        EventCenter.GetInstance().SendEvent("BuyUpgrade");
    }

    /// <summary>
    /// The check runs after adding and then post-increments, so the break comes when showCount
    /// reaches 21 before the increment: at most 22 items are returned.
    /// </summary>
    public List<UpgradesData> GetMoneyUpgradeShowList()
    {
        List<UpgradesData> list = new List<UpgradesData>();
        int showCount = 0;
        foreach (UpgradesData data in mCostMoneyUpgrades)
        {
            list.Add(data);
            if (showCount++ > 20)
            {
                break;
            }
        }

        return list;
    }

    public List<UpgradesData> GetAngelUpgradeShowList()
    {
        List<UpgradesData> list = new List<UpgradesData>();
        int showCount = 0;
        foreach (UpgradesData data in mCostAngelUpgrades)
        {
            list.Add(data);
            if (showCount++ > 20)
            {
                break;
            }
        }
        
        return list;
    }

	/// <summary>
	/// Multiplies upgradeCount of every owned Profit upgrade for the business and for business 0. A
	/// ×3 on the business with a ×2 on business 0 gives 6; no upgrades give 1.
	/// </summary>
	public double GetProfitFactor(int businessId)
    {
        double factor = 1.0;
        if (mBusinessUpgrades.ContainsKey(businessId))
        {
            List<UpgradesData> uds = mBusinessUpgrades[businessId];
            foreach (UpgradesData data in uds)
            {
                factor *= data.upgradeCount;
            }
			
        }

        if (mBusinessUpgrades.ContainsKey(0))
        {
            List<UpgradesData> uds = mBusinessUpgrades[0];
            foreach (UpgradesData data in uds)
            {
                factor *= data.upgradeCount;
            }
            
        }
        return factor;
    }

    /// <summary>
    /// Adds upgradeCount of owned Level upgrades whose business matches or is 0.
    /// </summary>
    public int GetLevelUp(int businessId)
    {
        int count = 0;
        foreach (UpgradesData data in mLevelUpgrades)
        {
            if (businessId == data.businessId || data.businessId == 0)
            {
                count += data.upgradeCount;
            }
        }
        return count;
    }

    /// <summary>
    /// Counts are treated as percentages: owned angel upgrades of 10 and 5 give 0.15.
    /// </summary>
    public double GetAngelFactor()
    {
        double angelFactor = 0;
        foreach (UpgradesData data in mAngleUpgrades)
        {
            angelFactor += data.upgradeCount;
        }

        angelFactor /= 100;
        return angelFactor;
    }

    public double GetAllCostMoney()
    {
        return mCostedMoney;
    }

    /// <summary>
    /// Restart runs on every list before Init, so cash upgrades reload as unowned. Angel upgrades
    /// keep their persisted flag and return to the owned buckets. Init builds new UpgradesData
    /// objects, so references kept from before no longer match the manager's lists.
    /// </summary>
    public void RestartAllUpgrades()
    {
        foreach (var upgrades in mBusinessUpgrades)
        {
            foreach (var upgrade in upgrades.Value)
            {
                if (upgrade != null && upgrade.costType == CostType.Money)
                {
                    upgrade.Restart();
                }
            }
        }
        mBusinessUpgrades.Clear();

        foreach (var upgrade in mLevelUpgrades)
        {
            if (upgrade != null && upgrade.costType == CostType.Money)
            {
                upgrade.Restart();
            }
        }
        mLevelUpgrades.Clear();

        foreach (var upgrade in mAngleUpgrades)
        {
            if (upgrade != null && upgrade.costType == CostType.Money)
            {
                upgrade.Restart();
            }
        }
        mAngleUpgrades.Clear();

        foreach (var upgrade in mCostMoneyUpgrades)
        {
            if (upgrade != null && upgrade.costType == CostType.Money)
            {
                upgrade.Restart();
            }
        }
        mCostMoneyUpgrades.Clear();

        foreach (var upgrade in mCostAngelUpgrades)
        {
            if (upgrade != null && upgrade.costType == CostType.Money)
            {
                upgrade.Restart();
            }
        }
        mCostAngelUpgrades.Clear();

        Init();
    }

    /// <summary>
    /// Upgrades of any other type join no bucket, but a cash cost still counts toward mCostedMoney.
    /// </summary>
    private void AddToGotList(UpgradesData data)
    {
        if (data.upgradeType == UpgradeType.Profit)
        {
            if (!mBusinessUpgrades.ContainsKey(data.businessId))
            {
                mBusinessUpgrades[data.businessId] = new List<UpgradesData>();
            }
            mBusinessUpgrades[data.businessId].Add(data);
        }
        else if (data.upgradeType == UpgradeType.Level)
        {
            mLevelUpgrades.Add(data);
        }
        else if (data.upgradeType == UpgradeType.Angle)
        {
            mAngleUpgrades.Add(data);
        }

        if (data.costType == CostType.Money)
        {
            mCostedMoney += data.cost;
        }
    }

    /// <summary>
    /// Init only appends and does not clear the lists, so calling it without the clearing done in
    /// RestartAllUpgrades would duplicate entries. Owned angel upgrades enter the buckets without
    /// adding to mCostedMoney.
    /// </summary>
    private void Init()
    {
        mCostedMoney = 0.0;
        List<int> ids = TableDataManager.GetInstance().GetTable("upgrades").GetIDList();
        foreach (int id in ids)
        {
			UpgradesData data = new UpgradesData();
            data.InitById(id);

            if (data.got)
            {
                AddToGotList(data);
            }
            else if(data.costType == CostType.Money)
            {
                mCostMoneyUpgrades.Add(data);
            }
            else if (data.costType == CostType.Angel)
            {
                mCostAngelUpgrades.Add(data);
            }
            
        }
	}
}
