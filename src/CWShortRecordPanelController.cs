/*
 * Shows the player's short records in a panel. LoadRecords clears the Container, then either asks
 * the server for records when CWShortRecordManager reports new ones or goes straight to the cached
 * list. A successful reply is copied record by record into the manager, summed into one alert, and
 * the manager's new-record count is reset; LoadInternal then builds one item per cached record.
 * The manager singleton is the shared store, so the items shown come from it and never directly
 * from the reply.
 */
using System.Collections.Generic;
using Common.Base;
using Common.Project;
using Common.UI;
using GameLogic;
using msg;
using UnityEngine;

/// <summary>
/// 获得益统计记录.
/// </summary>
public class CWShortRecordPanelController : MonoBehaviour
{
    /// <summary>
    /// Container.
    /// </summary>
    public GameObject Container;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Loads the records.
    /// </summary>
    public void LoadRecords()
    {
        // Clearing first keeps items from an earlier call from piling up, because both paths only
        // append children.
        Common.Util.RemoveAllChildren(Container);
        if (Singleton<CWShortRecordManager>.GetInstance().newRecordNumber > 0)
        {
            // 是否有新消息，从服务器取消息
            this.LoadFromServer();
        }
        else
        {
            this.LoadInternal();
        }
    }

    private void LoadFromServer()
    {
        c2s_get_short_record pk = new c2s_get_short_record();
        pk.player_id = Singleton<PlayerModel>.GetInstance().id;
        pk.session = Singleton<PlayerModel>.GetInstance().session;
        // The request carries only the player's id and session; the reply is handled by
        // GetRecordResponse.
        MonoSingleton<ShortConnectManager>.GetInstance().Send<c2s_get_short_record>(
            (int)ID.ID_c2s_get_short_record,
            pk,
            this.GetRecordResponse);
    }

    private void GetRecordResponse(NetPackage pk)
    {
        s2c_get_short_record response = pk.GetProtoData<s2c_get_short_record>();
        // Only state 1 adds records and clears the new-record count. Any other state leaves the
        // count above zero, so the next LoadRecords asks the server again, while LoadInternal
        // below still shows the cached list.
        if (response.state == 1)
        {
            int count = 0;
            double totalChange = 0;
            foreach (msg.short_record sr in response.records)
            {
                CWShortRecord record = new CWShortRecord();
                record.id = sr.id;
                record.fromId = sr.from_id;
                record.toId = sr.to_id;
                record.fromName = sr.from_name;
                record.toName = sr.to_name;
                record.fromAvatarId = sr.from_avatar_id;
                record.toAvatarId = sr.to_avatar_id;
                record.fieldId = sr.field_id;
                record.storeId = sr.store_id;
                record.result = sr.result;
                record.fromAngleChange = sr.from_angle_change;
                record.toAngleChange = sr.to_angle_change;
                record.addMoney = sr.add_money;
                record.read = sr.read;
                record.useAngle = sr.use_angle;
                record.time = sr.time;

                Singleton<CWShortRecordManager>.GetInstance().AddRecord(record);
                // Only the receiving side's change is summed. For example, toAngleChange values 30
                // and -50 give -20, which is shown with the "lose" text and 20.
                totalChange += record.toAngleChange;
                ++count;
            }
            if (count > 0)
            {
                string msg = string.Format(Singleton<LocalizationManager>.GetInstance().GetString("record_alert"),
                    count,
                    Singleton<LocalizationManager>.GetInstance().GetString(totalChange >= 0 ? "got" : "lose"),
                    System.Math.Abs(totalChange));
                MessageBoxController.ShowMessage(msg, null, string.Empty, string.Empty);
            }
            Singleton<CWShortRecordManager>.GetInstance().newRecordNumber = 0;
        }

        this.LoadInternal();
    }

    private void LoadInternal()
    {
        List<CWShortRecord> records = Singleton<CWShortRecordManager>.GetInstance().GetCWShortRecords();
        // A copy is reversed so that the manager's own list keeps its order; the last record added
        // is instantiated first.
        List<CWShortRecord> reversedRecords = new List<CWShortRecord>();
        foreach (CWShortRecord r in records)
        {
            reversedRecords.Add(r);
        }

        // 反转记录的添加顺序
        reversedRecords.Reverse();

        foreach (CWShortRecord r in reversedRecords)
        {
            GameObject go = GameObject.Instantiate(
                ResourceLoader.LoadResource<GameObject>(
                    "ColorfulWorld/UI/short_record_item"));
            go.GetComponent<CWShortRecordItemController>().Init(r);
            // SetParent keeps the world position by default, which can change the local scale, so
            // the scale is reset to one afterwards.
            go.transform.SetParent(this.Container.transform);
            go.transform.localScale = Vector3.one;
        }
    }
}
