/*
 * Runs a one-time tutorial overlay on the business screen. Each step shows TGuidPlane, clones the
 * real button the player should press, places the clone over the original on this canvas, points
 * TGuidArrow at it, and waits for the clone's click to remove it. Step 0 starts shortly after
 * Start. Steps 1 to 3 start from AddMoney events once the player can afford the action, and step 3
 * continues through a chain of clicks and half-second delays into the manager list. Finished steps
 * are kept in mGuidIds and persisted as "guid"+id keys, so each step is shown at most once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Common.Project;
using Common.Base;
using Common.Event;

public class GuidCanvasController : MonoBehaviour
{
    public GameObject TGuidPlane;
    public GameObject TGuidArrow;
    public Text TContext;
    public Button TMenuButton;
    public Button TManagerButton;
    /// <summary>
    /// Holds the clone the player must tap; every click handler destroys it and sets this back to
    /// null.
    /// </summary>
    Button mCurrentGuidButton;

    const int kGuidCount = 5;
    /// <summary>
    /// One slot per step, 1 when done and 0 when not; IsGuided and Guided index it directly, so
    /// step ids must be 0 to 4.
    /// </summary>
    int[] mGuidIds = new int[kGuidCount];

    void Awake()
    {
       
    }

	// Use this for initialization
	void Start ()
    {
        // Guid reads BusinessContainer's first child, so it runs 0.5 seconds after Start rather
        // than inside it.
        Invoke("Guid", 0.5f);

        for (int i = 0; i < kGuidCount; i++)
        {
            // Only the presence of the key counts, not its stored value; Guided writes under the
            // same name, e.g. "guid2".
            if(LocalDataManager.HasKey("guid" + i.ToString()))
            {
                mGuidIds[i] = 1;
            }else
            {
                mGuidIds[i] = 0;
            }
        }

        // Steps 1 to 3 are started only from this event; the handler is removed again in
        // OnDestroy.
        EventCenter.GetInstance().AddEventHandler("AddMoney", new EventHandler(OnAddMoney));
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnDestroy()
    {
        EventCenter.GetInstance().RemoveEventHandler("AddMoney", new EventHandler(OnAddMoney));
    }

    void Guid()
    {
        // Step 0 has no money check and points at the start button of the first business item.
        if(!IsGuided(0))
        {
            //第一个业务
            TGuidPlane.SetActive(true);

            GameObject placeholder = GameObject.Find("BusinessContainer");
            // The first child must carry a BusinessController, or GetComponent returns null and
            // the next line throws.
            GameObject businessItem = placeholder.transform.GetChild(0).gameObject;
            Button startButton = businessItem.GetComponent<BusinessController>().TStartButton;
            Button btn = Instantiate(startButton);
            btn.transform.SetParent(gameObject.transform);
            // The clone gets the original's world position and its rect width and height, so it
            // lines up with the button it stands for.
            btn.transform.position = startButton.transform.position;
            btn.transform.localScale = Vector3.one;
            Rect rt = startButton.GetComponent<RectTransform>().rect;
            btn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.width);
            btn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.height);
            // OnBusinessOne only removes the overlay; it does not start the business itself.
            btn.onClick.AddListener(OnBusinessOne);
            PointTo(btn.transform.position);
            mCurrentGuidButton = btn;
            TContext.text = LocalizationManager.GetInstance().GetString("guide_1");
            // The step is recorded as soon as it is shown, not when the clone is tapped, so
            // quitting before the tap does not bring it back.
            Guided(0);
        }
    }

    void OnBusinessOne()
    {
        if(mCurrentGuidButton!=null)
        {
            TGuidPlane.SetActive(false);
            Destroy(mCurrentGuidButton.gameObject);
            mCurrentGuidButton = null;
        }
    }

    void OnAddMoney(object sender, EventArgs args)
    {
        // In this else-if chain at most one step starts per AddMoney, and a step is only checked
        // once the step before it is marked done and its copy is gone.
        if (mCurrentGuidButton != null)
        {
            return;
        }
        if (!IsGuided(1))
        {
            //第一个业务升级
            double startCoin = Singleton<AllMoney>.GetInstance().GetAllMoney();
            // Example: with 50 coins and GetLevelUpCost(1) returning 60, the step stays pending
            // and is checked again on the next AddMoney; at 60 or more it starts.
            double levelUpCost = BusinessManager.GetInstance().GetBusinessById(1).GetLevelUpCost(1);
            if (startCoin >= levelUpCost)
            {
                TGuidPlane.SetActive(true);

                GameObject placeholder = GameObject.Find("BusinessContainer");
                // Business id 1 is paired with container child 0 here, as id 2 is paired with
                // child 1 below.
                GameObject businessItem = placeholder.transform.GetChild(0).gameObject;
                Button levelUpButton = businessItem.GetComponent<BusinessController>().TLevelUpButton;
                Button btn = Instantiate(levelUpButton);
                btn.transform.SetParent(gameObject.transform);
                btn.transform.position = levelUpButton.transform.position;
                btn.transform.localScale = Vector3.one;
                Rect rt = levelUpButton.GetComponent<RectTransform>().rect;
                btn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.width);
                btn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.height);
                btn.onClick.AddListener(OnLevelUpOne);
                PointTo(btn.transform.position);
                mCurrentGuidButton = btn;
                TContext.text = LocalizationManager.GetInstance().GetString("guide_2");
                Guided(1);
            }
        } else if (!IsGuided(2))
        {
            //开放第二个业务
            double startCoin = AllMoney.GetInstance().GetAllMoney();
            double openCost = BusinessManager.GetInstance().GetBusinessById(2).OpenCost;
            // Business 2 must still be closed as well as affordable for this step to start.
            if (!BusinessManager.GetInstance().GetBusinessById(2).Opened && startCoin >= openCost)
            {
                TGuidPlane.SetActive(true);

                GameObject placeholder = GameObject.Find("BusinessContainer");
                GameObject businessItem = placeholder.transform.GetChild(1).gameObject;
                Button openButton = businessItem.GetComponent<BusinessController>().TBusinessOpenButton;
                Button btn = Instantiate(openButton);
                btn.transform.SetParent(gameObject.transform);
                btn.transform.position = openButton.transform.position;
                btn.transform.localScale = Vector3.one;
                Rect rt = openButton.GetComponent<RectTransform>().rect;
                btn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.width);
                btn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.height);
                btn.onClick.AddListener(OnOpenBusiness2);
                PointTo(btn.transform.position);
                mCurrentGuidButton = btn;
                TContext.text = LocalizationManager.GetInstance().GetString("guide_3");
                Guided(2);
            }
        }else if(!IsGuided(3))
        {
            //购买第一个租赁合伙人
            ManagerData managerData = ManagerDataManager.GetInstance().GetManagerById(0);
            // Manager 0 must be unowned and affordable in money. The guide first points at the
            // menu button, because the manager's own buy button is reached only through that menu.
            if(!managerData.got && AllMoney.GetInstance().GetAllMoney() >= managerData.cost)
            {
                TGuidPlane.SetActive(true);

                Button btn = Instantiate(TMenuButton);
                btn.transform.SetParent(gameObject.transform);
                btn.transform.position = TMenuButton.transform.position;
                btn.transform.localScale = Vector3.one;
                Rect rt = TMenuButton.GetComponent<RectTransform>().rect;
                btn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.width);
                btn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.height);
                btn.onClick.AddListener(OnOpenMenu);
                PointTo(btn.transform.position);
                mCurrentGuidButton = btn;
                TContext.text = LocalizationManager.GetInstance().GetString("guide_4");

                // Only step 3 is recorded here; the rest of its chain, through OnOpenMenu,
                // OnOpenManager and OnBuyFirstManager, is not recorded separately.
                Guided(3);
            }
        }
    }

    void OnLevelUpOne()
    {
        if (mCurrentGuidButton != null)
        {
            TGuidPlane.SetActive(false);
            Destroy(mCurrentGuidButton.gameObject);
            mCurrentGuidButton = null;
        }
    }

    void OnOpenBusiness2()
    {
        if (mCurrentGuidButton != null)
        {
            TGuidPlane.SetActive(false);
            Destroy(mCurrentGuidButton.gameObject);
            mCurrentGuidButton = null;
        }
    }

    void OnOpenMenu()
    {
        if (mCurrentGuidButton != null)
        {
            // Unlike the other handlers, this one keeps the plane visible, because the chain
            // continues to the manager button; only OnBuyFirstManager hides it.
            Destroy(mCurrentGuidButton.gameObject);
            mCurrentGuidButton = null;
            Invoke("OnOpenMenu2", 0.5f);
        }
    }

    void OnOpenMenu2()
    {
        Button btn = Instantiate(TManagerButton);
        // localScale takes the original's world scale while the clone still has no parent.
        // SetParent keeps world transforms by default, so the clone keeps the original's world
        // size after it moves under this canvas.
        btn.transform.position = TManagerButton.transform.position;
        btn.transform.localScale = TManagerButton.transform.lossyScale;
        btn.transform.SetParent(gameObject.transform);
        Rect rt = TManagerButton.GetComponent<RectTransform>().rect;
        btn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.width);
        btn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.height);
        btn.onClick.AddListener(OnOpenManager);
        // No new text is set here, so TContext still shows "guide_4".
        PointTo(btn.transform.position);
        mCurrentGuidButton = btn;
    }

    void OnOpenManager()
    {
        // Reached only from the listener of the manager-button clone, which is added together with
        // setting mCurrentGuidButton.
        Destroy(mCurrentGuidButton.gameObject);
        mCurrentGuidButton = null;
        Invoke("OnOpenManager2", 0.5f);
    }

    void OnOpenManager2()
    {
        GameObject placeHolder = GameObject.Find("ManagerContainer");
        // The buy button copied is the one on ManagerContainer's first child, not one looked up by
        // manager id.
        GameObject managerItem = placeHolder.transform.GetChild(0).gameObject;
        Button buyButton = managerItem.GetComponent<ManagerItemController>().TBuyButton;
        Button btn = Instantiate(buyButton);
        btn.transform.SetParent(gameObject.transform);
        btn.transform.position = buyButton.transform.position;
        btn.transform.localScale = Vector3.one;
        Rect rt = buyButton.GetComponent<RectTransform>().rect;
        btn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rt.width);
        btn.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rt.height);
        btn.onClick.AddListener(OnBuyFirstManager);
        PointTo(btn.transform.position);
        mCurrentGuidButton = btn;
    }

    void OnBuyFirstManager()
    {
        Destroy(mCurrentGuidButton.gameObject);
        mCurrentGuidButton = null;

        // Hiding the plane here ends the step 3 chain and the guide.
        TGuidPlane.SetActive(false);
    }

    bool IsGuided(int id)
    {
        return mGuidIds[id] == 1;
    }

    void Guided(int id)
    {
        // Written to storage first; Start later checks only whether the key exists.
        LocalDataManager.SetInt("guid" + id, 1);
        mGuidIds[id] = 1;
    }

    void PointTo(Vector3 pos)
    {
        // Screen.height/2 is integer division. With a 1920-pixel screen, a target at y = 400 is
        // below 960, so the arrow turns 180 degrees; a target at y = 1200 keeps the default
        // rotation.
        if(pos.y<Screen.height/2)
        {
            TGuidArrow.transform.rotation = Quaternion.Euler(0, 0, 180);
        }else
        {
            TGuidArrow.transform.rotation = Quaternion.identity;
        }

        TGuidArrow.transform.position = pos;
    }
}
