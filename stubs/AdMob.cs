// Stand-in for the AdMob ad service, which can't be had here: no network and no ad. A video is
// "shown" at once when videoLoaded is true (a test video is always ready), else it is not shown.
using System;
using UnityEngine;

public class AdMob : MonoBehaviour
{
    public static AdMob Instance;

    public static event Action OnRewardedVideoShown;
    public static event Action OnRewardedVideoNotShown;

    public bool useRewardBasedVideo = true;
    public bool videoLoaded = true;

    void Awake()
    {
        Instance = this;
    }

    public void ShowVideoBanner()
    {
        Action handlers = videoLoaded ? OnRewardedVideoShown : OnRewardedVideoNotShown;
        if (handlers != null)
            handlers();
    }
}
