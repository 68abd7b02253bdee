// Stand-in for the ad service: the game asks here for an ad; no ad service is present, so no ad
// is shown and no reward is given.
using Common.Base;
using UnityEngine;

public class AdRewardManager : MonoSingleton<AdRewardManager>
{
    public void TryToShowAdHard()
    {
        Debug.Log("AdRewardManager: no ad service is present, no ad is shown");
    }
}
