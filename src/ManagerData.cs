/*
 * Represents one manager that can be bought. Its settings come from the "managers" table, and the
 * owned flag is kept under "manager" plus its id. Buy either spends money locally or asks the
 * server to spend angels, with the answer handled by OnBuyResponse. Both paths finish in
 * BuyInternal, which marks the manager owned, may refresh the cost discount and sends
 * "BuyManager", which every Business receives.
 */
using Common.Base;
using Common.Event;
using Common.Project;
using Common.Table;
using Common.UI;
using System.Text;

public class ManagerData
{
    public int id;
    public string name;
    public string icon;
    public string context;
    public double cost;
    public CostType costType;

    public ManageType manageType;
    public int businessId;

    public bool got;

    public ManagerData()
    {
    }

    public void InitById(int managerId)
    {
        TableData table = TableDataManager.GetInstance().GetTable("managers");
        // id is assigned only when the table exists. Otherwise the storage key below uses the id
        // already held, which is 0 on a new instance.
        if (table != null)
        {
            this.id = managerId;
            this.name = table.GetString(id, "name");
            this.icon = table.GetString(id, "icon");
            this.context = table.GetString(id, "context");
            this.cost = table.GetDouble(id, "cost");
            this.costType = (CostType)table.GetInt(id, "costtype");
            this.manageType = (ManageType)table.GetInt(id, "managetype");
            this.businessId = table.GetInt(id, "businessid");
        }

        if (LocalDataManager.HasKey("manager" + id))
        {
            got = LocalDataManager.GetInt("manager" + id) > 0;
        }
        else
        {
            got = false;
            // The first time through, the key is written as 0 so later loads find it.
            LocalDataManager.SetInt("manager" + id, 0);
        }
    }

    /// <summary>
    /// Buy returns false on every path. Success shows up later as the got flag and the "BuyManager"
    /// event.
    /// </summary>
    public bool Buy()
    {
        if (costType == CostType.Angel)
        {
            // The angel balance is checked locally before the request is sent, and the server
            // reply decides the outcome.
            if (AllMoney.GetInstance().GetAllAngel() >= cost)
            {
                msg.c2s_use_angle netPackage = new msg.c2s_use_angle();
                netPackage.player_id = PlayerModel.GetInstance().id;
                netPackage.session = PlayerModel.GetInstance().session;
                netPackage.angle = cost;
                netPackage.owned_angle = AllMoney.GetInstance().GetAllAngel();
                netPackage.param1 = (int)msg.c2s_use_angle_param1.BUY_MANAGER;
                netPackage.param2 = id;
                MonoSingleton<ShortConnectManager>.GetInstance().Send((int)msg.ID.ID_c2s_use_angle, netPackage, OnBuyResponse);
            }
        }
        else if (costType == CostType.Money)
        {
            if (AllMoney.GetInstance().GetAllMoney() >= cost)
            {
                // The money path pays and grants the manager in the same call.
                AllMoney.GetInstance().UseMoney(cost);
                BuyInternal();
            }
        }
        return false;
    }

    private void OnBuyResponse(NetPackage pk)
    {
        msg.s2c_use_angle data = pk.GetProtoData<msg.s2c_use_angle>();

        if (data.state == (int)msg.ErrorState.INFOR_CORRECT)
        {
            // The angel count from the server replaces the local one.
            AllMoney.GetInstance().SetAngle(data.angle);
            BuyInternal();
        }
        else if (data.state == (int)msg.ErrorState.ANGLE_NOT_ENOUGH)
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("angle_not_enough"));
        }
        else
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("upgrade_failed"));
        }
    }

    private void BuyInternal()
    {
        got = true;
        LocalDataManager.SetInt("manager" + id, 1);

        // Only these two types change the discount that Business.GetLevelUpCost multiplies in.
        if (manageType == ManageType.TenPercent
            || manageType == ManageType.MostCheaper)
        {
            ManagerDataManager.GetInstance().UpdateCheaperFactor();
        }

        // Every Business gets this event. Only the one whose id matches businessId, with a
        // Run-type manager, becomes managed.
        EventCenter.GetInstance().SendEvent("BuyManager", this, new BuyManagerArgs(this));
    }

    public void Restart()
    {
        // Ownership is cleared and saved without a refund or an event.
        got = false;
        LocalDataManager.SetInt("manager" + id, 0);
    }
}
