/*
 * Sells gold-priced items: skip-reset tokens and time jumps that move every business forward by an
 * hour, a day or seven days. Each Buy method follows the same order: check the gold balance
 * against the price, spend the gold locally, apply the effect, then report the spend to the server
 * with c2s_use_coin. The local change does not wait for a reply. The token count is persisted
 * under "SkipResetCount" and loaded in the constructor. The constructor also subscribes to the
 * "BuyGold" event, which sends a gold purchase request and replaces the local gold total with the
 * server's value on success.
 */
using UnityEngine;
using Common.Project;
using msg;
using Common.Event;
using Common.Base;

public class ShopManager : Singleton<ShopManager>
{
    /// <summary>
    /// Number of skip-reset tokens owned; it stays 0 when the key has never been written.
    /// </summary>
    int mSkipResetCount;

    public ShopManager()
    {
        if (LocalDataManager.HasKey("SkipResetCount"))
        {
            mSkipResetCount = LocalDataManager.GetInt("SkipResetCount");
        }
        // The handler is registered when the singleton is first constructed, so "BuyGold" events
        // sent before then are not handled here.
        EventCenter.GetInstance().AddEventHandler("BuyGold", OnBuyGold);
    }

    /// <summary>
    /// Prices are fixed gold amounts and are not read from a table.
    /// </summary>
    public int GetSkipResetPrice()
    {
        return 30;
    }

    public int GetJumpOneHourPrice()
    {
        return 1;
    }

    public int GetJumpOneDayPrice()
    {
        return 10;
    }

    public int GetJump7DayPrice()
    {
        return 25;
    }

    public int GetMultiplierPrice()
    {
        return 10;
    }

    public int GetSkipResetCount()
    {
        return mSkipResetCount;
    }

    /// <summary>
    /// Refuses at zero, so the count never goes negative; each successful use is persisted right
    /// away.
    /// </summary>
    public bool UseSkipResetCount()
    {
        if (mSkipResetCount > 0)
        {
            mSkipResetCount--;
            LocalDataManager.SetInt("SkipResetCount", mSkipResetCount);
            return true;
        }
        return false;
    }

    public bool BuySkipReset()
    {
        // A balance equal to the price is enough: with 30 gold this passes and leaves 0.
        if (AllMoney.GetInstance().GetAllGold() >= GetSkipResetPrice())
        {
            AllMoney.GetInstance().UseGold(GetSkipResetPrice(), "skip_reset");
            mSkipResetCount++;
            LocalDataManager.SetInt("SkipResetCount", mSkipResetCount);
            c2s_use_coin req = new c2s_use_coin();
            req.player_id = PlayerModel.GetInstance().id;
            req.session = PlayerModel.GetInstance().session;
            req.use_coin = GetSkipResetPrice();
            // Read after UseGold, so the server receives the balance after the deduction.
            req.all_coin = AllMoney.GetInstance().GetAllGold();
            req.reason = "skip_reset";
            ShortConnectManager.GetInstance().Send<c2s_use_coin>((int)ID.ID_c2s_use_coin, req, OnUseGoldResponse);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool BuyJumpOneHour()
    {
        if (AllMoney.GetInstance().GetAllGold() >= GetJumpOneHourPrice())
        {
            AllMoney.GetInstance().UseGold(GetJumpOneHourPrice(), "jump_one_hour");
            // Advances all businesses by one hour once the hour's gold has been spent.
            BusinessManager.GetInstance().JumpHourAllBusiness(1);
            c2s_use_coin req = new c2s_use_coin();
            req.player_id = PlayerModel.GetInstance().id;
            req.session = PlayerModel.GetInstance().session;
            req.use_coin = GetJumpOneHourPrice();
            req.all_coin = AllMoney.GetInstance().GetAllGold();
            req.reason = "jump_one_hour";
            ShortConnectManager.GetInstance().Send<c2s_use_coin>((int)ID.ID_c2s_use_coin, req, OnUseGoldResponse);
            return true;
        }
        else
            return false;
    }

    public bool BuyJumpOneDay()
    {
        if (AllMoney.GetInstance().GetAllGold() >= GetJumpOneDayPrice())
        {
            AllMoney.GetInstance().UseGold(GetJumpOneDayPrice(), "jump_one_day");
            BusinessManager.GetInstance().JumpDayAllBusiness(1);
            c2s_use_coin req = new c2s_use_coin();
            req.player_id = PlayerModel.GetInstance().id;
            req.session = PlayerModel.GetInstance().session;
            req.use_coin = GetJumpOneDayPrice();
            req.all_coin = AllMoney.GetInstance().GetAllGold();
            req.reason = "jump_one_day";
            ShortConnectManager.GetInstance().Send<c2s_use_coin>((int)ID.ID_c2s_use_coin, req, OnUseGoldResponse);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool BuyJump7Day()
    {
        if (AllMoney.GetInstance().GetAllGold() >= GetJump7DayPrice())
        {
            AllMoney.GetInstance().UseGold(GetJump7DayPrice(), "jump_7_days");
            // Seven days are passed as one JumpDayAllBusiness call with 7.
            BusinessManager.GetInstance().JumpDayAllBusiness(7);
            c2s_use_coin req = new c2s_use_coin();
            req.player_id = PlayerModel.GetInstance().id;
            req.session = PlayerModel.GetInstance().session;
            req.use_coin = GetJump7DayPrice();
            req.all_coin = AllMoney.GetInstance().GetAllGold();
            req.reason = "jump_7_days";
            ShortConnectManager.GetInstance().Send<c2s_use_coin>((int)ID.ID_c2s_use_coin, req, OnUseGoldResponse);
            return true;
        }
        else
        {
            return false;
        }
    }

    private void OnUseGoldResponse(NetPackage pk)
    {

    }

    /// <summary>
    /// Sends the purchase request only; gold changes in OnBuyGoldResponse.
    /// </summary>
    void OnBuyGold(object sender, System.EventArgs args)
    {
        c2s_buy_coin req = new c2s_buy_coin();
        req.player_id = PlayerModel.GetInstance().id;
        req.session = PlayerModel.GetInstance().session;
        // The cast throws InvalidCastException unless "BuyGold" is raised with BuyGoldArgs.
        req.product_id = ((BuyGoldArgs)args).KeyString;
        req.all_coin = AllMoney.GetInstance().GetAllGold();
        ShortConnectManager.GetInstance().Send<c2s_buy_coin>((int)ID.ID_c2s_buy_coin, req, OnBuyGoldResponse);
    }

    private void OnBuyGoldResponse(NetPackage pk)
    {
        s2c_buy_coin res = pk.GetProtoData<s2c_buy_coin>();
        // Only state 1 changes anything. The server's coin value replaces the local total rather
        // than being added to it, and any other state leaves gold as it was.
        if (res.state == 1)
        {
            AllMoney.GetInstance().SetGold(res.coin);
        }
    }
}
