/*
 * Builds a map of fields from the "field" table merged with the "fields" entries of a JSON string.
 * While merging, it adds up a property total. It also holds a ladder entry set by callers through
 * playerInfo.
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

public class CWEnemyManager : Singleton<CWEnemyManager>
{
    // 自身属性
    private double mCWProperty;
    // 地区数据
    private Dictionary<int, CWFieldData> mFieldData;
    // 自身信息
    private CWLadderItemData mPlayerInfo;

    public CWEnemyManager()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetFieldData(string dataString)
    {
        // On a parse error the error is only logged and jsonData stays null. Every field is then
        // built from the table with its state left at its default.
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
                jsonData = all["fields"];
            }
        }
        catch
        {
            GLogger.LogError("cw", "field data parse error");
        }

        mCWProperty = 0;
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
                // Each field scans the whole JSON list. If an id appears twice, the last entry
                // sets the state and both entries add cost.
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

                            // The lookup uses CWManager's building map, so CWManager.Init must
                            // have run and the building id must exist in it.
                            mCWProperty += CWManager.GetInstance().GetBuildingDataById(cwfd.buildingId).cost;
                        }
                        else
                        {
                            cwfd.state = CWFieldState.Unlock;
                        }

                        // Field 1's own cost is never added to the property.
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

    public CWLadderItemData playerInfo
    {
        get
        {
            return mPlayerInfo;
        }
        set
        {
            mPlayerInfo = value;
        }
    }
}
