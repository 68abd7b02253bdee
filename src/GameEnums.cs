/// <summary>
/// Whose town the city map shows.
/// </summary>
public enum CWType
{
    Mine = 0,
    Enemy = 1,
    Top = 2
}

/// <summary>
/// The type column of the tables field and buildings.
/// </summary>
public enum CWBuildingType
{
    Store = 1
}

/// <summary>
/// A field of the city map; 0 (locked) is the state of fields the saved data does not name.
/// </summary>
public enum CWFieldState
{
    Lock = 0,
    Unlock = 1,
    Build = 2
}

/// <summary>
/// The state of the store on a field, numbered as the server numbers it.
/// </summary>
public enum CWFieldBuildingState
{
    Idle = 0,
    LimitUp = 1,
    Safe = 2,
    Bankrupt = 3
}

/// <summary>
/// The costtype column of the tables managers and upgrades.
/// </summary>
public enum CostType
{
    Money = 0,
    Angel = 1
}

/// <summary>
/// The managetype column of the table managers.
/// </summary>
public enum ManageType
{
    Run = 0,
    TenPercent = 1,
    MostCheaper = 2
}

/// <summary>
/// The unlocktype column of the table unlocks.
/// </summary>
public enum UnlockType
{
    SpeedDouble = 0,
    ProfitTimes = 1
}

/// <summary>
/// The upgradetype column of the table upgrades.
/// </summary>
public enum UpgradeType
{
    Profit = 0,
    Level = 1,
    Angle = 2
}
