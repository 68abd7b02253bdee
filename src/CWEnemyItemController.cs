/*
 * One row of the enemy list. Init shows a CWLadderItemData and disables viewing when the row is
 * the player's own. Deleting asks for confirmation and then sends a remove request. On state 1 the
 * enemy is dropped from PlayerModel and E_ENEMY_LIST_CHANGE is broadcast. Viewing fetches the
 * enemy's world and stores it and this row's data in CWEnemyManager. It then reloads ColorfulScene
 * as CWType.Enemy, shows it, and broadcasts E_CLOSE_ENEMY_PANEL.
 */
using UnityEngine;
using UnityEngine.UI;

using Common.Base;
using Common.Event;
using Common.Project;
using Common.UI;
using msg;

public class CWEnemyItemController : MonoBehaviour {

  public Image Avatar;
  public Text Name;
  public Text Cost;
  public Text Ranking;
  public Button ViewButton;

  CWLadderItemData mData;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  public void Init(CWLadderItemData data)
  {
    mData = data;
    string avatarpath = string.Format("Textures/avatar_{0}", mData.avatarId);
    // The avatar path is built from avatarId. The load is made with the flag false.
    Avatar.sprite = ResourceLoader.LoadResource<Sprite>(avatarpath, false);
    Name.text = mData.name;
    Cost.text = MoneyFormat.GetInstance().Format(mData.cost);
    Ranking.text = mData.ranking.ToString();

    // This compares the row's id with the logged-in player's id. Only the view button is affected.
    if (data.id == PlayerModel.GetInstance().id)
    {
      ViewButton.interactable = false;
    }
  }

  //删除按钮
  public void OnDelete()
  {
    MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("sure_to_delete_enemy"), OnDeleteInternal);
  }

  //删除按钮
  void OnDeleteInternal(bool ok)
  {
    // A cancelled confirmation sends nothing.
    if (ok)
    {
      c2s_remove_enemy package = new c2s_remove_enemy();
      package.player_id = PlayerModel.GetInstance().id;
      package.session = PlayerModel.GetInstance().session;
      package.enemy_id = mData.id;
      ShortConnectManager.GetInstance().Send<c2s_remove_enemy>((int)ID.ID_c2s_remove_enemy, package, OnDeleteResponse);
    }
  }

  void OnDeleteResponse(NetPackage pk)
  {
    s2c_remove_enemy enemy = pk.GetProtoData<s2c_remove_enemy>();
    // Any state other than 1 is ignored without a message.
    if (enemy.state == 1)
    {
      // The id removed is the one echoed in the reply, not mData.id.
      PlayerModel.GetInstance().RemoveEnemy(enemy.enemy_id);
      Messenger.Broadcast(EventType.E_ENEMY_LIST_CHANGE);
    }
  }

  //观看按钮，查看对手的信息
  public void OnView()
  {
    c2s_get_enemy_cw_info package = new c2s_get_enemy_cw_info();
    package.player_id = PlayerModel.GetInstance().id;
    package.session = PlayerModel.GetInstance().session;
    package.enemy_player_id = mData.id;
    ShortConnectManager.GetInstance().Send<c2s_get_enemy_cw_info>((int)ID.ID_c2s_get_enemy_cw_info, package, OnViewResponse);
  }

  void OnViewResponse(NetPackage pk)
  {
    s2c_get_enemy_cw_info cwinfo = pk.GetProtoData<s2c_get_enemy_cw_info>();
    if (cwinfo.state == 1)
    {
      // The field data must be stored before LoadFields, which reads it from CWEnemyManager for
      // any type other than Mine.
      CWEnemyManager.GetInstance().SetFieldData(cwinfo.cw);
      CWEnemyManager.GetInstance().playerInfo = mData;
      MonoSceneSingleton<ColorfulScene>.GetInstance().LoadFields(CWType.Enemy);
      // Show runs after LoadFields, so the world appears with the enemy's fields already built.
      MonoSceneSingleton<ColorfulScene>.GetInstance().Show();
      Messenger.Broadcast(EventType.E_CLOSE_ENEMY_PANEL);
    }
  }
}
