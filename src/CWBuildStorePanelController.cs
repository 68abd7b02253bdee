/*
 * Lists the Store-type buildings that CWManager reports as buyable, with one item per building
 * under StoreItemContainer. The items are built the first time Init runs and reused after that.
 * Each Init passes the chosen field to every item, so any purchase targets that field. The panel
 * hides itself when E_BUY_BUILDING is broadcast.
 */
using UnityEngine;
using System.Collections.Generic;

using Common.Base;
using Common.Project;
using Common.Event;
using Common.UI;
using msg;

public class CWBuildStorePanelController : MonoBehaviour {

  public GameObject StoreItemContainer;
  public GameObject LandMarkItemContainer;
  
  CWFieldData mCurrentField;
  List<CWBuildStoreItemController> mStoreControllerItems;

	// Use this for initialization
  void Start()
  {
    Messenger.AddListener<CWFieldData>(EventType.E_BUY_BUILDING, OnBuyComplete);
  }

  void OnDestroy()
  {
    Messenger.RemoveListener<CWFieldData>(EventType.E_BUY_BUILDING, OnBuyComplete);
  }

	// Update is called once per frame
	void Update () {
	
	}

  public void Init(CWFieldData fieldData)
  {
    // The items are built only on the first call. Later calls skip straight to the field update,
    // so changes to the buyable list after that are not shown.
    if (mStoreControllerItems == null)
    {
      mStoreControllerItems = new List<CWBuildStoreItemController>();

      //init
      var storeBuildings = CWManager.GetInstance().GetBuildingsCanBuy();
      foreach (var store in storeBuildings)
      {
        if (store.type == CWBuildingType.Store)
        {
          GameObject obj = GameObject.Instantiate(ResourceLoader.LoadResource<GameObject>("ColorfulWorld/UI/building_store_item"));
          CWBuildStoreItemController storeController = obj.GetComponent<CWBuildStoreItemController>();
          storeController.Init(store);
          // SetParent keeps the world transform by default, so the local scale is reset to one
          // afterwards.
          storeController.gameObject.transform.SetParent(StoreItemContainer.transform);
          storeController.gameObject.transform.localScale = Vector3.one;

          mStoreControllerItems.Add(storeController);
        }
      }
    }

    mCurrentField = fieldData;
    // Every item gets the same field, replacing whatever field an earlier Init gave it.
    foreach (var storeController in mStoreControllerItems)
    {
      storeController.SetFieldData(mCurrentField);
    }
  }

  void OnBuyComplete(CWFieldData data)
  {
    gameObject.SetActive(false);
  }
}
