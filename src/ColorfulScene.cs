/*
 * Builds the world's field views from either the player's own field data or an enemy's, chosen by
 * CWType, and shows the world and its UI on request. Start positions and scales World and then
 * deactivates this object. After that, LoadFields and Show are driven from outside, for example by
 * the enemy item's view response. cwType reports which source the last LoadFields used.
 */
using UnityEngine;
using System.Collections.Generic;

using Common.Base;
using Common.Project;

public class ColorfulScene : MonoSceneSingleton<ColorfulScene> {
  public GameObject World;
  public GameObject FieldRoot;
  public GameObject CWUI;
  Dictionary<int, CWFieldController> mFields;
  CWType mType;
	// Use this for initialization
  void Start()
  {
    // World gets a fixed offset and a scale of 0.8 on x and y before the object is hidden.
    World.transform.localPosition = new Vector3(-30.5f, -16.7f, 0);
    World.transform.localScale = new Vector3(0.8f, 0.8f, 1);

    gameObject.SetActive(false);
  }

  // Update is called once per frame
  void Update()
  {
	
	}

  //加载场景
  public void LoadFields(CWType type)
  {
    mType = type;
    // FieldRoot is emptied first, so each load starts with no field objects under it.
    Common.Util.RemoveAllChildren(FieldRoot);

    if (mFields == null)
    {
      mFields = new Dictionary<int, CWFieldController>();
    }

    Dictionary<int, CWFieldData> fieldData = null;
    if (type == CWType.Mine)
    {
      fieldData = CWManager.GetInstance().GetFieldData();
    }
    else
    {
      // Any type other than Mine reads the rival data last stored through
      // CWEnemyManager.SetFieldData.
      fieldData = CWEnemyManager.GetInstance().GetFieldData();
    }

    // A null dictionary leaves FieldRoot empty after the clear above.
    if (fieldData != null)
    {
      foreach (var kvp in fieldData)
      {
        if (mFields.ContainsKey(kvp.Key))
        {
          mFields[kvp.Key].Init(kvp.Value);
        }
        else
        {
          // Each field not found in mFields gets a new instance of the field prefab, parented
          // under FieldRoot with unit local scale.
          GameObject fieldObj = GameObject.Instantiate(ResourceLoader.LoadResource<GameObject>("ColorfulWorld/Field/field"));
          fieldObj.transform.SetParent(FieldRoot.transform);
          fieldObj.transform.localScale = Vector3.one;
          CWFieldController fieldCon = fieldObj.GetComponent<CWFieldController>();
          fieldCon.Init(kvp.Value);
        }
      } 
    }
  }

  public void Show()
  {
    World.SetActive(true);
    CWUI.SetActive(true);
  }

  /// <summary>
  /// This reflects the type passed to the most recent LoadFields call.
  /// </summary>
  public CWType cwType
  {
    get
    {
      return mType;
    }
  }
}
