/*
 * Runs the short panel for one enemy lot. Init reads the building, works out the lot's total value
 * and sets the slider range for how much angle to stake. OnChangeAngle shows the stake and the
 * chance of success, and OnShort asks for confirmation before the request is sent. A successful
 * reply updates the player's angle, stores the record, writes the lot's new state back and
 * broadcasts it so the lot redraws, then shows the result and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Base;
using Common;
using Common.Event;
using System.Text;
using Common.Project;
using Common.UI;
using msg;

public class CWShortPanelController : MonoBehaviour
{
    /// <summary>
    /// The stake may range from 0.2 to 5 times the lot's total value.
    /// </summary>
    public const float kMinAngleFactor = 0.2f;
    public const float kMaxAngleFactor = 5.0f;
    public Text StoreName;
    public Text StoreLevel;
    public Image StoreImage;
    public Text AllCost;
    public Text SuccessProbobility;
    public Text MyAngle;
    public Text MinAngle;
    public Text MaxAngle;
    public Text Tip;
    public Slider SliderAngle;
    public Button ShortButton;
    private CWFieldData mData;
    private double mAllCost;
    private double mUseCost;

    public void Init(CWFieldData data)
    {
        mData = data;
        CWBuildingData building = CWManager.GetInstance().GetBuildingDataById(mData.buildingId);
        StoreName.text = LocalizationManager.GetInstance().GetString(building.name);
        StoreLevel.text = building.level.ToString();
        StoreImage.sprite = ResourceLoader.LoadResource<Sprite>(string.Format("ColorfulWorld/Store/{0}", building.image));
        // Total value is the building cost plus the money added to the lot. For example, cost 1000
        // plus 500 gives 1500, so the stake range is 300 to 7500.
        mAllCost = building.cost + mData.buildAddMoney;
        AllCost.text = MoneyFormat.GetInstance().Format(mAllCost);
        MinAngle.text = MoneyFormat.GetInstance().Format(mAllCost * kMinAngleFactor);
        MaxAngle.text = MoneyFormat.GetInstance().Format(mAllCost * kMaxAngleFactor);
        SliderAngle.minValue = (float)mAllCost * kMinAngleFactor;
        // The upper bound is also capped by the angle the player holds. For example, holding 2000
        // against a range of 300 to 7500 caps the slider at 2000.
        SliderAngle.maxValue = (float)System.Math.Min(mAllCost * kMaxAngleFactor, AllMoney.GetInstance().GetAllAngel());
        // If the player holds too little angle for the minimum stake, the slider and button are
        // disabled and a tip shows the amount needed.
        if (AllMoney.GetInstance().GetAllAngel() >= mAllCost * kMinAngleFactor)
        {
            SliderAngle.interactable = true;
            ShortButton.interactable = true;
            mUseCost = mAllCost * kMinAngleFactor;
            SliderAngle.value = (float)mUseCost;
            // OnChangeAngle is called directly, so the labels show the starting stake.
            OnChangeAngle();
            Tip.gameObject.SetActive(false);
        }
        else
        {
            SliderAngle.interactable = false;
            ShortButton.interactable = false;
            Tip.gameObject.SetActive(true);
            Tip.text = LocalizationManager.GetInstance().GetString("short_need_at_least") + MoneyFormat.GetInstance().Format(mAllCost * kMinAngleFactor);
        }
    }

    public void OnChangeAngle()
    {
        // The stake is floored to a whole amount. The success chance is stake divided by stake
        // plus total value; for example, 300 against 1500 gives 300/1800, about 16.67%.
        mUseCost = Mathf.Floor(SliderAngle.value);
        MyAngle.text = MoneyFormat.GetInstance().Format(mUseCost);
        double probability = mUseCost / (mUseCost + mAllCost);
        SuccessProbobility.text = string.Format("{0:P}", probability);
    }

    public void OnShort()
    {
        string text = string.Format(LocalizationManager.GetInstance().GetString("short_sure_alert"), mUseCost);
        MessageBoxController.ShowMessage(text, OnShortInternal, string.Empty, string.Empty);
    }

    private void OnShortInternal(bool ok)
    {
        if (ok)
        {
            c2s_short c2s = new c2s_short();
            c2s.player_id = PlayerModel.GetInstance().id;
            c2s.session = PlayerModel.GetInstance().session;
            // The target player comes from the enemy manager, which is set when that player's
            // world is opened from the ladder.
            c2s.to_player = CWEnemyManager.GetInstance().playerInfo.id;
            c2s.use_angle = mUseCost;
            c2s.field_id = mData.id;
            MonoSingleton<ShortConnectManager>.GetInstance().Send((int)ID.ID_c2s_short, c2s, OnShortResponse);
        }
    }

    public void OnShortResponse(NetPackage pk)
    {
        s2c_short s2c = pk.GetProtoData<s2c_short>();
        if (s2c.state == 1)
        {
            AllMoney.GetInstance().SetAngle(s2c.angle);
            CWShortRecord data = new CWShortRecord();
            data.id = s2c.record.id;
            data.fromId = s2c.record.from_id;
            data.toId = s2c.record.to_id;
            data.fromName = s2c.record.from_name;
            data.toName = s2c.record.to_name;
            data.fromAvatarId = s2c.record.from_avatar_id;
            data.toAvatarId = s2c.record.to_avatar_id;
            data.fieldId = s2c.record.field_id;
            data.storeId = s2c.record.store_id;
            data.result = s2c.record.result;
            data.fromAngleChange = s2c.record.from_angle_change;
            data.toAngleChange = s2c.record.to_angle_change;
            data.addMoney = s2c.record.add_money;
            data.read = s2c.record.read;
            data.useAngle = s2c.record.use_angle;
            data.time = s2c.record.time;
            CWShortRecordManager.GetInstance().AddRecord(data);
            // The lot's state and timing are written back into the same data object and broadcast.
            // The matching lot controller then redraws and, for a timed state, starts its
            // countdown.
            mData.buildState = (CWFieldBuildingState)s2c.building_state;
            mData.buildStateBegin = s2c.state_time;
            mData.buildStateDuration = s2c.state_duration;
            Messenger.Broadcast<CWFieldData>(EventType.E_SHORT_COMPLETE, mData);
            string text = string.Empty;
            if (data.result)
            {
                text += LocalizationManager.GetInstance().GetString("short_success");
                text += "!\n";
                text += LocalizationManager.GetInstance().GetString("got");
                text += MoneyFormat.GetInstance().Format(data.fromAngleChange);
                text += LocalizationManager.GetInstance().GetString("investment");
            }
            else
            {
                text += LocalizationManager.GetInstance().GetString("short_failed");
                text += "!\n";
                text += LocalizationManager.GetInstance().GetString("lose");
                // On failure, fromAngleChange is negated for display.
                text += MoneyFormat.GetInstance().Format(-data.fromAngleChange);
                text += LocalizationManager.GetInstance().GetString("investment");
            }
            MessageBoxController.ShowMessage(text, null, string.Empty, string.Empty);
            gameObject.SetActive(false);
        }
        else
        {
            // Any other state shows an error with the numeric state appended and leaves the panel
            // open.
            MessageBoxController.ShowMessage(LocalizationManager.GetInstance().GetString("error_alert") + s2c.state, null, string.Empty, string.Empty);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
