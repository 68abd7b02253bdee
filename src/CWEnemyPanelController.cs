/*
 * Keeps a panel of the player's enemies in step with the shared enemy list. It rebuilds the rows
 * on each enemy-list-change broadcast and hides itself on a close broadcast. Both listeners are
 * added in Start and removed in OnDestroy, so a destroyed panel no longer receives either event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Base;
using Common;
using Common.Event;
using Common.Project;
using msg;

public class CWEnemyPanelController : MonoBehaviour
{
    public GameObject Container;

    // Use this for initialization
    void Start()
    {
        Messenger.AddListener(EventType.E_CLOSE_ENEMY_PANEL, this.OnClose);
        Messenger.AddListener(EventType.E_ENEMY_LIST_CHANGE, this.RefreshEnemy);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(EventType.E_CLOSE_ENEMY_PANEL, this.OnClose);
        Messenger.RemoveListener(EventType.E_ENEMY_LIST_CHANGE, this.RefreshEnemy);
    }

    private void OnClose()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RefreshEnemy()
    {
        // Old rows are cleared first, so each refresh rebuilds the whole list from scratch. A null
        // list leaves the container empty.
        Util.RemoveAllChildren(Container);
        List<CWLadderItemData> list = PlayerModel.GetInstance().enemy;
        if (list != null)
        {
            foreach (var enemy in list)
            {
                GameObject item = GameObject.Instantiate(ResourceLoader.LoadResource<GameObject>("ColorfulWorld/UI/enemy_item"));
                item.transform.SetParent(Container.transform);
                // Local scale is reset to one after reparenting, because SetParent keeps world
                // scale by default.
                item.transform.localScale = Vector3.one;
                CWEnemyItemController controller = item.GetComponent<CWEnemyItemController>();
                controller.Init(enemy);
            }
        }
    }
}
