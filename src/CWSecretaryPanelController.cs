/*
 * Plays a queue of dialog lines in a panel. ShowDialog activates the panel and shows the first
 * line. Each click on the panel shows the next line until the queue is empty, and then the panel
 * hides.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Base;
using Common;
using Common.Event;
using Common.Project;

public class SecretaryDialogData
{
    public string dialog;
    public string secretary = "secretary_1";
}

public class CWSecretaryPanelController : MonoBehaviour
{
    public Text Words;
    public Image SecretaryImage;
    private List<SecretaryDialogData> mCurrentDialogs;

    // Use this for initialization
    void Start()
    {
        EventTriggerManager.SetClickHandler(gameObject, this.OnClick);
    }

    private void OnClick(GameObject go, UnityEngine.EventSystems.PointerEventData pointerData)
    {
        ShowNext();
    }

    public void ShowDialog(List<SecretaryDialogData> data)
    {
        // The list reference is kept, not copied, and lines are removed from its front as they
        // show, so the caller's list ends up empty.
        mCurrentDialogs = data;
        StartShow();
    }

    private void StartShow()
    {
        gameObject.SetActive(true);
        ShowNext();
    }

    private void ShowNext()
    {
        if (mCurrentDialogs.Count > 0)
        {
            SecretaryDialogData data = mCurrentDialogs[0];
            Words.text = data.dialog;
            // Each line can show its own secretary image, and a line without one uses the default
            // set on the data class.
            SecretaryImage.sprite = ResourceLoader.LoadResource<Sprite>(string.Format("ColorfulWorld/People/{0}", data.secretary), false);
            mCurrentDialogs.RemoveAt(0);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
