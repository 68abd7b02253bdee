using Common.Base;
using UnityEngine;

namespace Common.Project
{
    /// <summary>
    /// The debug log canvas; its panel is shown only when enabled.
    /// </summary>
    public class GLoggerCanvasController : MonoSingleton<GLoggerCanvasController>
    {
        public GameObject LogPanel;

        bool mEnable = false;

        // The panel follows the flag each frame, so SetEnable before this object woke is kept.
        void Update()
        {
            LogPanel.SetActive(mEnable);
        }

        public void SetEnable(bool enable)
        {
            mEnable = enable;
        }
    }
}
