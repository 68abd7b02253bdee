/*
 * Fills one row of the short history: both players' names and avatars, the building, the result,
 * the time, and the angle change seen from the current player's side with a green or red
 * background. The add-enemy button is enabled from the shared enemy list and checked again on each
 * enemy-list-change broadcast. Adding an enemy sends a request; on success the enemy is appended
 * to that list and the change is broadcast. DeleteRecord removes the record from the manager and
 * destroys the row.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Common.Base;
using Common;
using Common.Event;
using System.Text;
using Common.Project;
using Common.UI;
using msg;

public class CWShortRecordItemController : MonoBehaviour
{
    public Text FromName;
    public Text ToName;
    public Image FromAvatar;
    public Image ToAvatar;
    public Text BuildingName;
    public Text Result;
    public Text AngleChange;
    public Text ShortTime;
    public Image Background;
    public Button AddEnemyButton;
    private CWShortRecord mData;

    public void Init(CWShortRecord data)
    {
        mData = data;
        FromName.text = mData.fromName;
        ToName.text = mData.toName;
        FromAvatar.sprite = ResourceLoader.LoadResource<Sprite>(string.Format("Textures/avatar_{0}", mData.fromAvatarId), false);
        ToAvatar.sprite = ResourceLoader.LoadResource<Sprite>(string.Format("Textures/avatar_{0}", mData.toAvatarId), false);
        CWBuildingData building = CWManager.GetInstance().GetBuildingDataById(mData.storeId);
        BuildingName.text = LocalizationManager.GetInstance().GetString(building.name);
        Result.text = mData.result ? LocalizationManager.GetInstance().GetString("success") : LocalizationManager.GetInstance().GetString("failed");
        // If the current player started the short, success shows a plus sign on green and failure
        // shows red. If the current player was the target, success shows red and failure shows a
        // plus sign on green.
        if (PlayerModel.GetInstance().id == mData.fromId)
        {
            if (mData.result)
            {
                // The plus sign is added in the format string, so a stored 300 shows as +300.
                AngleChange.text = string.Format("+{0}", mData.fromAngleChange);
                Background.color = new Color(0.447f, 1f, 0.447f);
            }
            else
            {
                AngleChange.text = string.Format("{0}", mData.fromAngleChange);
                Background.color = new Color(1f, 0.447f, 0.447f);
            }
        }
        else
        {
            if (mData.result)
            {
                AngleChange.text = string.Format("{0}", mData.toAngleChange);
                Background.color = new Color(1f, 0.447f, 0.447f);
            }
            else
            {
                AngleChange.text = string.Format("+{0}", mData.toAngleChange);
                Background.color = new Color(0.447f, 1f, 0.447f);
            }
        }
        // Button state is set once here and again on each enemy-list broadcast.
        OnEnemyChange();
        // The record's millisecond timestamp is added to the Unix epoch, then converted to the
        // local time of that date.
        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // For example, a time of 86400000 gives 1970/01/02 00:00:00 UTC, which is then shown in
        // local time.
        dt = dt.AddMilliseconds(mData.time).ToLocalTime();
        ShortTime.text = dt.ToString("yyyy/MM/dd HH:mm:ss");
    }

    public void OnAddEnemey()
    {
        // The player added is the other one in the record: the target if the current player
        // started the short, otherwise the starter.
        int enemyId = PlayerModel.GetInstance().id == mData.fromId ? mData.toId : mData.fromId;
        c2s_add_enemy c2s = new c2s_add_enemy();
        c2s.player_id = PlayerModel.GetInstance().id;
        c2s.session = PlayerModel.GetInstance().session;
        c2s.enemy_id = enemyId;
        MonoSingleton<ShortConnectManager>.GetInstance().Send((int)ID.ID_c2s_add_enemy, c2s, this.AddEnemyResponse);
    }

    public void AddEnemyResponse(NetPackage pk)
    {
        s2c_add_enemy s2c = pk.GetProtoData<s2c_add_enemy>();
        if (s2c.state == 1)
        {
            cw_ladder_player player = s2c.enemy;
            CWLadderItemData enemy = new CWLadderItemData(player);
            // Appending to the shared list and broadcasting lets the enemy panel and every record
            // row refresh.
            PlayerModel.GetInstance().enemy.Add(enemy);
            Messenger.Broadcast(EventType.E_ENEMY_LIST_CHANGE);
        }
        else if (s2c.state == (int)ErrorState.ENEMY_FULL)
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("enemy_full"), null, string.Empty, string.Empty);
        }
        else
        {
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("add_enemy_failed"), null, string.Empty, string.Empty);
        }
    }

    private void OnEnemyChange()
    {
        if (PlayerModel.GetInstance().id == mData.fromId)
        {
            // A null enemy list counts as having no enemies, so the button stays enabled.
            if (PlayerModel.GetInstance().enemy != null && PlayerModel.GetInstance().HasEnemey(mData.toId))
            {
                AddEnemyButton.interactable = false;
            }
            else
            {
                AddEnemyButton.interactable = true;
            }
        }
        else
        {
            if (PlayerModel.GetInstance().enemy != null && PlayerModel.GetInstance().HasEnemey(mData.fromId))
            {
                AddEnemyButton.interactable = false;
            }
            else
            {
                AddEnemyButton.interactable = true;
            }
        }
    }

    void Start()
    {
        Messenger.AddListener(EventType.E_ENEMY_LIST_CHANGE, this.OnEnemyChange);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(EventType.E_ENEMY_LIST_CHANGE, this.OnEnemyChange);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DeleteRecord()
    {
        CWShortRecordManager.GetInstance().RemoveRecord(mData);
        // Destroying the row runs its OnDestroy, which removes the enemy-list listener.
        GameObject.Destroy(gameObject);
    }
}
