/// <summary>
/// Names of the Messenger events. In the global namespace, so that it is not mixed up with
/// UnityEngine.EventType in files that use UnityEngine.
/// </summary>
public static class EventType
{
    public const string E_ANGLE_CHANGED = "E_ANGLE_CHANGED";
    public const string E_BUY_BUILDING = "E_BUY_BUILDING";
    public const string E_CASH_CHANGED = "E_CASH_CHANGED";
    public const string E_CLOSE_ENEMY_PANEL = "E_CLOSE_ENEMY_PANEL";
    public const string E_CLOSE_LADDER = "E_CLOSE_LADDER";
    public const string E_DESTORY_STORE = "E_DESTORY_STORE";
    public const string E_ENEMY_LIST_CHANGE = "E_ENEMY_LIST_CHANGE";
    public const string E_INVESTMENT = "E_INVESTMENT";
    public const string E_RECORD_NUMBER_CHANGE = "E_RECORD_NUMBER_CHANGE";
    public const string E_SELECT_AVATAR = "E_SELECT_AVATAR";
    public const string E_SHORT_COMPLETE = "E_SHORT_COMPLETE";
    public const string E_START_MANAGE_BUSINESS = "E_START_MANAGE_BUSINESS";
    public const string E_UNLOCK_FIELD = "E_UNLOCK_FIELD";
    public const string E_UPDATE_PLAYER_INFO = "E_UPDATE_PLAYER_INFO";
    public const string E_UPGRADE_STORE = "E_UPGRADE_STORE";
}
