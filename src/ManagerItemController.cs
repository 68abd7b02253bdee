/*
 * One row of the manager list. Init stores the ManagerData and fills the icon and texts. The buy
 * button is enabled only while the player can afford the cost in the manager's currency. On each
 * "BuyManager" event, the row of the bought manager removes itself and the other rows recheck
 * affordability.
 */
using Common.Base;
using System;
using UnityEngine;
using UnityEngine.UI;
using Common.Project;
using Common.Event;

public class ManagerItemController : MonoBehaviour
{
    public Image THead;
    public Text TName;
    public Text TCost;
    public Text TUnit;
    public Text TContext;
    public Button TBuyButton;
    ManagerData mData;

    // Use this for initialization
    void Start()
    {
        EventCenter.GetInstance().AddEventHandler("BuyManager", new EventHandler(OnBuyManager));
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnDestroy()
    {
        EventCenter.GetInstance().RemoveEventHandler("BuyManager", new EventHandler(OnBuyManager));
    }

    public void Init(ManagerData data)
    {
        mData = data;
        THead.sprite = Resources.Load<Sprite>("Textures/" + mData.icon);
        TName.text = LocalizationManager.GetInstance().GetString(mData.name);
        TCost.text = MoneyFormat.GetInstance().Format(mData.cost);
        TUnit.text = GameUtil.GetMoneyType(mData.costType);
        TContext.text = LocalizationManager.GetInstance().GetString(mData.context);
        // Init must run before any event arrives, since RefreshCanBuy and OnBuyManager read mData.
        RefreshCanBuy();
    }

    public void Buy()
    {
        mData.Buy();
    }

    void RefreshCanBuy()
    {
        // Cost types other than Money and Angel leave interactable as it was.
        if(mData.costType==CostType.Money)
        {
            TBuyButton.interactable = AllMoney.GetInstance().GetAllMoney() >= mData.cost;
        }else if(mData.costType ==CostType.Angel)
        {
            TBuyButton.interactable = AllMoney.GetInstance().GetAllAngel() >= mData.cost;
        }
    }

    void OnBuyManager(object sender, EventArgs args)
    {
        // The cast throws if the event carries other EventArgs, so "BuyManager" must always be
        // raised with BuyManagerArgs.
        BuyManagerArgs buyManager = (BuyManagerArgs)args;
        if(buyManager.data.id == mData.id)
        {
            Destroy(this.gameObject);
        }else
        {
            RefreshCanBuy();
        }
    }
}
