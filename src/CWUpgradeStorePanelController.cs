/*
 * Panel for one field's store. Init reads the building on the field and, when that building has a
 * next level, shows both levels and the upgrade cost. Destroying goes through a confirmation box
 * whose callback sends c2s_destroy_build, and upgrading checks the local balance before sending
 * c2s_upgrade_build. On state 1 each response updates CWManager and hides the panel; otherwise it
 * shows a failure message. Init must run first, because every later step uses the cached mData and
 * mFieldData.
 */
using Common.Base;
using Common.Project;
using Common.UI;
using GameLogic;
using msg;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 升级或者转手店铺.
/// </summary>
public class CWUpgradeStorePanelController : MonoBehaviour
{
    /// <summary>
    /// 当前店铺图片.
    /// </summary>
    public Image CurrentImage;

    /// <summary>
    /// 将要升级的店铺图片.
    /// </summary>
    public Image NextImage;

    /// <summary>
    /// 当前店铺名称.
    /// </summary>
    public Text CurrentName;

    /// <summary>
    /// 下一个等级店铺名称.
    /// </summary>
    public Text NextName;

    /// <summary>
    /// 当前等级.
    /// </summary>
    public Text CurrentLevel;

    /// <summary>
    /// 下一个等级等级字段.
    /// </summary>
    public Text NextLevel;

    /// <summary>
    /// Upgrade.
    /// </summary>
    public Button UpgradeButton;

    /// <summary>
    /// 升级财富.
    /// </summary>
    public Text Cost;

    /// <summary>
    /// TipText.
    /// </summary>
    public Text TipText;

    /// <summary>
    /// Building data for the store currently on the field, looked up in Init from the field's
    /// buildingId.
    /// </summary>
    private CWBuildingData mData;
    private CWFieldData mFieldData;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Init the specified fieldData.
    /// </summary>
    /// <param name="fieldData">Field data.</param>
    public void Init(CWFieldData fieldData)
    {
        this.mFieldData = fieldData;
        this.mData = Singleton<CWManager>.GetInstance().GetBuildingDataById(fieldData.buildingId);
        this.CurrentImage.sprite = ResourceLoader.LoadResource<Sprite>(string.Format("ColorfulWorld/Store/{0}", this.mData.image));
        this.CurrentName.text = Singleton<LocalizationManager>.GetInstance().GetString(this.mData.name);
        this.CurrentLevel.text = this.mData.level.ToString();
        // A nextLevelId above zero means another level exists. Zero or less marks the top level,
        // which is shown with the store_max image, a cost of "0" and a disabled button.
        if (this.mData.nextLevelId > 0)
        {
            CWBuildingData nData = Singleton<CWManager>.GetInstance().GetBuildingDataById(this.mData.nextLevelId);
            this.Cost.text = Singleton<MoneyFormat>.GetInstance().Format(nData.cost);
            this.NextImage.sprite = ResourceLoader.LoadResource<Sprite>(string.Format("ColorfulWorld/Store/{0}", nData.image));
            this.NextName.text = Singleton<LocalizationManager>.GetInstance().GetString(nData.name);
            this.NextLevel.text = nData.level.ToString();
            this.UpgradeButton.interactable = true;
        }
        else
        {
            this.UpgradeButton.interactable = false;
            this.Cost.text = "0";
            this.NextImage.sprite = ResourceLoader.LoadResource<Sprite>(string.Format("ColorfulWorld/Store/{0}", "store_max"));
            this.NextName.text = Singleton<LocalizationManager>.GetInstance().GetString("already_max");
            this.NextLevel.text = "0";
        }

        // This check comes after the level branch, so a bankrupt store keeps the upgrade button
        // disabled even when a next level exists; destroying is not blocked here.
        if (this.mFieldData.buildState == CWFieldBuildingState.Bankrupt)
        {
            // 已经破产
            this.TipText.text = Singleton<LocalizationManager>.GetInstance().GetString("bankrupt_have_to_destroy");
            this.TipText.gameObject.SetActive(true);
            this.UpgradeButton.interactable = false;
        }
        else
        {
            this.TipText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Raises the destory store event.
    /// </summary>
    public void OnDestoryStore()
    {
        // Nothing is sent yet; the box calls InternalDestroyStore with the player's choice.
        MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("ensure_destory_store"),
            this.InternalDestroyStore,
            string.Empty,
            string.Empty);
    }

    private void InternalDestroyStore(bool ok)
    {
        // Only a true choice sends the request.
        if (ok)
        {
            c2s_destroy_build pk = new c2s_destroy_build();
            pk.player_id = Singleton<PlayerModel>.GetInstance().id;
            pk.session = Singleton<PlayerModel>.GetInstance().session;
            pk.build_id = this.mData.id;
            pk.field_id = this.mFieldData.id;
            pk.angle = Singleton<AllMoney>.GetInstance().GetAllAngel();
            MonoSingleton<ShortConnectManager>.GetInstance().Send<c2s_destroy_build>(
                (int)ID.ID_c2s_destroy_build,
                pk,
                this.DestroyStoreResponse);
        }
    }

    private void DestroyStoreResponse(NetPackage pk)
    {
        s2c_destroy_build response = pk.GetProtoData<s2c_destroy_build>();
        // On state 1 the store is removed through CWManager for this field, and the balance is
        // left unchanged.
        if (response.state == 1)
        {
            Singleton<CWManager>.GetInstance().DestoryStore(this.mFieldData);
            this.gameObject.SetActive(false);

            MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("destroy_store_success"),
                null,
                string.Empty,
                string.Empty);
        }
        else
        {
            MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("destroy_store_failed"),
            null,
            string.Empty,
            string.Empty);
        }
    }

    /// <summary>
    /// Raises the upgrade store event.
    /// </summary>
    public void OnUpgradeStore()
    {
        // nextLevelId is looked up without a check; Init leaves the upgrade button disabled when
        // it is zero or less, or when the store is bankrupt.
        CWBuildingData nData = Singleton<CWManager>.GetInstance().GetBuildingDataById(this.mData.nextLevelId);
        // The balance check is local. For example, a balance of 500 against a next-level cost of
        // 600 only shows the not-enough message.
        if (Singleton<AllMoney>.GetInstance().GetAllAngel() >= nData.cost)
        {
            c2s_upgrade_build pk = new c2s_upgrade_build();
            pk.player_id = Singleton<PlayerModel>.GetInstance().id;
            pk.session = Singleton<PlayerModel>.GetInstance().session;
            pk.field_id = this.mFieldData.id;
            pk.from_build_id = this.mData.id;
            // Both building ids are sent, current level and next, along with the balance and the
            // cost to use.
            pk.to_build_id = nData.id;
            pk.angle = Singleton<AllMoney>.GetInstance().GetAllAngel();
            pk.use_angle = nData.cost;
            MonoSingleton<ShortConnectManager>.GetInstance().Send<c2s_upgrade_build>(
                (int)ID.ID_c2s_upgrade_build,
                pk,
                this.OnUpgradeStoreReponse);
        }
        else
        {
            MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("angle_not_enough"),
                null,
                string.Empty,
                string.Empty);
        }
    }

    private void OnUpgradeStoreReponse(NetPackage pk)
    {
        s2c_upgrade_build response = pk.GetProtoData<s2c_upgrade_build>();
        if (response.state == 1)
        {
            // The new balance is taken from the reply's angle field rather than computed from the
            // cost, before CWManager upgrades the field's store.
            Singleton<AllMoney>.GetInstance().SetAngle(response.angle);
            Singleton<CWManager>.GetInstance().UpgradeStore(this.mFieldData);
            this.gameObject.SetActive(false);

            MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("upgrade_store_success"),
                null,
                string.Empty,
                string.Empty);
        }
        else
        {
            // A failure leaves the panel open and the balance unchanged.
            MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("upgrade_store_failed"),
                null,
                string.Empty,
                string.Empty);
        }
    }
}
