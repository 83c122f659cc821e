using UnityEngine;

public class TimeBasedItem : MonoBehaviour
{
    // Subscribed by RewardedVideoController.SetTimeBasedItem while the reward dialog is open.
    public void OnVideoShown()
    {
        RewardedVideoController.Instance.VideoReward();
    }
}
