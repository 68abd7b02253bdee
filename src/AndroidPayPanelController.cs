/*
 * Runs the purchase panel for one coin pack. Init maps a product key to a display name,
 * description and price, and keeps the key. The two pay buttons pass those same four values to the
 * AndroidAdapter singleton's Pay, and differ only in the bool argument. Init has to run before
 * either pay button is used, because Pay reads the fields it fills.
 */
using UnityEngine;
using Common.Base;

public class AndroidPayPanelController : MonoBehaviour {

    private string PayName;
    private string PayDiscription;
    private double PayCost;
    /// <summary>
    /// The product key as passed to Init; it is forwarded unchanged as the last argument of Pay.
    /// </summary>
    private string mKey;

    public void OnClose()
    {
        gameObject.SetActive(false);
    }

    public void OnWeixinPay()
    {
        // The false flag is the only thing that tells this call apart from OnAliPay, which passes
        // true.
        MonoSingleton<AndroidAdapter>.GetInstance().Pay(PayName, PayDiscription, PayCost, false, mKey);

    }

    public void OnAliPay()
    {
        MonoSingleton<AndroidAdapter>.GetInstance().Pay(PayName, PayDiscription, PayCost, true, mKey);
    }

    public void Init(string key){
        mKey = key;

        // A key not listed here still replaces mKey, but leaves name, description and cost as the
        // previous Init set them, or null and 0 before any match.
        switch (key)
        {
            case "net.welsario.makemoney.10":
                PayName = "10金币";
                PayDiscription = "立即获得10金币";
                PayCost = 6;
                break;
            case "net.welsario.makemoney.20":
                PayName = "20金币";
                PayDiscription = "立即获得20金币";
                PayCost = 12;
                break;
            case "net.welsario.makemoney.55":
                PayName = "55金币";
                PayDiscription = "立即获得55金币";
                PayCost = 30;
                break;
            case "net.welsario.makemoney.115":
                PayName = "115金币";
                PayDiscription = "立即获得115金币";
                PayCost = 68;
                break;
            case "net.welsario.makemoney.240":
                PayName = "240金币";
                PayDiscription = "立即获得240金币";
                PayCost = 128;
                break;
            case "net.welsario.makemoney.625":
                PayName = "625金币";
                PayDiscription = "立即获得625金币";
                PayCost = 328;
                break;
            case "net.welsario.makemoney.1300":
                PayName = "1300金币";
                PayDiscription = "立即获得1300金币";
                PayCost = 648;
                break;
        }
    }
}
