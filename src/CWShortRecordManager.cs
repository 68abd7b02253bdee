/*
 * Keeps a list of records saved under the "short_records" key as {"records":[...]}. LoadRecords
 * creates the list, so it must run before AddRecord, RemoveRecord or GetCWShortRecords. Each add
 * or remove rewrites the whole list to storage. newRecordNumber is a counter that broadcasts a
 * Messenger event when its value changes.
 */
using Common.Base;
using Common.Event;
using Common.Project;
using LitJson;
using System.Collections.Generic;
using System.Text;

public class CWShortRecordManager : Singleton<CWShortRecordManager>
{
    private List<CWShortRecord> mRecords;
    private int mNewRecordNumber;

    public CWShortRecordManager()
    {
    }

    public void AddRecord(CWShortRecord record)
    {
        // mRecords is null until LoadRecords has run.
        mRecords.Add(record);
        SaveRecords();
    }

    public void RemoveRecord(CWShortRecord record)
    {
        // CWShortRecord does not override Equals, so this removes the first entry with the same
        // reference. The list is saved even if nothing was removed.
        mRecords.Remove(record);
        SaveRecords();
    }

    public void LoadRecords()
    {
        // The list is replaced before reading, so loading again drops records held in memory. With
        // no saved data it stays empty.
        mRecords = new List<CWShortRecord>();
        string data = LocalDataManager.GetString("short_records", string.Empty);
        if (!string.IsNullOrEmpty(data))
        {
            JsonData records = null;
            try
            {
                JsonData all = JsonMapper.ToObject(data);
                if (all == null)
                {
                    GLogger.LogError("cw", "short record data parse error");
                }
                else
                {
                    records = all["records"];
                }
            }
            catch
            {
                GLogger.LogError("cw", "short record data parse error");
            }

            // If the text cannot be parsed, the list stays empty.
            if (records == null)
            {
                return;
            }

            foreach (JsonData j in records)
            {
                CWShortRecord record = new CWShortRecord();
                record.id = (int)j["id"];
                record.fromId = (int)j["from_id"];
                record.toId = (int)j["to_id"];
                record.fromName = j["from_name"].ToString();
                record.toName = j["to_name"].ToString();
                record.fromAvatarId = (int)j["from_avatar_id"];
                record.toAvatarId = (int)j["to_avatar_id"];
                record.fieldId = (int)j["field_id"];
                record.storeId = (int)j["store_id"];
                // Going through ToString and Parse gives a double whether the JSON value was
                // written as a whole number or a fraction, for example 5 becomes 5.0.
                record.useAngle = double.Parse(j["use_angle"].ToString());
                record.result = (bool)j["result"];
                record.fromAngleChange = double.Parse(j["from_angle_change"].ToString());
                record.toAngleChange = double.Parse(j["to_angle_change"].ToString());
                record.addMoney = double.Parse(j["add_money"].ToString());
                record.time = long.Parse(j["time"].ToString());
                record.read = (bool)j["read"];
                mRecords.Add(record);
            }
        }
    }

    private void SaveRecords()
    {
        JsonData saveData = new JsonData();
        saveData["records"] = new JsonData();
        foreach (var v in mRecords)
        {
            JsonData j = new JsonData();
            j["id"] = v.id;
            j["from_id"] = v.fromId;
            j["to_id"] = v.toId;
            j["from_name"] = v.fromName;
            j["to_name"] = v.toName;
            j["from_avatar_id"] = v.fromAvatarId;
            j["to_avatar_id"] = v.toAvatarId;
            j["field_id"] = v.fieldId;
            j["store_id"] = v.storeId;
            j["use_angle"] = v.useAngle;
            j["result"] = v.result;
            j["from_angle_change"] = v.fromAngleChange;
            j["to_angle_change"] = v.toAngleChange;
            j["add_money"] = v.addMoney;
            j["time"] = v.time;
            j["read"] = v.read;
            saveData["records"].Add(j);
        }

        string jsonData = saveData.ToJson();
        LocalDataManager.SetString("short_records", jsonData);
    }

    public List<CWShortRecord> GetCWShortRecords()
    {
        return mRecords;
    }

    public int newRecordNumber
    {
        get
        {
            return mNewRecordNumber;
        }
        set
        {
            int old = mNewRecordNumber;
            mNewRecordNumber = value;

            // Setting the same value again sends no event.
            if (old != mNewRecordNumber)
            {
                Messenger.Broadcast(EventType.E_RECORD_NUMBER_CHANGE);
            }
        }
    }
}
