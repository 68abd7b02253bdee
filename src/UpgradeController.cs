using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Base;
using Common.Event;

/// <summary>
/// The upgrade shop: the upgrades on sale for cash, then those for angels. Rows can be bought
/// only when affordable, and follow the cash and angel totals while the panel is open.
/// </summary>
public class UpgradeController : MonoBehaviour
{
    public GameObject Container;

    List<UpgradeItemController> mItems = new List<UpgradeItemController>();

    void OnEnable()
    {
        Messenger.AddListener<double>(EventType.E_CASH_CHANGED, OnMoneyChanged);
        Messenger.AddListener<double>(EventType.E_ANGLE_CHANGED, OnMoneyChanged);
        EventCenter.GetInstance().AddEventHandler("BuyUpgrade", OnBuyUpgrade);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<double>(EventType.E_CASH_CHANGED, OnMoneyChanged);
        Messenger.RemoveListener<double>(EventType.E_ANGLE_CHANGED, OnMoneyChanged);
        EventCenter.GetInstance().RemoveEventHandler("BuyUpgrade", OnBuyUpgrade);
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }

    public void Init()
    {
        // The list is rebuilt from scratch: a bought upgrade leaves the show lists, and the next
        // one on sale may take its place.
        Common.Util.RemoveAllChildren(Container);
        mItems.Clear();

        UnityEngine.Object upgradeItem = Resources.Load("UI/UpgradeItem");
        AddItems(upgradeItem, UpgradesManager.GetInstance().GetMoneyUpgradeShowList());
        AddItems(upgradeItem, UpgradesManager.GetInstance().GetAngelUpgradeShowList());

        Container.transform.localPosition = new Vector3(0, 0, 0);
    }

    void AddItems(UnityEngine.Object upgradeItem, List<UpgradesData> upgrades)
    {
        foreach (UpgradesData data in upgrades)
        {
            GameObject itemObject = GameObject.Instantiate(upgradeItem) as GameObject;
            itemObject.transform.SetParent(Container.transform);
            // SetParent keeps the world scale, so the scale is reset to 1.
            itemObject.transform.localScale = Vector3.one;
            UpgradeItemController item = itemObject.GetComponent<UpgradeItemController>();
            item.Init(data);
            mItems.Add(item);
        }
    }

    void OnMoneyChanged(double money)
    {
        foreach (UpgradeItemController item in mItems)
        {
            item.RefreshCanBuy();
        }
    }

    void OnBuyUpgrade(object sender, EventArgs args)
    {
        Init();
    }
}
