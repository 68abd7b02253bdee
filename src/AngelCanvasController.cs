/*
 * Drives the investment panel. Init works out how many angels a reset would give from the money
 * total and fills in the labels. RestartForAngel asks for confirmation, then sends c2s_add_angle
 * with a checksum built by GetServerNumber. When the server answers with state 1, the reply either
 * spends a saved skip-reset or resets managers, upgrades, businesses and cash. It then adds the
 * angels, re-runs Init and broadcasts E_INVESTMENT. Init must run before a restart, because the
 * request reads the GainAngelNumber that Init sets.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Common.Event;
using Common.Base;
using msg;
using Common.UI;
using Common.Project;

public class AngelCanvasController : MonoBehaviour {

    public Text TAngelNumber;
    public Text TAngelFactor;

    public Text CWNumber;
    public Text CWFactor;

    public Text TipAngle;
    public Text TipAngleCW;
    
    public Text TAngelGainNumber;

    public Button TGainButton;

    public Text NewAlertText;

    /// <summary>
    /// Set only by Init and read by RestartForAngelInternal, so its value is the one from the last
    /// Init.
    /// </summary>
    private Int64 GainAngelNumber;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnEnable()
    {
    }

    // Close panel.
    public void OnClose()
    {
        this.gameObject.SetActive(false);
    }

    // Init information.
    public void Init()
    {
        double n = Singleton<AllMoney>.GetInstance().GetAllMoneyWithCosted();
        // Scales money so that 10^12 counts as 1. That is the same threshold that NewAlertText
        // shows as the minimum.
        n = n / Math.Pow(10, 12);
        // This is log base 1.002 of (1 + 0.002n), which counts how many angels fit when each one
        // costs 1.002 times the last, starting at 10^12. For n = 1 the result is exactly 1. For n
        // = 2 it is about 1.998, which floors to 1, because 1.002^2 = 1.004004 is more than 1.004.
        // For n = 0 it is 0.
        double a = Math.Log((1 - n * (1 - 1.002)), 1.002);

        GainAngelNumber = (Int64)Math.Floor(a); 

        TAngelNumber.text = Singleton<AllMoney>.GetInstance().GetAllAngel().ToString();
        // Turns a multiplier into the percent above 1. For example, 1.25 gives 125 - 100 = 25,
        // shown as "25%".
        TAngelFactor.text = Math.Floor(Singleton<AllMoney>.GetInstance().GetAngelFactor() * 100 - 100).ToString() + "%";

        CWNumber.text = Singleton<CWManager>.GetInstance().GetFactorAngle().ToString();
        CWFactor.text = Math.Floor(Singleton<CWManager>.GetInstance().GetCWFactor() * 100 - 100).ToString() + "%";

        int skipCount = Singleton<ShopManager>.GetInstance().GetSkipResetCount();
        if (skipCount > 0) {
            TAngelGainNumber.text = "您可以使用1/" + skipCount.ToString() + "次跳过重置的机会，换取<b>" + Singleton<MoneyFormat>.GetInstance().Format(GainAngelNumber) + "</b>份投资";
        } else {
            TAngelGainNumber.text = Singleton<MoneyFormat>.GetInstance().Format(GainAngelNumber);
        }

        TipAngle.text = string.Format(Singleton<LocalizationManager>.GetInstance().GetString("factor_per_angle"), 0.02 + Singleton<UpgradesManager>.GetInstance().GetAngelFactor());
        TipAngleCW.text = string.Format(Singleton<LocalizationManager>.GetInstance().GetString("factor_per_angle_in_cw"), 0.03 + Singleton<UpgradesManager>.GetInstance().GetAngelFactor());

        // Gain and alert are mutually exclusive. The button is enabled only when at least one
        // angel can be gained; otherwise the alert shows instead.
        TGainButton.interactable = GainAngelNumber > 0;
        NewAlertText.gameObject.SetActive(GainAngelNumber <= 0);

        NewAlertText.text = string.Format(Singleton<LocalizationManager>.GetInstance().GetString("investment_new_alert_2"), Singleton<MoneyFormat>.GetInstance().Format(Math.Pow(10, 12)));
    }

    public void  RestartForAngel()
    {
        MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("conform_investment"), RestartForAngelInternal);
    }

    private void RestartForAngelInternal(bool ok)
    {
        if (!ok)
        {
            return;
        }

        // Checked again here because the confirmation callback runs later and relies on the value
        // cached by Init.
        if (GainAngelNumber > 0)
        {
            
            c2s_add_angle addAngelRequest = new c2s_add_angle();
            addAngelRequest.angle = GainAngelNumber;
            addAngelRequest.cash = Singleton<AllMoney>.GetInstance().GetAllMoney();
            addAngelRequest.player_id = Singleton<PlayerModel>.GetInstance().id;
            addAngelRequest.session = Singleton<PlayerModel>.GetInstance().session;
            // st must be set before s_angle, because the checksum on the next line is computed
            // from this same time value.
            addAngelRequest.st = (long)TimerManager.GetServerTime();
            addAngelRequest.s_angle = GetServerNumber(GainAngelNumber, addAngelRequest.st);

            MonoSingleton<ShortConnectManager>.GetInstance().Send((int)ID.ID_c2s_add_angle, addAngelRequest, OnAddAngleResponse);
        }
    }

    private void OnAddAngleResponse(NetPackage pk)
    {
        s2c_add_angle addAngleResponse = pk.GetProtoData<s2c_add_angle>();

        // Only state 1 is treated as success. Any other state is shown to the player after the
        // failure text.
        if (addAngleResponse.state == 1) {
            
            // A saved skip-reset keeps the businesses, managers, upgrades and cash.
            bool reset = !Singleton<ShopManager>.GetInstance().UseSkipResetCount();
            if (reset) {
                Singleton<ManagerDataManager>.GetInstance().RestartAllManagers();
                Singleton<UpgradesManager>.GetInstance().RestartAllUpgrades();
                BusinessManager.GetInstance().RestartAllBusiness();
            }

            // The angels come first, so that the rows drawn on emptying the cash show their profit.
            Singleton<AllMoney>.GetInstance().AddAngel(addAngleResponse.add_angle);
            // The cash is emptied by spending the whole current balance. It happens only on a full
            // reset, and after the angels are added.
            if (reset) {
                Singleton<AllMoney>.GetInstance().UseMoney(Singleton<AllMoney>.GetInstance().GetAllMoney());
            }

            // Re-running Init recomputes the gain from the new money total, which is usually 0
            // after a reset, so the button disables itself.
            Init();
            Messenger.Broadcast(EventType.E_INVESTMENT);
        } else {
            MessageBoxController.ShowMessage(Singleton<LocalizationManager>.GetInstance().GetString("add_angel_field") + "\n" + addAngleResponse.state.ToString());
        }
    }

    /// <summary>
    /// Builds a decimal string: the angle, then the angle plus (time mod 3795687), then the time.
    /// It reads the string in chunks of 4 characters. From each character it takes the first byte
    /// of BitConverter.GetBytes, packs the 4 bytes into an Int32 and XORs it into the seed
    /// 33445566.
    /// </summary>
    private int GetServerNumber(Int64 angleNumber, Int64 time){

        Int64 angleNumber1 = angleNumber + time % 3795687;
        string a = angleNumber.ToString() + angleNumber1.ToString() + time.ToString();
        
        int solution = 33445566;

        // The loop bound is Length - 4, so a final chunk that ends exactly at the end of the
        // string is not folded in. For a 12-character string, i takes only 0 and 4.
        for ( int i = 0; i < a.Length - 4; i += 4){

            byte[] byteArray = new byte[4];
            for ( int j = 0; j < 4; j++ ){
                
                Array.Copy(BitConverter.GetBytes(a[i + j]), 0, byteArray, j, 1);
            }

            int temp = BitConverter.ToInt32(byteArray, 0);
            solution ^= temp;
        }

        return solution;
    }
}
