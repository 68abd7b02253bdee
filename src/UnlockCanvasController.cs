using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The unlock list: every business's unlocks (business 0's apply to all), reached ones marked.
/// </summary>
public class UnlockCanvasController : MonoBehaviour
{
    public GameObject Container;

    public void OnClose()
    {
        gameObject.SetActive(false);
    }

    public void Init()
    {
        // The list is rebuilt from scratch each time the panel opens.
        Common.Util.RemoveAllChildren(Container);

        UnityEngine.Object unlockItem = Resources.Load("UI/UnlockItem");
        for (int businessId = 0; businessId <= BusinessManager.kBusinessCount; businessId++)
        {
            List<UnlockData> unlocks = UnlockManager.GetInstance().GetUnlockDataByBusiness(businessId);
            if (unlocks == null)
            {
                continue;
            }

            foreach (UnlockData data in unlocks)
            {
                GameObject itemObject = GameObject.Instantiate(unlockItem) as GameObject;
                itemObject.transform.SetParent(Container.transform);
                // SetParent keeps the world scale, so the scale is reset to 1.
                itemObject.transform.localScale = Vector3.one;
                itemObject.GetComponent<UnlockItemController>().Init(data);
            }
        }

        Container.transform.localPosition = new Vector3(0, 0, 0);
    }
}
