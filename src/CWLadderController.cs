/*
 * Shows the ladder. RefreshLadder sends a request with the player's id and session. A successful
 * reply rebuilds the container with the top players first, then a divider line, then the player's
 * enemies, and sets the player's own rank. Each row is tagged with a type that its view action
 * later passes to the scene loader.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Base;
using Common;
using Common.Event;
using Common.Project;
using msg;

public class CWLadderController : MonoBehaviour
{
    public Text Ranking;
    public GameObject Container;

    // Use this for initialization
    void Start()
    {
        Messenger.AddListener(EventType.E_CLOSE_LADDER, this.OnClose);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(EventType.E_CLOSE_LADDER, this.OnClose);
    }

    private void OnClose()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RefreshLadder()
    {
        c2s_get_cw_ladder c2s = new c2s_get_cw_ladder();
        c2s.player_id = PlayerModel.GetInstance().id;
        c2s.session = PlayerModel.GetInstance().session;
        MonoSingleton<ShortConnectManager>.GetInstance().Send((int)ID.ID_c2s_get_cw_ladder, c2s, OnGetLadderResponse);
    }

    private void OnGetLadderResponse(NetPackage pk)
    {
        s2c_get_cw_ladder s2c = pk.GetProtoData<s2c_get_cw_ladder>();
        // State 1 is the only reply that changes the view. Any other state leaves the old rows and
        // rank in place.
        if (s2c.state == 1)
        {
            Util.RemoveAllChildren(Container);
            foreach (var player in s2c.top)
            {
                CWLadderItemData data = new CWLadderItemData(player);
                GameObject item = GameObject.Instantiate(ResourceLoader.LoadResource<GameObject>("ColorfulWorld/UI/ladder_item"));
                item.transform.SetParent(Container.transform);
                item.transform.localScale = Vector3.one;
                CWLadderItemController controller = item.GetComponent<CWLadderItemController>();
                controller.Init(data);
                // A top player who is also in the enemy list is tagged Enemy, so viewing them from
                // either section loads the fields in the same mode.
                bool isEnemy = false;
                foreach (var enemy in s2c.enemy)
                {
                    if (player.player_id == enemy.player_id)
                    {
                        isEnemy = true;
                        break;
                    }
                }
                if (isEnemy)
                {
                    controller.cwType = CWType.Enemy;
                }
                else
                {
                    controller.cwType = CWType.Top;
                }
            }
            GameObject line = GameObject.Instantiate(ResourceLoader.LoadResource<GameObject>("ColorfulWorld/UI/ladder_line"));
            line.transform.SetParent(Container.transform);
            line.transform.localScale = Vector3.one;
            // Enemies are listed again below the line, even when they already appear among the top
            // players.
            foreach (var enemy in s2c.enemy)
            {
                CWLadderItemData data = new CWLadderItemData(enemy);
                GameObject item = GameObject.Instantiate(ResourceLoader.LoadResource<GameObject>("ColorfulWorld/UI/ladder_item"));
                item.transform.SetParent(Container.transform);
                item.transform.localScale = Vector3.one;
                CWLadderItemController controller = item.GetComponent<CWLadderItemController>();
                controller.Init(data);
                controller.cwType = CWType.Enemy;
            }
            // The rank text comes from the reply's own ranking field, not from any of the rows.
            Ranking.text = s2c.ranking.ToString();
        }
    }
}
