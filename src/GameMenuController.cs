/*
 * Runs the game menu panel. Each button activates its target panel, calls Init on that panel's
 * controller where it has one, and then hides the menu. The store and redeem panels are only
 * activated. SetActive(true) comes before Init, so the target's OnEnable runs before its Init.
 */
using UnityEngine;
using Common.Base;
using Common.Project;

public class GameMenuController : MonoBehaviour {

    public GameObject TUnlock;
    public GameObject TManager;
    public GameObject TUpgrade;
    public GameObject TInvestor;
    public GameObject TStore;
    public GameObject TRedeem;
    public GameObject TRedeemButton;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    // The redeem entry shows only when the game's config turns redeem codes on.
    void OnEnable()
    {
        TRedeemButton.SetActive(MonoSingleton<GameConfigManager>.GetInstance().ShowRedeem);
    }

    public void OnClose()
    {
        // Hides the menu itself. The open buttons call this too, after activating their target.
        gameObject.SetActive(false);
    }

    public void OnUnlock()
    {
        TUnlock.SetActive(true);
        // The panel is activated first, so its components are enabled when Init fills them.
        TUnlock.GetComponent<UnlockCanvasController>().Init();
        OnClose();
    }

    public void OnManager()
    {
        TManager.SetActive(true);
        TManager.GetComponent<ManagerCanvasController>().Init();
        OnClose();
    }

    public void OnUpgrade()
    {
        TUpgrade.SetActive(true);
        TUpgrade.GetComponent<UpgradeController>().Init();
        OnClose();
    }

    public void OnInvestor()
    {
        TInvestor.SetActive(true);
        // This is the same AngelCanvasController setup that GameManager.GotoInvestment runs.
        TInvestor.GetComponent<AngelCanvasController>().Init();
        OnClose();
    }

    public void OnStore()
    {
        TStore.SetActive(true);
        OnClose();
    }

    public void OnRedeem()
    {
        // Redeem opens with no Init call. The button for it only shows when ShowRedeem is set in
        // OnEnable.
        TRedeem.SetActive(true);
        OnClose();
    }
}
