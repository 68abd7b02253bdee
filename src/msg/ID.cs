namespace msg
{
    /// <summary>
    /// Request ids passed to ShortConnectManager.Send. A reply's id is the request id + 1.
    /// </summary>
    public enum ID
    {
        ID_c2s_login = 1001,
        ID_s2c_login = 1002,
        ID_c2s_update_player_info = 1040,
        ID_c2s_add_angle = 1050,
        ID_c2s_use_angle = 1052,
        ID_c2s_short = 1060,
        ID_c2s_add_field = 1070,
        ID_c2s_create_build = 1080,
        ID_c2s_upgrade_build = 1082,
        ID_c2s_destroy_build = 1084,
        ID_c2s_get_cw_info = 1090,
        ID_c2s_get_enemy_cw_info = 1092,
        ID_c2s_get_cw_ladder = 1100,
        ID_c2s_get_short_record = 1110,
        ID_c2s_get_enemy_list = 1120,
        ID_c2s_add_enemy = 1123,
        ID_c2s_remove_enemy = 1125,
        ID_c2s_start_idle_mode = 1131,
        ID_c2s_end_idle_mode = 1133,
        ID_c2s_buy_coin = 1200,
        ID_c2s_use_coin = 1202,
        ID_c2s_redeem_code = 1210
    }

    /// <summary>
    /// The state of a reply. Wrong password and bad session answer -1.
    /// </summary>
    public enum ErrorState
    {
        INFOR_CORRECT = 1,
        ANGLE_NOT_ENOUGH = -3,
        ENEMY_FULL = -1019
    }

    /// <summary>
    /// The state of s2c_update_player_info.
    /// </summary>
    public enum ErrorCode
    {
        ECE_SUCCESS = 1,
        ECE_NICKNAME_REPEATED = -10,
        ECE_NICKNAME_ILLEGAL = -11
    }

    /// <summary>
    /// What c2s_use_angle pays for (upgrades send 1).
    /// </summary>
    public enum c2s_use_angle_param1
    {
        BUY_MANAGER = 2
    }

    /// <summary>
    /// Request ids used as int constants.
    /// </summary>
    public class eCODE
    {
        public const int C2S_REDEEM_CODE = 1210;
    }
}
