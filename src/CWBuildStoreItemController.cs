/*
 * One shop entry for a building: Init fills the name, icon, cost, level and description from a
 * CWBuildingData, and SetFieldData records which field a purchase is for. OnBuy sends a
 * create-build request only when the GetAllAngel balance covers the cost. Otherwise it shows a
 * localized warning. OnBuyResponse handles the reply. On state 1 it takes the server's balance,
 * adds the building through CWManager, closes the store panel and reports success. SetFieldData
 * must run before OnBuy, because the request reads the field's id.
 */
using UnityEngine;
using UnityEngine.UI;

using Common.Base;
using Common.Project;
using Common.Event;
using Common.UI;

using msg;

public class CWBuildStoreItemController : MonoBehaviour {

  public Text Name;
  public Image Icon;
  public Text Cost;
  public Text Level;
  public Text Content;

  CWBuildingData mData;
  CWFieldData mCurrentFieldData;
  
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

  /// <summary>
  /// Init must run before OnBuy, since both the request and the response read mData.
  /// </summary>
  public void Init(CWBuildingData data)
  {
    mData = data;
    Icon.sprite = ResourceLoader.LoadResource<Sprite>(string.Format("ColorfulWorld/Store/{0}", mData.image));
    Cost.text = MoneyFormat.GetInstance().Format(mData.cost);
    Name.text = LocalizationManager.GetInstance().GetString(mData.name);
    Level.text = mData.level.ToString();
    Content.text = LocalizationManager.GetInstance().GetString(mData.content);
  }

  public void OnBuy()
  {
    // The balance check is done locally and is inclusive. With a balance of 500 and a cost of 300,
    // the request sends angle 500 and use_angle 300. With a balance of 299 it sends nothing.
    if (AllMoney.GetInstance().GetAllAngel() >= mData.cost)
    {
      c2s_create_build buildData = new c2s_create_build();
      buildData.angle = AllMoney.GetInstance().GetAllAngel();
      buildData.player_id = PlayerModel.GetInstance().id;
      buildData.session = PlayerModel.GetInstance().session;
      buildData.use_angle = mData.cost;
      buildData.build_id = mData.id;
      // This reads mCurrentFieldData, which only SetFieldData assigns, so that call has to come
      // first.
      buildData.field_id = mCurrentFieldData.id;

      ShortConnectManager.GetInstance().Send<c2s_create_build>((int)ID.ID_c2s_create_build, buildData, OnBuyResponse);
    }
    else
    {
      MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("angle_not_enough"));
    }
  }

  void OnBuyResponse(NetPackage pk)
  {
    var result = pk.GetProtoData<s2c_create_build>();

    // Any state other than 1 leaves the balance and the buildings untouched and only shows the
    // failure text.
    if (result.state == 1)
    {
      // The balance is replaced with the server's figure and is not reduced locally by the cost.
      AllMoney.GetInstance().SetAngle(result.angle);
      CWManager.GetInstance().BuyBuilding(mCurrentFieldData, mData);
      MonoSceneSingleton<CWCanvasController>.GetInstance().CloseBuybuildPanel();
      MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("create_store_success"));
    }
    else
    {
      MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("create_store_failed"));
    }
  }

  public void SetFieldData(CWFieldData data)
  {
    mCurrentFieldData = data;
  }
}
