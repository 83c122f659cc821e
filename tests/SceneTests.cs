// Each test builds the example's Scene, so the scripts are joined as the program joins them.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a fresh instance for each test, so the constructor runs before and Dispose after
/// every one.
/// </summary>
public class SceneTests : IDisposable
{
    // PlayerPrefs and the ad events are static: each test starts from empty prefs and leaves no handler.
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    Scene scene;

    /// <summary>
    /// Prefs are cleared and output captured before NewScene, so startup sees no saved coins or
    /// locks and its log lines land in log.
    /// </summary>
    public SceneTests()
    {
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
        NewScene();
    }

    public void Dispose()
    {
        EndScene();
        Console.SetOut(console);
    }

    /// <summary>
    /// A previous scene is ended first; setup runs after construction but before Load, so fields
    /// such as clearPrefsOnStart or useRewardBasedVideo are in place when Awake and Start run.
    /// </summary>
    void NewScene(Action<Scene> setup = null)
    {
        if (scene != null)
            EndScene();
        scene = new Scene();
        if (setup != null)
            setup(scene);
        scene.Load();
    }

    void EndScene()
    {
        // Switching the controller's object off goes through SetActive, which calls OnDisable on
        // its components only when the object was active.
        scene.Controller.ClearLockItem();
        scene.Controller.CloseRewardDialog();
        scene.Controller.gameObject.SetActive(false);
    }

    /// <summary>
    /// An unknown button name throws KeyNotFoundException from the dictionary.
    /// </summary>
    void Press(params string[] buttons)
    {
        foreach (string button in buttons)
            scene.Buttons[button]();
    }

    bool Active(string name) { return scene.Find(name).activeSelf; }

    /// <summary>
    /// List.Find gives null when no label has the name, and reading text then throws.
    /// </summary>
    string Label(string name) { return scene.Labels.Find(l => l.name == name).text; }

    [Fact]
    public void MenuStartsOnHelpAndSwitchesScreens()
    {
        Assert.True(Active("Help") && Active("Category1") && Active("Item1-1") && Active("Item2-1"));
        Assert.False(Active("Select") || Active("Game") || Active("Category2") || Active("Item1-2"));
        Press("select");
        Assert.True(Active("Select"));
        Assert.False(Active("Help"));
        Press("help");
        Assert.True(Active("Help"));
        Assert.False(Active("Select"));
        scene.Select.isHelp = false;
        Press("select");
        Assert.True(Active("Help") && Active("Select"));
    }

    [Fact]
    public void CategoriesAndItemsWrapBothWaysShowingOne()
    {
        // Category index wraps: left goes 0 to 1, right, right goes 1, 0, 1, and right returns to
        // 0; prev then wraps its items 0 to 2, and next, next goes 2, 0, 1.
        Press("left");
        Assert.True(Active("Category2"));
        Assert.False(Active("Category1"));
        Press("right", "right");
        Assert.True(Active("Category2"));
        Assert.False(Active("Category1"));
        Press("right", "prev");
        Assert.True(Active("Category1") && Active("Item1-3"));
        Assert.False(Active("Item1-1"));
        Assert.Equal(2, scene.Select.menuItems[0].childrenIndex);
        Press("next", "next");
        Assert.True(Active("Item1-2"));
        Assert.False(Active("Item1-1") || Active("Item1-3"));
        Assert.Equal(1, scene.Select.menuItems[0].childrenIndex);
    }

    [Fact]
    public void PlayThenScanShowsTheChosenResultAfterTheSound()
    {
        // Navigation ends on Category1 at child index 1, with Category2 left at index 2, before
        // play2 and scan.
        Press("right", "next", "next", "left", "next", "play2", "scan");
        Assert.True(Active("Game") && Active("ScannerLight"));
        Assert.False(Active("Help") || Active("Select") || Active("ScanButton"));
        Assert.Contains("sound: play Scan (loop)", log.ToString());
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        // 2.7 s is 81 frames with no result yet; 0.2 s more makes 87 frames, about 2.9 s, by which
        // the result is expected.
        scene.Wait(2.7f);
        Assert.False(Active("ResultScreen") || Active("Result2-2"));
        Assert.True(scene.Camera.webCamTexture.isPlaying);
        scene.Wait(0.2f);
        Assert.True(Active("ResultScreen") && Active("Result2-2") && Active("ScanButton"));
        Assert.False(Active("ScannerLight") || scene.Camera.webCamTexture.isPlaying);
        Assert.Contains("sound: stop Scan", log.ToString());
        Press("ok");
        Assert.False(Active("ResultScreen") || Active("Result2-2"));
        Assert.True(scene.Camera.webCamTexture.isPlaying);
    }

    [Fact]
    public void ClosingALevelMidScanGivesNoResult()
    {
        // The scan runs 30 frames before back closes the level, then 90 more frames must bring no
        // result.
        Press("play1", "level2", "scan");
        Assert.True(Active("Level2"));
        scene.Wait(1);
        Press("back");
        Assert.False(Active("Level2") || Active("ScannerLight"));
        Assert.Contains("sound: stop Scan", log.ToString());
        scene.Wait(3);
        Assert.False(Active("ResultScreen") || Active("Result1-2"));
    }

    [Fact]
    public void StartUpLoadsOrClearsWhatWasSaved()
    {
        Assert.Equal("+300", Label("Reward"));
        Assert.True(Active("SimpleLockUI") && Active("ShopLockUI"));
        // Coins and the simple lock are earned in the first scene, so the second must load 300
        // coins, an open simple lock and a still locked shop.
        Press("coins", "coins-yes", "lock", "lock-yes");
        int heard = 0;
        // Subscribed only around the second NewScene, so heard counts that one load, and removed
        // so the static event carries no handler into later tests.
        RewardedVideoController.RVLoadedEvent listener = () => heard++;
        RewardedVideoController.OnRewardedVideoControllerLoad += listener;
        NewScene();
        RewardedVideoController.OnRewardedVideoControllerLoad -= listener;
        Assert.Equal(1, heard);
        Assert.Equal("300", Label("Coins"));
        Assert.False(Active("SimpleLockUI"));
        Assert.True(Active("ShopLockUI"));
        NewScene(s => s.Controller.clearPrefsOnStart = true);
        Assert.Equal("0", Label("Coins"));
        Assert.True(Active("SimpleLockUI"));
    }

    [Fact]
    public void WithoutRewardVideosTheControllerSwitchesOff()
    {
        // With useRewardBasedVideo off before Load, the controller's object is expected inactive,
        // so lock-yes neither closes the dialog nor plays Success.
        NewScene(s => s.AdMob.useRewardBasedVideo = false);
        Assert.False(Active("RewardedVideoController"));
        Press("lock", "lock-yes");
        Assert.True(Active("SimpleLockDialog"));
        Assert.DoesNotContain("Success", log.ToString());
    }

    [Fact]
    public void UnlockByVideoOnlyWhenShown()
    {
        // With videoLoaded false, ShowVideoBanner raises OnRewardedVideoNotShown, and the test
        // expects Deny, the lock kept and its dialog closed.
        scene.AdMob.videoLoaded = false;
        Press("lock", "lock-yes");
        Assert.Contains("sound: play Deny", log.ToString());
        Assert.True(Active("SimpleLockUI"));
        Assert.False(Active("SimpleLockDialog"));
        scene.AdMob.videoLoaded = true;
        // Once SimpleLock is unlocked as a global lock, buy is expected to log an error and leave
        // SimpleLock as the current item.
        scene.SimpleLock.useGlobalLock = true;
        Press("lock", "lock-yes");
        Assert.Contains("sound: play Success", log.ToString());
        Assert.False(Active("SimpleLockUI") || Active("SimpleLockDialog"));
        Press("buy");
        Assert.Contains("error: 2 GlobalLocks at the same time!", log.ToString());
        Assert.Same(scene.SimpleLock, scene.Controller.currentLockItem);
    }

    [Fact]
    public void BuyWithCoinsOnlyWhenThereAreEnough()
    {
        // Coins go 0 and denied, 300 after coins-yes, 150 after the first purchase, saved under
        // shopcurrency, then 0 after buying the same lock again.
        Press("buy", "buy-yes");
        Assert.Equal("150", Label("Price"));
        Assert.Equal("-150", Label("Cost"));
        Assert.Contains("sound: play Deny", log.ToString());
        Assert.True(Active("ShopLockUI") && Active("ShopLockDialog"));
        Assert.Equal("0", Label("Coins"));
        Press("coins", "coins-yes", "buy", "buy-yes");
        Assert.Equal("150", Label("Coins"));
        Assert.Equal(150, PlayerPrefs.GetInt("shopcurrency", 0));
        Assert.False(Active("ShopLockUI") || Active("ShopLockDialog"));
        Press("buy", "buy-yes");
        Assert.Equal("0", Label("Coins"));
    }

    [Fact]
    public void CoinsComeOnlyFromARewardVideo()
    {
        // Opening lock before coins does not stop coins-yes from paying 300; opening coins and
        // then going through lock-yes unlocks without changing the 300.
        Press("lock", "coins");
        Assert.True(Active("RewardDialog"));
        Press("coins-yes");
        Assert.Equal("300", Label("Coins"));
        Assert.Equal(300, PlayerPrefs.GetInt("shopcurrency", 0));
        Assert.False(Active("RewardDialog"));
        Assert.True(Active("SimpleLockUI"));
        Press("coins", "lock", "lock-yes");
        Assert.Equal("300", Label("Coins"));
        Assert.False(Active("SimpleLockUI"));
    }

    [Fact]
    public void SecondsToTimeIsMinutesAndSeconds()
    {
        // 125.7 s is 2 minutes and 5.7 s; the fraction is dropped and the seconds padded to two
        // digits, giving 2:05.
        Assert.Equal("2:05", RewardedVideoController.SecondsToTime(125.7f));
    }
}
