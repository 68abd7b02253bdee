/*
 * Drives one lot on the field map. Init places the lot, draws it from its data and starts a
 * countdown when one is needed. Each message handler replaces the data only when the broadcast
 * carries the same lot id. UpdateImage chooses between a locked, a built and an empty look; for
 * built lots it shows a state label and grays the sprite while the building is bankrupt. A timer
 * refreshes the countdown label while the lot is LimitUp or Safe. Clicks open a panel that depends
 * on the scene mode: in Mine mode it follows the lot's state, and in Enemy mode it opens the short
 * panel for idle buildings.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Base;
using Common;
using Common.Event;
using System.Text;
using Common.Project;

public class CWFieldController : MonoBehaviour
{
    public SpriteRenderer LockSprite;
    public SpriteRenderer BuildingSprite;
    public TextMesh FieldNameText;
    public TextMesh BuildingNameText;
    /// <summary>
    /// Current lot data. Init must set it before any handler compares ids against it.
    /// </summary>
    private CWFieldData mData;
    /// <summary>
    /// Id of the countdown timer. Zero means no timer was added, and that is the check made before
    /// deleting it.
    /// </summary>
    private uint mTimerId;
    /// <summary>
    /// Sprite material saved before a bankrupt building is grayed, so it can be put back once the
    /// lot leaves that state.
    /// </summary>
    private Material mOriginMaterial;

    // Use this for initialization
    void Start()
    {
        Messenger.AddListener<CWFieldData>(EventType.E_UNLOCK_FIELD, this.OnUnlockField);
        Messenger.AddListener<CWFieldData>(EventType.E_BUY_BUILDING, this.OnBuyBuilding);
        Messenger.AddListener<CWFieldData>(EventType.E_DESTORY_STORE, this.OnDestoryBuilding);
        Messenger.AddListener<CWFieldData>(EventType.E_UPGRADE_STORE, this.OnUpgradeBuilding);
        Messenger.AddListener<CWFieldData>(EventType.E_SHORT_COMPLETE, this.OnShortComplete);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<CWFieldData>(EventType.E_UNLOCK_FIELD, this.OnUnlockField);
        Messenger.RemoveListener<CWFieldData>(EventType.E_BUY_BUILDING, this.OnBuyBuilding);
        Messenger.RemoveListener<CWFieldData>(EventType.E_DESTORY_STORE, this.OnDestoryBuilding);
        Messenger.RemoveListener<CWFieldData>(EventType.E_UPGRADE_STORE, this.OnUpgradeBuilding);
        Messenger.RemoveListener<CWFieldData>(EventType.E_SHORT_COMPLETE, this.OnShortComplete);
        // The countdown timer is deleted along with the listeners, so it stops calling UpdateTime
        // on this object.
        if (mTimerId > 0)
        {
            TimerManager.DelTimer(mTimerId);
        }
    }

    /// <summary>
    /// Each handler acts only when the broadcast lot has this lot's id, because every lot
    /// controller receives every broadcast.
    /// </summary>
    private void OnUnlockField(CWFieldData data)
    {
        if (mData.id == data.id)
        {
            mData = data;
            UpdateImage();
        }
    }

    /// <summary>
    /// Unlike the other handlers, this one also calls SetupTimer. That starts a countdown only if
    /// the new state is LimitUp or Safe.
    /// </summary>
    private void OnShortComplete(CWFieldData data)
    {
        if (mData.id == data.id)
        {
            mData = data;
            UpdateImage();
            SetupTimer();
        }
    }

    private void OnBuyBuilding(CWFieldData data)
    {
        if (mData.id == data.id)
        {
            mData = data;
            UpdateImage();
        }
    }

    private void OnDestoryBuilding(CWFieldData data)
    {
        if (mData.id == data.id)
        {
            mData = data;
            UpdateImage();
        }
    }

    private void OnUpgradeBuilding(CWFieldData data)
    {
        if (mData.id == data.id)
        {
            mData = data;
            UpdateImage();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(CWFieldData data)
    {
        mData = data;
        // Depth follows height. For example, y 200 gives z 2 and y 100 gives z 1, so lots placed
        // higher get a larger z.
        transform.localPosition = new Vector3(mData.pos.x, mData.pos.y, mData.pos.y * 0.01f);
        UpdateImage();
        // Any timer from an earlier Init is deleted before a new one may be added, so
        // re-initialising does not leave two timers writing the label.
        if (mTimerId > 0)
        {
            TimerManager.DelTimer(mTimerId);
        }
        SetupTimer();
    }

    private void SetupTimer()
    {
        // Only the two timed states get a timer that calls UpdateTime.
        if (mData.buildState == CWFieldBuildingState.LimitUp || mData.buildState == CWFieldBuildingState.Safe)
        {
            mTimerId = TimerManager.AddTimer(0, 1, UpdateTime);
        }
    }

    public void UpdateTime()
    {
        // End time is begin plus duration, and the remainder is divided by 1000 before formatting.
        // For example, begin 10000, duration 60000 and now 25000 leave 45000, which is passed on
        // as 45.
        long endTime = mData.buildStateBegin + mData.buildStateDuration;
        long nowTime = (long)TimerManager.GetServerTime();
        // Once the end is reached, the label is left as it was last written, and the timer is not
        // removed here.
        if ((endTime - nowTime) > 0)
        {
            string fmt = TimerManager.GetTimeFmt((uint)((endTime - nowTime) / 1000));
            if (mData.buildState == CWFieldBuildingState.LimitUp)
            {
                FieldNameText.text = string.Format("{0}{1}", LocalizationManager.GetInstance().GetString("building_limitup"), fmt);
            }
            else if (mData.buildState == CWFieldBuildingState.Safe)
            {
                FieldNameText.text = string.Format("{0}{1}", LocalizationManager.GetInstance().GetString("building_safe"), fmt);
            }
        }
    }

    private void UpdateImage()
    {
        // A locked lot shows only the lock sprite and the lot name.
        if (mData.state == CWFieldState.Lock)
        {
            Sprite sprite = ResourceLoader.LoadResource<Sprite>(string.Format("ColorfulWorld/Field/{0}", mData.image));
            LockSprite.sprite = sprite;
            LockSprite.gameObject.SetActive(true);
            BuildingSprite.gameObject.SetActive(false);
            FieldNameText.text = LocalizationManager.GetInstance().GetString(mData.name);
            FieldNameText.gameObject.SetActive(true);
            BuildingNameText.gameObject.SetActive(false);
        }
        else if (mData.state == CWFieldState.Build)
        {
            // Built lots look up the building by id and draw its image, offset by imageOffset
            // scaled by 0.01. For example, an offset of (50, -20) places the sprite at (0.5,
            // -0.2).
            CWBuildingData building = CWManager.GetInstance().GetBuildingDataById(mData.buildingId);
            Sprite sprite = ResourceLoader.LoadResource<Sprite>(string.Format("ColorfulWorld/Store/{0}", building.image));
            BuildingSprite.sprite = sprite;
            BuildingSprite.gameObject.SetActive(true);
            BuildingSprite.transform.localPosition = new Vector3(building.imageOffset.x * 0.01f, building.imageOffset.y * 0.01f);
            LockSprite.gameObject.SetActive(false);
            BuildingNameText.gameObject.SetActive(true);
            BuildingNameText.text = LocalizationManager.GetInstance().GetString(building.name);
            // Idle hides the lot label. The other states reuse that label for a status text.
            if (mData.buildState == CWFieldBuildingState.Idle)
            {
                FieldNameText.gameObject.SetActive(false);
            }
            else if (mData.buildState == CWFieldBuildingState.Bankrupt)
            {
                FieldNameText.text = LocalizationManager.GetInstance().GetString("building_bankrupt");
                FieldNameText.gameObject.SetActive(true);
                // The original material is saved only the first time, so repeated bankrupt
                // refreshes never store the gray material as the original.
                if (mOriginMaterial == null)
                {
                    mOriginMaterial = BuildingSprite.material;
                }
                Material mat = ResourceLoader.LoadResource<Material>("Materials/sprite_gray_material", false);
                BuildingSprite.material = mat;
            }
            else if (mData.buildState == CWFieldBuildingState.LimitUp)
            {
                FieldNameText.text = LocalizationManager.GetInstance().GetString("building_limitup");
                FieldNameText.gameObject.SetActive(true);
            }
            else if (mData.buildState == CWFieldBuildingState.Safe)
            {
                FieldNameText.text = LocalizationManager.GetInstance().GetString("building_safe");
                FieldNameText.gameObject.SetActive(true);
            }
        }
        else
        {
            // Any other state, such as Unlock, hides both sprites and both labels.
            LockSprite.gameObject.SetActive(false);
            BuildingSprite.gameObject.SetActive(false);
            FieldNameText.gameObject.SetActive(false);
            BuildingNameText.gameObject.SetActive(false);
        }
        // Every look other than a bankrupt building restores the saved material, which undoes any
        // earlier graying.
        if (mData.state != CWFieldState.Build || mData.buildState != CWFieldBuildingState.Bankrupt)
        {
            if (mOriginMaterial != null)
            {
                BuildingSprite.material = mOriginMaterial;
            }
        }
    }

    public CWFieldData GetData()
    {
        return mData;
    }

    public void OnClick()
    {
        // In Mine mode the click opens the panel that matches the lot's state. In Enemy mode, only
        // an idle lot that has a building opens the short panel.
        if (MonoSceneSingleton<ColorfulScene>.GetInstance().cwType == CWType.Mine)
        {
            if (mData.state == CWFieldState.Lock)
            {
                MonoSceneSingleton<CWCanvasController>.GetInstance().OpenUnlockFieldPanel(mData);
            }
            else if (mData.state == CWFieldState.Unlock)
            {
                MonoSceneSingleton<CWCanvasController>.GetInstance().OpenBuyBuildPanel(mData);
            }
            else if (mData.state == CWFieldState.Build)
            {
                MonoSceneSingleton<CWCanvasController>.GetInstance().OpenUpgradeStorePanel(mData);
            }
        }
        else if (MonoSceneSingleton<ColorfulScene>.GetInstance().cwType == CWType.Enemy)
        {
            if (mData.buildingId > 0 && mData.buildState == CWFieldBuildingState.Idle)
            {
                MonoSceneSingleton<CWCanvasController>.GetInstance().OpenShortPanel(mData);
            }
        }
    }
}
