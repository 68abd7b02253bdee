/*
 * Scene canvas for the colorful world. It holds its panels and opens each one by activating it and
 * then calling its init or refresh method. It keeps the angel and gold counters and the new-record
 * marker in step through the E_ANGLE_CHANGED and E_RECORD_NUMBER_CHANGE events, and refreshes them
 * on every enable. In Start, if CWManager reports no property above zero, it queues five localized
 * guide lines for the secretary panel. As a MonoSceneSingleton it is reached by other controllers,
 * such as the store item closing the buy panel after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Common.Base;
using Common.UI;
using Common.Project;
using Common.Event;

using msg;

public class CWCanvasController : MonoSceneSingleton<CWCanvasController>
{
  public CWUnlockFieldPanelController UnlockFieldPanel;
  public CWBuildStorePanelController StorePanel;
  public CWUpgradeStorePanelController UpgradeStorePanel;
  public CWSecretaryPanelController SecretaryPanel;
  public CWLadderController LadderPanel;
  public CWShortPanelController ShortPanel;
  public CWShortRecordPanelController ShortRecordPanel;
  public CWEnemyPanelController EnemyPanel;

  public GameObject World;
  public GameObject RecordPoint;
  
  public Text AngleCount;
  public Text GoldCount;

  void Start()
  {
    Messenger.AddListener<double>(EventType.E_ANGLE_CHANGED, OnAngleChange);
    Messenger.AddListener(EventType.E_RECORD_NUMBER_CHANGE, OnRecordNumberChange);

    // The empty branch skips the guide for a player with any property above zero. Only zero or
    // less starts it.
    if (CWManager.GetInstance().GetAllProperty() > 0)
    {
      
    }
    else
    {
      //秘书开始介绍游戏
      List<SecretaryDialogData> secretaryData = new List<SecretaryDialogData>();

      // Each entry gets a fresh SecretaryDialogData. Reusing one instance would fill the list with
      // five references to the same object, all showing the last line.
      SecretaryDialogData data = new SecretaryDialogData();
      data.dialog = LocalizationManager.GetInstance().GetString("cw_guide_1");
      secretaryData.Add(data);
      data = new SecretaryDialogData();
      data.dialog = LocalizationManager.GetInstance().GetString("cw_guide_2");
      secretaryData.Add(data);
      data = new SecretaryDialogData();
      data.dialog = LocalizationManager.GetInstance().GetString("cw_guide_3");
      secretaryData.Add(data);
      data = new SecretaryDialogData();
      data.dialog = LocalizationManager.GetInstance().GetString("cw_guide_4");
      secretaryData.Add(data);
      data = new SecretaryDialogData();
      data.dialog = LocalizationManager.GetInstance().GetString("cw_guide_5");
      secretaryData.Add(data);

      // The guide keys are cw_guide_1 to cw_guide_5, added in that order, so the secretary shows
      // them in that sequence.
      SecretaryPanel.ShowDialog(secretaryData);
    }
  }

  void OnDestroy()
  {
    Messenger.RemoveListener<double>(EventType.E_ANGLE_CHANGED, OnAngleChange);
    Messenger.RemoveListener(EventType.E_RECORD_NUMBER_CHANGE, OnRecordNumberChange);
  }

	// Use this for initialization
  void OnEnable()
  {
    // OnEnable runs again each time the canvas is reactivated after Back, so the counters reflect
    // any balance change made while it was hidden.
    RefreshUI();
	}

  /// <summary>
  /// The angle argument is ignored. Both counters are reread from AllMoney.
  /// </summary>
  void OnAngleChange(double angle)
  {
    RefreshUI();
  }

  void RefreshUI()
  {
    AngleCount.text = AllMoney.GetInstance().GetAllAngel().ToString();
    GoldCount.text = AllMoney.GetInstance().GetAllGold().ToString();

    // The marker shows only when at least one new record exists. A count of zero hides it.
    RecordPoint.SetActive(CWShortRecordManager.GetInstance().newRecordNumber > 0);
  }

  // Update is called once per frame
  void Update()
  {
	
	}

  void OnRecordNumberChange()
  {
    // This is the same check as in RefreshUI, without touching the counters.
    RecordPoint.SetActive(CWShortRecordManager.GetInstance().newRecordNumber > 0);
  }

  //打开解锁面板
  public void OpenUnlockFieldPanel(CWFieldData data)
  {
    // The panel is activated before Init, so Init works on an already active object.
    UnlockFieldPanel.gameObject.SetActive(true);
    UnlockFieldPanel.Init(data);
  }

  public void OpenBuyBuildPanel(CWFieldData data)
  {
    // The store panel also hides itself on E_BUY_BUILDING. CloseBuybuildPanel is the path the
    // store item uses after a successful purchase.
    StorePanel.gameObject.SetActive(true);
    StorePanel.Init(data);
  }

  public void CloseBuybuildPanel()
  {
    StorePanel.gameObject.SetActive(false);
  }

  public void OpenUpgradeStorePanel(CWFieldData data)
  {
    UpgradeStorePanel.gameObject.SetActive(true);
    UpgradeStorePanel.Init(data);
  }

  /// <summary>
  /// Hides the world and this canvas, and gives touch input and the city button back to GameManager.
  /// </summary>
  public void Back()
  {
    World.SetActive(false);
    gameObject.SetActive(false);
    MonoSceneSingleton<GameManager>.GetInstance().enableTouch = true;
    MonoSceneSingleton<GameManager>.GetInstance().UpdateCWButton();
  }

  public void OpenLadder()
  {
    LadderPanel.gameObject.SetActive(true);
    LadderPanel.RefreshLadder();
  }

  public void OpenEnemy()
  {
    EnemyPanel.gameObject.SetActive(true);
    EnemyPanel.RefreshEnemy();
  }

  /// <summary>
  /// This follows the same activate-then-Init order as the other field panels.
  /// </summary>
  public void OpenShortPanel(CWFieldData data)
  {
    ShortPanel.gameObject.SetActive(true);

    ShortPanel.Init(data);
  }

  public void OpenShortRecordPanel()
  {
    // LoadRecords runs on every open, so the list is reloaded each time.
    ShortRecordPanel.gameObject.SetActive(true);
    ShortRecordPanel.LoadRecords();
  }
}
