/*
 * Holds one ladder row: a plain data copy of a ladder entry, and a controller that fills the row.
 * When the player views the row, the controller asks the server for that player's world. A
 * successful reply stores the world and the row's player in the enemy manager, loads the fields in
 * the row's type, shows the scene and closes the ladder panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Base;
using Common;
using Common.Event;
using Common.Project;
using msg;

public class CWLadderItemData
{
    public int id;
    public int avatarId;
    public string name;
    public double cost;
    public int ranking;

    public CWLadderItemData(cw_ladder_player enemy)
    {
        this.id = enemy.player_id;
        this.avatarId = enemy.avatar_id;
        this.name = enemy.name;
        this.cost = enemy.all_cost;
        this.ranking = enemy.ranking;
    }
}

public class CWLadderItemController : MonoBehaviour
{
    public Image Avatar;
    public Text Name;
    public Text Cost;
    public Text Ranking;
    public Button ViewButton;
    private CWLadderItemData mData;
    private CWType mCWType;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(CWLadderItemData data)
    {
        mData = data;
        string image = string.Format("Textures/avatar_{0}", mData.avatarId);
        Avatar.sprite = ResourceLoader.LoadResource<Sprite>(image, false);
        Name.text = mData.name;
        Cost.text = MoneyFormat.GetInstance().Format(mData.cost);
        Ranking.text = mData.ranking.ToString();
        // The player's own row has its view button disabled, so a player cannot open their own
        // world from the ladder.
        if (data.id == PlayerModel.GetInstance().id)
        {
            ViewButton.interactable = false;
        }
    }
    public void OnView()
    {
        c2s_get_enemy_cw_info c2s = new c2s_get_enemy_cw_info();
        c2s.player_id = PlayerModel.GetInstance().id;
        c2s.session = PlayerModel.GetInstance().session;
        c2s.enemy_player_id = mData.id;
        MonoSingleton<ShortConnectManager>.GetInstance().Send((int)ID.ID_c2s_get_enemy_cw_info, c2s, OnViewResponse);
    }

    private void OnViewResponse(NetPackage pk)
    {
        s2c_get_enemy_cw_info s2c = pk.GetProtoData<s2c_get_enemy_cw_info>();
        if (s2c.state == 1)
        {
            CWEnemyManager.GetInstance().SetFieldData(s2c.cw);
            CWEnemyManager.GetInstance().playerInfo = mData;
            // cwType must be set before the view button is used. The ladder sets it right after
            // Init; otherwise the field's default value is passed.
            MonoSceneSingleton<ColorfulScene>.GetInstance().LoadFields(mCWType);
            MonoSceneSingleton<ColorfulScene>.GetInstance().Show();
            Messenger.Broadcast(EventType.E_CLOSE_LADDER);
        }
    }

    public CWType cwType { get { return mCWType; } set { mCWType = value; } }
}
