/*
 * Keeps the store map: building definitions, the state of each field, and two running totals.
 * mCWProperty sums the costs of unlocked fields and built stores. mFactorAngle sums the costs of
 * stores that are not bankrupt and feeds GetCWFactor, which multiplies every Business's profit.
 * Init must run before SetFieldData, because field loading looks up building costs. Each unlock,
 * purchase, upgrade or removal adjusts the totals and broadcasts a Messenger event.
 */
using Common.Base;
using Common.Event;
using Common.Project;
using Common.UI;
using LitJson;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Common.Table;

public class CWManager : Singleton<CWManager>
{
    // 地区数据
    private Dictionary<int, CWFieldData> mFieldData;
    // 商铺数据
    private Dictionary<int, CWBuildingData> mBuildingData;
    // 自身属性
    private double mCWProperty;
    // 加成因子(天使因子)
    private double mFactorAngle;

    public CWManager()
    {
    }

    /// <summary>
    /// Init loads both tables and indexes buildings by id. It returns true on every path.
    /// </summary>
    public bool Init()
    {
        TableDataManager.GetInstance().LoadTable("field", "Tables/field");
        TableDataManager.GetInstance().LoadTable("buildings", "Tables/buildings");
        mCWProperty = 0;
        mFactorAngle = 0;
        mBuildingData = new Dictionary<int, CWBuildingData>();
        TableData table = TableDataManager.GetInstance().GetTable("buildings");
        List<int> idList = table.GetIDList();
        foreach (int id in idList)
        {
            CWBuildingData cwbd = new CWBuildingData();
            cwbd.id = id;
            cwbd.type = (CWBuildingType)table.GetInt(id, "type");
            cwbd.name = table.GetString(id, "name");
            cwbd.level = table.GetInt(id, "level");
            cwbd.image = table.GetString(id, "image");
            cwbd.cost = table.GetDouble(id, "cost");
            cwbd.nextLevelId = table.GetInt(id, "next");
            cwbd.imageOffset.x = table.GetFloat(id, "offsetx");
            cwbd.imageOffset.y = table.GetFloat(id, "offsety");
            cwbd.content = table.GetString(id, "content");
            mBuildingData[id] = cwbd;
        }
        return true;
    }

    public void SetFieldData(string dataString)
    {
        JsonData jsonData = null;
        try
        {
            JsonData all = JsonMapper.ToObject(dataString);
            if (all == null)
            {
                GLogger.LogError("cw", "field data parse error");
            }
            else
            {
                // The JSON is expected to hold a "fields" array. If it is missing or unreadable,
                // every field keeps its default state.
                jsonData = all["fields"];
            }
        }
        catch
        {
            GLogger.LogError("cw", "field data parse error");
        }

        mCWProperty = 0;
        mFactorAngle = 0;
        mFieldData = new Dictionary<int, CWFieldData>();
        TableData table = TableDataManager.GetInstance().GetTable("field");
        List<int> idList = table.GetIDList();
        foreach (int id in idList)
        {
            CWFieldData cwfd = new CWFieldData();
            cwfd.id = id;
            cwfd.type = (CWBuildingType)table.GetInt(id, "type");
            cwfd.name = table.GetString(id, "name");
            cwfd.pos.x = table.GetFloat(id, "x");
            cwfd.pos.y = table.GetFloat(id, "y");
            cwfd.cost = table.GetDouble(id, "cost");
            cwfd.image = table.GetString(id, "image");
            cwfd.lockfield = table.GetInt(id, "lock");
            if (jsonData != null)
            {
                foreach (JsonData j in jsonData)
                {
                    if ((int)j["id"] == cwfd.id)
                    {
                        if ((int)j["build"] > 0)
                        {
                            cwfd.state = CWFieldState.Build;
                            cwfd.buildingId = (int)j["build"];
                            cwfd.buildState = (CWFieldBuildingState)(int)j["state"];
                            cwfd.buildStateBegin = long.Parse(j["begin"].ToString());
                            cwfd.buildStateDuration = long.Parse(j["duration"].ToString());
                            cwfd.buildAddMoney = double.Parse(j["add"].ToString());

                            mCWProperty += GetBuildingDataById(cwfd.buildingId).cost;
                            // A bankrupt store still counts toward the property but not toward the
                            // factor.
                            if (cwfd.buildState != CWFieldBuildingState.Bankrupt)
                            {
                                mFactorAngle += GetBuildingDataById(cwfd.buildingId).cost;
                            }
                        }
                        else
                        {
                            cwfd.state = CWFieldState.Unlock;
                        }

                        // Field 1's own cost is excluded from the property, as in CWEnemyManager.
                        if (cwfd.id != 1)
                        {
                            mCWProperty += cwfd.cost;
                        }
                    }
                }
            }
            mFieldData[id] = cwfd;
        }
    }

    public Dictionary<int, CWFieldData> GetFieldData()
    {
        return mFieldData;
    }

    public CWBuildingData GetBuildingDataById(int id)
    {
        // Returns null for an unknown id, so callers that read .cost need the id to be present.
        if (mBuildingData.ContainsKey(id))
        {
            return mBuildingData[id];
        }

        return null;
    }

    public void UnlockField(CWFieldData data)
    {
        if (mFieldData.ContainsKey(data.id))
        {
            // The lookup by id updates the stored instance even if data is a different object with
            // the same id.
            mFieldData[data.id].state = CWFieldState.Unlock;
            mCWProperty += mFieldData[data.id].cost;
            Messenger.Broadcast<CWFieldData>(EventType.E_UNLOCK_FIELD, mFieldData[data.id]);
        }
    }

    public List<CWBuildingData> GetBuildingsCanBuy()
    {
        List<CWBuildingData> open = new List<CWBuildingData>();
        foreach (var b in mBuildingData)
        {
            // Only level-1 buildings are offered for purchase. Higher levels are reached through
            // UpgradeStore.
            if (b.Value.level == 1)
            {
                open.Add(b.Value);
            }
        }

        return open;
    }

    public void BuyBuilding(CWFieldData field, CWBuildingData building)
    {
        if (mFieldData.ContainsKey(field.id))
        {
            // No money is charged here. The property and the factor grow by the store's cost.
            mFieldData[field.id].buildingId = building.id;
            mFieldData[field.id].state = CWFieldState.Build;
            mCWProperty += building.cost;
            mFactorAngle += building.cost;
            Messenger.Broadcast<CWFieldData>(EventType.E_BUY_BUILDING, mFieldData[field.id]);
        }
    }

    public void UpgradeStore(CWFieldData field)
    {
        // The field must hold a known building whose next level exists, or the lookups below fail.
        CWBuildingData lastBuilding = mBuildingData[field.buildingId];
        field.buildingId = lastBuilding.nextLevelId;
        CWBuildingData nextBuilding = GetBuildingDataById(lastBuilding.nextLevelId);
        // The property takes the signed difference, but the factor grows only if the difference is
        // positive. For example, 100 to 250 adds 150 to both, while 100 to 80 takes 20 from the
        // property and leaves the factor unchanged.
        double factorCost = nextBuilding.cost - lastBuilding.cost;
        mCWProperty += factorCost;
        if (factorCost > 0)
        {
            mFactorAngle += factorCost;
        }
        Messenger.Broadcast<CWFieldData>(EventType.E_UPGRADE_STORE, field);
    }

    public void DestoryStore(CWFieldData field)
    {
        // The property counts every store, bankrupt or not.
        if (field.buildingId > 0)
        {
            mCWProperty -= GetBuildingDataById(field.buildingId).cost;
        }
        if (field.buildingId > 0 && field.buildState != CWFieldBuildingState.Bankrupt)
        {
            mFactorAngle -= GetBuildingDataById(field.buildingId).cost;
            // The factor is clamped at zero so GetCWFactor never falls below 1 from this
            // subtraction.
            if (mFactorAngle < 0)
            {
                mFactorAngle = 0;
            }
        }

        field.buildState = CWFieldBuildingState.Idle;
        field.buildStateBegin = 0;
        // These values return the field to an unlocked, empty state with no timing.
        field.buildStateDuration = -1;
        field.buildingId = 0;
        field.state = CWFieldState.Unlock;
        Messenger.Broadcast<CWFieldData>(EventType.E_DESTORY_STORE, field);
    }

    private void SaveFieldInfo()
    {
        JsonData save = new JsonData();
        save["fields"] = new JsonData();
        foreach (var v in mFieldData)
        {
            // Locked fields are skipped. An unlocked field is written with build -1, a built one
            // with its building id, and no other field data is written.
            if (v.Value.state != CWFieldState.Lock)
            {
                JsonData j = new JsonData();
                j["id"] = v.Value.id;
                if (v.Value.state == CWFieldState.Unlock)
                {
                    j["build"] = -1;
                }
                else if (v.Value.state == CWFieldState.Build)
                {
                    j["build"] = v.Value.buildingId;
                }
                save["fields"].Add(j);
            }
        }

        string data = save.ToJson();
        LocalDataManager.SetString("cw_field_info", data);
    }

    public double GetAllProperty()
    {
        return mCWProperty;
    }

    public double GetFactorAngle()
    {
        return mFactorAngle;
    }

    public double GetCWFactor()
    {
        // The factor is angle × (0.03 + the upgrade angel factor) + 1. For example, 100 with no
        // upgrade gives 4.
        return mFactorAngle * (0.03 + UpgradesManager.GetInstance().GetAngelFactor()) + 1;
    }
}
