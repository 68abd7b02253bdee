using UnityEngine;

namespace Common.Base
{
    /// <summary>
    /// Blocks the screen while requests are pending: each LockScreen needs one UnlockScreen, and
    /// ForceUnlockScreen drops every pending lock.
    /// </summary>
    public class LockCanvasManager : MonoSingleton<LockCanvasManager>
    {
        public GameObject LockMask;

        int mLockCount = 0;

        // The mask follows the count each frame, so locks taken before this object woke are kept.
        void Update()
        {
            LockMask.SetActive(mLockCount > 0);
        }

        public void LockScreen()
        {
            mLockCount++;
        }

        public void UnlockScreen()
        {
            // A reply that arrives after ForceUnlockScreen does not take the count below 0.
            if (mLockCount > 0)
            {
                mLockCount--;
            }
        }

        public void ForceUnlockScreen()
        {
            mLockCount = 0;
        }
    }
}
