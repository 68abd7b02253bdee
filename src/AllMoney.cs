using System.Globalization;
using Common.Base;
using Common.Event;

/// <summary>
/// The player's cash, angels (investors) and gold, loaded from the saved data on first use.
/// Cash and angels are doubles saved as round-trip strings. Changes of cash send the EventCenter
/// events "AddMoney"/"UseMoney" and the Messenger event E_CASH_CHANGED with the new cash; changes
/// of angels send E_ANGLE_CHANGED with the new angels. Angels and gold are saved when they change;
/// cash when spent, and otherwise when Save is called (the businesses do it about once a second).
/// </summary>
public class AllMoney : Singleton<AllMoney>
{
    const string kMoneyKey = "all_money";
    const string kAngelKey = "all_angel";
    const string kGoldKey = "all_gold";

    // Each angel adds 2% to the profit, plus what the angel upgrades add.
    const double kAngelFactor = 0.02;

    private double mMoney;
    private double mAngel;
    private int mGold;

    public AllMoney()
    {
        mMoney = double.Parse(LocalDataManager.GetString(kMoneyKey, "0"), CultureInfo.InvariantCulture);
        mAngel = double.Parse(LocalDataManager.GetString(kAngelKey, "0"), CultureInfo.InvariantCulture);
        mGold = LocalDataManager.GetInt(kGoldKey, 0);
    }

    public void Save()
    {
        LocalDataManager.SetString(kMoneyKey, mMoney.ToString("R", CultureInfo.InvariantCulture));
        LocalDataManager.SetString(kAngelKey, mAngel.ToString("R", CultureInfo.InvariantCulture));
        LocalDataManager.SetInt(kGoldKey, mGold);
    }

    public double GetAllMoney()
    {
        return mMoney;
    }

    /// <summary>
    /// Cash plus everything spent on business levels, managers and upgrades since the last reset.
    /// </summary>
    public double GetAllMoneyWithCosted()
    {
        return mMoney
            + BusinessManager.GetInstance().GetAllCostMoney()
            + ManagerDataManager.GetInstance().GetAllCostMoney()
            + UpgradesManager.GetInstance().GetAllCostMoney();
    }

    public void AddMoney(double money)
    {
        mMoney += money;
        EventCenter.GetInstance().SendEvent("AddMoney");
        Messenger.Broadcast<double>(EventType.E_CASH_CHANGED, mMoney);
    }

    public void UseMoney(double money)
    {
        mMoney -= money;
        Save();
        EventCenter.GetInstance().SendEvent("UseMoney");
        Messenger.Broadcast<double>(EventType.E_CASH_CHANGED, mMoney);
    }

    public double GetAllAngel()
    {
        return mAngel;
    }

    /// <summary>
    /// The profit factor of the angels: 1 + angels x (0.02 + the angel upgrades' factor), where
    /// UpgradesManager gives its factor as a fraction (1 upgrade point = 0.01).
    /// </summary>
    public double GetAngelFactor()
    {
        return 1 + mAngel * (kAngelFactor + UpgradesManager.GetInstance().GetAngelFactor());
    }

    /// <summary>
    /// Sets the angels to the count the server reports.
    /// </summary>
    public void SetAngle(double angel)
    {
        mAngel = angel;
        OnAngelChanged();
    }

    public void AddAngel(double angel)
    {
        mAngel += angel;
        OnAngelChanged();
    }

    public void UseAngel(double angel)
    {
        mAngel -= angel;
        OnAngelChanged();
    }

    void OnAngelChanged()
    {
        Save();
        Messenger.Broadcast<double>(EventType.E_ANGLE_CHANGED, mAngel);
    }

    public int GetAllGold()
    {
        return mGold;
    }

    /// <summary>
    /// Sets the gold to the count the server reports.
    /// </summary>
    public void SetGold(int gold)
    {
        mGold = gold;
        Save();
    }

    // reason names what the gold came from or was spent on, for the game's statistics, which
    // are not part of this build.
    public void AddGold(int gold, string reason)
    {
        mGold += gold;
        Save();
    }

    public void UseGold(int gold, string reason)
    {
        mGold -= gold;
        Save();
    }
}
