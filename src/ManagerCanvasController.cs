/*
 * Fills a scrollable list with one ManagerItem per manager not yet owned. Also defines
 * BuyManagerArgs, which carries the bought manager's data in "BuyManager" events.
 */
using Common.Base;
using Common.Event;
using Common.Project;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManagerCanvasController : MonoBehaviour
{
    public GameObject TContainer;
    public GameObject TMask;

    // Use this for initialization
    void Start ()
    {
        // 1 is the top of a vertical ScrollRect.
        TMask.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnClose()
    {
        gameObject.SetActive(false);
    }

    public void Init()
    {
        // Clearing first lets Init be called again without duplicating rows.
        Common.Util.RemoveAllChildren(TContainer);

        UnityEngine.Object managerItem = Resources.Load("UI/ManagerItem");
        Dictionary<int, ManagerData> managers = ManagerDataManager.GetInstance().GetManagers();
        foreach(KeyValuePair<int, ManagerData> item in managers)
        {
            if(!item.Value.got)
            {
                GameObject itemObject = GameObject.Instantiate(managerItem) as GameObject;
                itemObject.transform.SetParent(TContainer.transform);
                itemObject.transform.localScale = Vector3.one;
                itemObject.GetComponent<ManagerItemController>().Init(item.Value);
            }
        }

        // Moves the content back to its origin after the rebuild.
        TContainer.transform.localPosition = new Vector3(0, 0, 0);
    }
}

public class BuyManagerArgs : EventArgs
{
    public ManagerData data;

    public BuyManagerArgs(ManagerData d)
    {
        data = d;
    }
}
