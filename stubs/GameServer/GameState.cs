// Stand-in for the game's server: the players it keeps in memory and the rules that answer each
// request; every reply is computed from the request and this state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.Base;
using Common.Table;
using LitJson;
using msg;

namespace GameServer
{
    /// <summary>
    /// A field a player has unlocked, with the store on it (build -1: none).
    /// </summary>
    public class Field
    {
        public int id;
        public int build = -1;
        public CWFieldBuildingState state;
        public long begin;
        public long duration;
        public double add;
    }

    public class Player
    {
        public int id;
        public string name;
        public string password;
        public string deviceId;
        public string session;
        public string nickname = string.Empty;
        public int avatarId;
        public int gold;
        public double angels;
        public Dictionary<int, Field> fields = new Dictionary<int, Field>();
        public List<int> enemies = new List<int>();
        public List<string> usedCodes = new List<string>();
        public long idleStart;
    }

    public class RedeemCode
    {
        public string code;
        public int gold;
        public string message;
    }

    public class GameState
    {
        public const int kBadRequest = -1;
        public const int kMaxEnemies = 20;
        public const int kTopCount = 10;
        public const long kSafeDuration = 3600000;

        private object mLock = new object();
        private List<Player> mPlayers = new List<Player>();
        private List<short_record> mRecords = new List<short_record>();
        private Dictionary<string, RedeemCode> mCodes;
        private bool mRedeem;
        private bool mIdle;
        private Random mRandom;
        private TableData mFieldTable;
        private TableData mBuildingTable;

        public GameState(Dictionary<string, RedeemCode> codes, bool redeem, bool idle, Random random)
        {
            mCodes = codes;
            mRedeem = redeem;
            mIdle = idle;
            mRandom = random;
            TableDataManager.GetInstance().LoadTable("field", "Tables/field");
            TableDataManager.GetInstance().LoadTable("buildings", "Tables/buildings");
            mFieldTable = TableDataManager.GetInstance().GetTable("field");
            mBuildingTable = TableDataManager.GetInstance().GetTable("buildings");
        }

        public NetPackage Handle(NetPackage request)
        {
            lock (mLock)
            {
                switch (request.Id)
                {
                    case (int)ID.ID_c2s_login: return Answer<c2s_login, s2c_login>(request, Login);
                    case (int)ID.ID_c2s_update_player_info: return Answer<c2s_update_player_info, s2c_update_player_info>(request, UpdatePlayerInfo);
                    case (int)ID.ID_c2s_add_angle: return Answer<c2s_add_angle, s2c_add_angle>(request, AddAngle);
                    case (int)ID.ID_c2s_use_angle: return Answer<c2s_use_angle, s2c_use_angle>(request, UseAngle);
                    case (int)ID.ID_c2s_short: return Answer<c2s_short, s2c_short>(request, Short);
                    case (int)ID.ID_c2s_add_field: return Answer<c2s_add_field, s2c_add_field>(request, AddField);
                    case (int)ID.ID_c2s_create_build: return Answer<c2s_create_build, s2c_create_build>(request, CreateBuild);
                    case (int)ID.ID_c2s_upgrade_build: return Answer<c2s_upgrade_build, s2c_upgrade_build>(request, UpgradeBuild);
                    case (int)ID.ID_c2s_destroy_build: return Answer<c2s_destroy_build, s2c_destroy_build>(request, DestroyBuild);
                    case (int)ID.ID_c2s_get_cw_info: return Answer<c2s_get_cw_info, s2c_get_cw_info>(request, GetCWInfo);
                    case (int)ID.ID_c2s_get_enemy_cw_info: return Answer<c2s_get_enemy_cw_info, s2c_get_enemy_cw_info>(request, GetEnemyCWInfo);
                    case (int)ID.ID_c2s_get_cw_ladder: return Answer<c2s_get_cw_ladder, s2c_get_cw_ladder>(request, GetLadder);
                    case (int)ID.ID_c2s_get_short_record: return Answer<c2s_get_short_record, s2c_get_short_record>(request, GetShortRecords);
                    case (int)ID.ID_c2s_get_enemy_list: return Answer<c2s_get_enemy_list, s2c_get_enemy_list>(request, GetEnemyList);
                    case (int)ID.ID_c2s_add_enemy: return Answer<c2s_add_enemy, s2c_add_enemy>(request, AddEnemy);
                    case (int)ID.ID_c2s_remove_enemy: return Answer<c2s_remove_enemy, s2c_remove_enemy>(request, RemoveEnemy);
                    case (int)ID.ID_c2s_start_idle_mode: return Answer<c2s_start_idle_mode, s2c_start_idle_mode>(request, StartIdle);
                    case (int)ID.ID_c2s_end_idle_mode: return Answer<c2s_end_idle_mode, s2c_end_idle_mode>(request, EndIdle);
                    case (int)ID.ID_c2s_buy_coin: return Answer<c2s_buy_coin, s2c_buy_coin>(request, BuyCoin);
                    case (int)ID.ID_c2s_use_coin: return Answer<c2s_use_coin, s2c_use_coin>(request, UseCoin);
                    case (int)ID.ID_c2s_redeem_code: return Answer<c2s_redeem_code, s2c_redeem_code>(request, Redeem);
                }
                s2c_err err = new s2c_err();
                err.err = kBadRequest;
                return Reply(request, err, "unknown request");
            }
        }

        private NetPackage Answer<TRequest, TReply>(NetPackage request, Func<TRequest, TReply> rule)
        {
            TRequest data = request.GetProtoData<TRequest>();
            TReply reply = rule(data);
            PropertyInfo player = typeof(TRequest).GetProperty("player_id");
            object playerId = player != null ? player.GetValue(data) : typeof(TReply).GetProperty("player_id").GetValue(reply);
            PropertyInfo state = typeof(TReply).GetProperty("state") ?? typeof(TReply).GetProperty("success");
            string note = string.Format("{0} player {1} -> state {2}", typeof(TRequest).Name, playerId, state.GetValue(reply));
            return Reply(request, reply, note);
        }

        private NetPackage Reply<T>(NetPackage request, T reply, string note)
        {
            NetPackage package = new NetPackage();
            package.SetProtoData(request.Id + 1, reply, request.MsgId);
            Console.WriteLine("{0} #{1} {2}", request.Id, request.MsgId, note);
            return package;
        }

        private s2c_login Login(c2s_login req)
        {
            s2c_login res = new s2c_login();
            string name = req.name ?? string.Empty;
            string password = req.password ?? string.Empty;
            Player p = mPlayers.Find(o => name.Length > 0 ? o.name == name : o.deviceId == req.device_id);
            // A name bound on the device (saved only there) is given to the device's player.
            Player device = mPlayers.Find(o => o.deviceId == req.device_id && o.name.Length == 0);
            if (p == null && name.Length > 0 && device != null)
            {
                p = device;
                p.name = name;
                p.password = password;
            }
            if (p != null && name.Length > 0 && p.password != password)
            {
                res.success = kBadRequest;
                return res;
            }
            if (p == null)
            {
                p = new Player();
                p.id = mPlayers.Count + 1;
                p.name = name;
                p.password = password;
                p.deviceId = req.device_id;
                // Field 1 is every player's free field.
                Field first = new Field();
                first.id = 1;
                p.fields[first.id] = first;
                mPlayers.Add(p);
            }
            p.session = Guid.NewGuid().ToString();
            res.success = 1;
            res.server_time = Now();
            res.coin = p.gold;
            res.session = p.session;
            res.player_id = p.id;
            return res;
        }

        private s2c_update_player_info UpdatePlayerInfo(c2s_update_player_info req)
        {
            s2c_update_player_info res = new s2c_update_player_info();
            Player p = Check(req.player_id, req.session);
            if (p == null)
            {
                res.state = kBadRequest;
                return res;
            }
            string nickname = req.nickname ?? string.Empty;
            if (nickname.Trim().Length == 0 || nickname.Length > 16)
            {
                res.state = (int)ErrorCode.ECE_NICKNAME_ILLEGAL;
            }
            else if (mPlayers.Exists(o => o != p && o.nickname == nickname))
            {
                res.state = (int)ErrorCode.ECE_NICKNAME_REPEATED;
            }
            else
            {
                p.nickname = nickname;
                p.avatarId = req.avatar_id;
                p.gold = req.coin;
                p.angels = req.angle;
                res.state = (int)ErrorCode.ECE_SUCCESS;
            }
            res.nickname = p.nickname;
            res.avatar_id = p.avatarId;
            return res;
        }

        private s2c_add_angle AddAngle(c2s_add_angle req)
        {
            s2c_add_angle res = new s2c_add_angle();
            Player p = Check(req.player_id, req.session);
            if (p == null)
            {
                res.state = kBadRequest;
                return res;
            }
            p.angels += req.angle;
            res.state = 1;
            res.add_angle = req.angle;
            return res;
        }

        private s2c_use_angle UseAngle(c2s_use_angle req)
        {
            s2c_use_angle res = new s2c_use_angle();
            Player p = Check(req.player_id, req.session);
            if (p == null)
            {
                res.state = kBadRequest;
                return res;
            }
            res.state = Pay(p, req.angle);
            res.angle = p.angels;
            return res;
        }

        private s2c_short Short(c2s_short req)
        {
            s2c_short res = new s2c_short();
            Player p = Check(req.player_id, req.session);
            Player rival = Find(req.to_player);
            Field f = null;
            if (p == null || rival == null || rival == p || !rival.fields.TryGetValue(req.field_id, out f) || f.build <= 0
                || req.use_angle <= 0)
            {
                res.state = kBadRequest;
                return res;
            }
            long now = Now();
            Refresh(f, now);
            if (f.state != CWFieldBuildingState.Idle)
            {
                res.state = kBadRequest;
                return res;
            }
            if (p.angels < req.use_angle)
            {
                res.state = (int)ErrorState.ANGLE_NOT_ENOUGH;
                return res;
            }
            double stake = req.use_angle;
            double chance = stake / (stake + mBuildingTable.GetDouble(f.build, "cost") + f.add);
            short_record record = new short_record();
            record.result = mRandom.NextDouble() < chance;
            if (record.result)
            {
                // The rival cannot lose more angels than they own.
                double moved = Math.Min(stake, rival.angels);
                p.angels += moved;
                rival.angels -= moved;
                record.from_angle_change = moved;
                record.to_angle_change = -moved;
                f.state = CWFieldBuildingState.Bankrupt;
                f.begin = now;
                f.duration = 0;
            }
            else
            {
                p.angels -= stake;
                rival.angels += stake;
                record.from_angle_change = -stake;
                record.to_angle_change = stake;
                f.state = CWFieldBuildingState.Safe;
                f.begin = now;
                f.duration = kSafeDuration;
            }
            record.id = mRecords.Count + 1;
            record.from_id = p.id;
            record.to_id = rival.id;
            record.from_name = NameOf(p);
            record.to_name = NameOf(rival);
            record.from_avatar_id = p.avatarId;
            record.to_avatar_id = rival.avatarId;
            record.field_id = f.id;
            record.store_id = f.build;
            record.use_angle = stake;
            record.add_money = f.add;
            record.time = now;
            record.read = false;
            mRecords.Add(record);
            res.state = 1;
            res.angle = p.angels;
            res.record = record;
            res.building_state = (int)f.state;
            res.state_time = f.begin;
            res.state_duration = f.duration;
            return res;
        }

        private s2c_add_field AddField(c2s_add_field req)
        {
            s2c_add_field res = new s2c_add_field();
            Player p = Check(req.player_id, req.session);
            if (p == null || !mFieldTable.HasId(req.field_id) || p.fields.ContainsKey(req.field_id))
            {
                res.state = kBadRequest;
                return res;
            }
            res.state = Pay(p, mFieldTable.GetDouble(req.field_id, "cost"));
            if (res.state == 1)
            {
                Field f = new Field();
                f.id = req.field_id;
                p.fields[f.id] = f;
            }
            return res;
        }

        private s2c_create_build CreateBuild(c2s_create_build req)
        {
            s2c_create_build res = new s2c_create_build();
            Player p = Check(req.player_id, req.session);
            Field f = null;
            if (p == null || !p.fields.TryGetValue(req.field_id, out f) || f.build > 0 || !mBuildingTable.HasId(req.build_id)
                || mBuildingTable.GetInt(req.build_id, "type") != mFieldTable.GetInt(f.id, "type")
                || mBuildingTable.GetInt(req.build_id, "level") != 1)
            {
                res.state = kBadRequest;
                return res;
            }
            res.state = Pay(p, mBuildingTable.GetDouble(req.build_id, "cost"));
            if (res.state == 1)
            {
                SetStore(f, req.build_id);
            }
            res.angle = p.angels;
            return res;
        }

        private s2c_upgrade_build UpgradeBuild(c2s_upgrade_build req)
        {
            s2c_upgrade_build res = new s2c_upgrade_build();
            Player p = Check(req.player_id, req.session);
            Field f = null;
            if (p == null || !p.fields.TryGetValue(req.field_id, out f) || f.build <= 0 || f.build != req.from_build_id
                || f.state == CWFieldBuildingState.Bankrupt || req.to_build_id <= 0
                || mBuildingTable.GetInt(f.build, "next") != req.to_build_id || !mBuildingTable.HasId(req.to_build_id))
            {
                res.state = kBadRequest;
                return res;
            }
            res.state = Pay(p, mBuildingTable.GetDouble(req.to_build_id, "cost"));
            if (res.state == 1)
            {
                f.build = req.to_build_id;
            }
            res.angle = p.angels;
            return res;
        }

        private s2c_destroy_build DestroyBuild(c2s_destroy_build req)
        {
            s2c_destroy_build res = new s2c_destroy_build();
            Player p = Check(req.player_id, req.session);
            Field f = null;
            if (p == null || !p.fields.TryGetValue(req.field_id, out f) || f.build <= 0 || f.build != req.build_id)
            {
                res.state = kBadRequest;
                return res;
            }
            SetStore(f, -1);
            res.state = 1;
            return res;
        }

        private s2c_get_cw_info GetCWInfo(c2s_get_cw_info req)
        {
            s2c_get_cw_info res = new s2c_get_cw_info();
            Player p = Check(req.player_id, req.session);
            if (p == null)
            {
                res.state = kBadRequest;
                return res;
            }
            res.state = 1;
            res.ranking = Ranked().IndexOf(p) + 1;
            res.angle = p.angels;
            res.cw = FieldsJson(p);
            res.new_record_count = mRecords.FindAll(r => r.to_id == p.id && !r.read).Count;
            return res;
        }

        private s2c_get_enemy_cw_info GetEnemyCWInfo(c2s_get_enemy_cw_info req)
        {
            s2c_get_enemy_cw_info res = new s2c_get_enemy_cw_info();
            Player p = Check(req.player_id, req.session);
            Player rival = Find(req.enemy_player_id);
            if (p == null || rival == null)
            {
                res.state = kBadRequest;
                return res;
            }
            res.state = 1;
            res.cw = FieldsJson(rival);
            return res;
        }

        private s2c_get_cw_ladder GetLadder(c2s_get_cw_ladder req)
        {
            s2c_get_cw_ladder res = new s2c_get_cw_ladder();
            Player p = Check(req.player_id, req.session);
            if (p == null)
            {
                res.state = kBadRequest;
                return res;
            }
            List<Player> ranked = Ranked();
            for (int i = 0; i < ranked.Count && i < kTopCount; i++)
            {
                res.top.Add(LadderEntry(ranked[i], ranked));
            }
            foreach (int id in p.enemies)
            {
                res.enemy.Add(LadderEntry(Find(id), ranked));
            }
            res.state = 1;
            res.ranking = ranked.IndexOf(p) + 1;
            return res;
        }

        private s2c_get_short_record GetShortRecords(c2s_get_short_record req)
        {
            s2c_get_short_record res = new s2c_get_short_record();
            Player p = Check(req.player_id, req.session);
            if (p == null)
            {
                res.state = kBadRequest;
                return res;
            }
            foreach (short_record record in mRecords.FindAll(r => r.to_id == p.id && !r.read))
            {
                res.records.Add(record);
                record.read = true;
            }
            res.state = 1;
            return res;
        }

        private s2c_get_enemy_list GetEnemyList(c2s_get_enemy_list req)
        {
            s2c_get_enemy_list res = new s2c_get_enemy_list();
            Player p = Check(req.player_id, req.session);
            if (p == null)
            {
                res.state = kBadRequest;
                return res;
            }
            // The game never picks a first rival: an empty list gets the other players that own a
            // store, nearest in city value first (ties: older player first), up to kMaxEnemies.
            if (p.enemies.Count == 0)
            {
                double value = CityValue(p);
                p.enemies.AddRange(mPlayers.Where(o => o != p && o.fields.Values.Any(f => f.build > 0))
                    .OrderBy(o => Math.Abs(CityValue(o) - value)).Take(kMaxEnemies).Select(o => o.id));
            }
            List<Player> ranked = Ranked();
            foreach (int id in p.enemies)
            {
                res.enemys.Add(LadderEntry(Find(id), ranked));
            }
            res.state = 1;
            return res;
        }

        private s2c_add_enemy AddEnemy(c2s_add_enemy req)
        {
            s2c_add_enemy res = new s2c_add_enemy();
            Player p = Check(req.player_id, req.session);
            Player rival = Find(req.enemy_id);
            if (p == null || rival == null || rival == p || p.enemies.Contains(rival.id))
            {
                res.state = kBadRequest;
                return res;
            }
            if (p.enemies.Count >= kMaxEnemies)
            {
                res.state = (int)ErrorState.ENEMY_FULL;
                return res;
            }
            p.enemies.Add(rival.id);
            res.state = 1;
            res.enemy = LadderEntry(rival, Ranked());
            return res;
        }

        private s2c_remove_enemy RemoveEnemy(c2s_remove_enemy req)
        {
            s2c_remove_enemy res = new s2c_remove_enemy();
            Player p = Check(req.player_id, req.session);
            res.enemy_id = req.enemy_id;
            res.state = p != null && p.enemies.Remove(req.enemy_id) ? 1 : kBadRequest;
            return res;
        }

        private s2c_start_idle_mode StartIdle(c2s_start_idle_mode req)
        {
            s2c_start_idle_mode res = new s2c_start_idle_mode();
            Player p = Check(req.player_id, req.session);
            if (p == null || !mIdle)
            {
                res.state = kBadRequest;
                return res;
            }
            p.idleStart = Now();
            res.state = 1;
            res.start_time = p.idleStart;
            return res;
        }

        private s2c_end_idle_mode EndIdle(c2s_end_idle_mode req)
        {
            s2c_end_idle_mode res = new s2c_end_idle_mode();
            Player p = Check(req.player_id, req.session);
            if (p == null || p.idleStart <= 0)
            {
                res.state = kBadRequest;
                return res;
            }
            res.state = 1;
            res.start_time = p.idleStart;
            res.end_time = Now();
            p.idleStart = 0;
            return res;
        }

        private s2c_buy_coin BuyCoin(c2s_buy_coin req)
        {
            s2c_buy_coin res = new s2c_buy_coin();
            Player p = Check(req.player_id, req.session);
            int coins;
            // The pay panel's product keys end with the pack's gold: "<app>.<count>".
            if (p == null || req.product_id == null || !int.TryParse(req.product_id.Substring(req.product_id.LastIndexOf('.') + 1), out coins))
            {
                res.state = kBadRequest;
                return res;
            }
            p.gold += coins;
            res.state = 1;
            res.coin = p.gold;
            res.add_coin = coins;
            return res;
        }

        private s2c_use_coin UseCoin(c2s_use_coin req)
        {
            s2c_use_coin res = new s2c_use_coin();
            Player p = Check(req.player_id, req.session);
            if (p == null)
            {
                res.state = kBadRequest;
                return res;
            }
            p.gold = req.all_coin;
            res.state = 1;
            res.use_coin = req.use_coin;
            res.coin = p.gold;
            return res;
        }

        private s2c_redeem_code Redeem(c2s_redeem_code req)
        {
            s2c_redeem_code res = new s2c_redeem_code();
            Player p = Check(req.player_id, req.session);
            string text = (req.code ?? string.Empty).Trim();
            RedeemCode code;
            res.state = kBadRequest;
            if (p == null)
            {
                res.msg = "Please log in first.";
            }
            else if (!mRedeem)
            {
                res.msg = "Redeem codes are closed.";
            }
            else if (!mCodes.TryGetValue(text, out code))
            {
                res.msg = "Unknown code: " + text;
            }
            else if (p.usedCodes.Contains(code.code))
            {
                res.msg = "This code was already used.";
            }
            else
            {
                p.usedCodes.Add(code.code);
                p.gold += code.gold;
                redeem_gift gift = new redeem_gift();
                gift.type = 1;
                gift.count = code.gold;
                res.gifts.Add(gift);
                res.state = 1;
                res.msg = code.message;
            }
            return res;
        }

        // Charges the angels when the player owns enough: 1, else ANGLE_NOT_ENOUGH.
        private int Pay(Player p, double cost)
        {
            if (p.angels < cost)
            {
                return (int)ErrorState.ANGLE_NOT_ENOUGH;
            }
            p.angels -= cost;
            return 1;
        }

        private void SetStore(Field f, int build)
        {
            f.build = build;
            f.state = CWFieldBuildingState.Idle;
            f.begin = 0;
            f.duration = 0;
            f.add = 0;
        }

        // A timed state whose time is over is back to normal.
        private void Refresh(Field f, long now)
        {
            if ((f.state == CWFieldBuildingState.Safe || f.state == CWFieldBuildingState.LimitUp) && f.begin + f.duration <= now)
            {
                f.state = CWFieldBuildingState.Idle;
                f.begin = 0;
                f.duration = 0;
            }
        }

        private Player Find(int id)
        {
            return id >= 1 && id <= mPlayers.Count ? mPlayers[id - 1] : null;
        }

        private Player Check(int id, string session)
        {
            Player p = Find(id);
            return p != null && p.session == session ? p : null;
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        private static string NameOf(Player p)
        {
            if (p.nickname.Length > 0)
            {
                return p.nickname;
            }
            return p.name.Length > 0 ? p.name : "player" + p.id;
        }

        // As CWManager.GetAllProperty: the unlocked fields but field 1, plus each standing store.
        private double CityValue(Player p)
        {
            double value = 0;
            foreach (Field f in p.fields.Values)
            {
                if (f.id != 1)
                {
                    value += mFieldTable.GetDouble(f.id, "cost");
                }
                if (f.build > 0)
                {
                    value += mBuildingTable.GetDouble(f.build, "cost");
                }
            }
            return value;
        }

        // Players by city value, highest first (ties: older player first); a ranking is index + 1.
        private List<Player> Ranked()
        {
            Dictionary<Player, double> values = new Dictionary<Player, double>();
            foreach (Player p in mPlayers)
            {
                values[p] = CityValue(p);
            }
            List<Player> ranked = new List<Player>(mPlayers);
            ranked.Sort((a, b) => values[a] != values[b] ? values[b].CompareTo(values[a]) : a.id.CompareTo(b.id));
            return ranked;
        }

        private cw_ladder_player LadderEntry(Player p, List<Player> ranked)
        {
            cw_ladder_player entry = new cw_ladder_player();
            entry.player_id = p.id;
            entry.avatar_id = p.avatarId;
            entry.name = NameOf(p);
            entry.all_cost = CityValue(p);
            entry.ranking = ranked.IndexOf(p) + 1;
            return entry;
        }

        // The JSON CWManager.SetFieldData reads: {"fields":[{"id","build","state","begin","duration","add"}]}.
        private string FieldsJson(Player p)
        {
            long now = Now();
            List<int> ids = new List<int>(p.fields.Keys);
            ids.Sort();
            JsonData fields = new JsonData();
            fields.SetJsonType(JsonType.Array);
            foreach (int id in ids)
            {
                Field f = p.fields[id];
                Refresh(f, now);
                JsonData j = new JsonData();
                j["id"] = f.id;
                j["build"] = f.build;
                j["state"] = (int)f.state;
                j["begin"] = f.begin;
                j["duration"] = f.duration;
                j["add"] = f.add;
                fields.Add(j);
            }
            JsonData all = new JsonData();
            all["fields"] = fields;
            return all.ToJson();
        }
    }
}
