using UnityEngine;
using UnityEngine.UI;

namespace Common.UI
{
    /// <summary>
    /// An on/off switch. SetSwitch only shows a state; a click toggles it and calls SwitchCallback
    /// with the new state.
    /// </summary>
    public class SwitchController : MonoBehaviour
    {
        public Image OnImage;
        public Image OffImage;

        public System.Action<bool> SwitchCallback;

        bool mOn;

        public void SetSwitch(bool on)
        {
            mOn = on;
            OnImage.gameObject.SetActive(mOn);
            OffImage.gameObject.SetActive(!mOn);
        }

        public void OnClick()
        {
            SetSwitch(!mOn);
            if (SwitchCallback != null)
            {
                SwitchCallback(mOn);
            }
        }
    }
}
