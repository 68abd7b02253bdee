/*
 * Fills one upgrade row from its UpgradesData, asks UpgradesManager to buy it on click, and keeps
 * the buy button enabled only while the balance of the matching cost type covers the cost.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Project;

/// <summary>
/// One row in the upgrade shop.
/// </summary>
public class UpgradeItemController : MonoBehaviour
{
    public Text TName;
    public Text TContext;
    public Text TCost;
    public Text TUnit;
    public Button BuyButton;

    UpgradesData mData;

    public void Init(UpgradesData data)
    {
        mData = data;
        TName.text = LocalizationManager.GetInstance().GetString(mData.name);
        TContext.text = LocalizationManager.GetInstance().GetString(mData.context);
        TCost.text = MoneyFormat.GetInstance().Format(mData.cost);
        TUnit.text = GameUtil.GetMoneyType(mData.costType);
        RefreshCanBuy();
    }

    public void OnBuy()
    {
        UpgradesManager.GetInstance().BuyUpgrade(mData.id, mData.costType);
    }

    public void RefreshCanBuy()
    {
        // Only the two CostType values are handled; any other costType leaves the button as it
        // was.
        if (mData.costType == CostType.Money)
        {
            // The test is >=, so an exact balance counts: cost 100 with 100 cash enables the
            // button.
            BuyButton.interactable = AllMoney.GetInstance().GetAllMoney() >= mData.cost;
        }
        else if (mData.costType == CostType.Angel)
        {
            BuyButton.interactable = AllMoney.GetInstance().GetAllAngel() >= mData.cost;
        }
    }
}
