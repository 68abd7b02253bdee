/*
 * Shows a locked field's name, cost and icon, and buys the field. OnBuy checks the local balance
 * against the cost before sending c2s_add_field. OnBuyResponse then either deducts the cost
 * locally, unlocks the field through CWManager and hides the panel, or reports a failure. Init
 * must run before OnBuy, because both use the cached mData.
 */
using Common.Base;
using Common.Project;
using Common.UI;
using GameLogic;
using msg;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 解锁Field面板.
/// </summary>
public class CWUnlockFieldPanelController : MonoBehaviour
{
    /// <summary>
    /// Name.
    /// </summary>
    public Text Name;

    /// <summary>
    /// Cost.
    /// </summary>
    public Text Cost;

    /// <summary>
    /// Icon.
    /// </summary>
    public Image Icon;

    private CWFieldData mData;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Init the specified data.
    /// </summary>
    /// <param name="data">Data.</param>
    public void Init(CWFieldData data)
    {
        this.mData = data;
        this.Name.text = Singleton<LocalizationManager>.GetInstance().GetString(this.mData.name);
        this.Cost.text = Singleton<MoneyFormat>.GetInstance().Format(this.mData.cost);
        this.Icon.sprite = ResourceLoader.LoadResource<Sprite>(string.Format("ColorfulWorld/Field/{0}", this.mData.image));
    }

    /// <summary>
    /// Raises the buy event.
    /// </summary>
    public void OnBuy()
    {
        // The check is local: with a balance of 100 and a cost of 100 the request is sent, while
        // with 99 only the not-enough message appears.
        if (Singleton<AllMoney>.GetInstance().GetAllAngel() >= this.mData.cost)
        {
            c2s_add_field pk = new c2s_add_field();
            pk.player_id = Singleton<PlayerModel>.GetInstance().id;
            pk.session = Singleton<PlayerModel>.GetInstance().session;
            pk.field_id = this.mData.id;
            pk.angle = Singleton<AllMoney>.GetInstance().GetAllAngel();
            pk.use_angle = this.mData.cost;
            MonoSingleton<ShortConnectManager>.GetInstance().Send<c2s_add_field>(
                (int)ID.ID_c2s_add_field,
                pk,
                this.OnBuyResponse);
        }
        else
        {
            MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("angle_not_enough"),
                null,
                string.Empty,
                string.Empty);
        }
    }

    private void OnBuyResponse(NetPackage pk)
    {
        s2c_add_field response = pk.GetProtoData<s2c_add_field>();
        // A null reply or any state other than 1 counts as a failure. The state is appended to the
        // message when it is known, and nothing is deducted.
        if (response != null && response.state == 1)
        {
            // The balance is reduced locally by the cost rather than read from the reply.
            Singleton<AllMoney>.GetInstance().UseAngel(this.mData.cost);
            Singleton<CWManager>.GetInstance().UnlockField(this.mData);
            this.gameObject.SetActive(false);
        }
        else
        {
            MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("add_field_failed") +
                    "\n" + (response != null ? response.state.ToString() : string.Empty),
                null,
                string.Empty,
                string.Empty);
        }
    }
}
