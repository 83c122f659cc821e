// Does the engine's part: builds the objects that the scene would hold, sets the public fields
// as the inspector would, sends Awake, Start and Update, and binds each button to its handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Scene
{
    /// <summary>
    /// Every object made through Make, in creation order; Send walks this list, so Awake, Start and
    /// Update reach objects in the order the constructor made them.
    /// </summary>
    public readonly List<GameObject> Objects = new List<GameObject>();
    public readonly List<UILabel> Labels = new List<UILabel>();
    /// <summary>
    /// Maps each typed command to its action; it is built last in the constructor, once every field
    /// its lambdas use has been set.
    /// </summary>
    public readonly Dictionary<string, Action> Buttons;

    public readonly AdMob AdMob;
    public readonly WebCamHandler Camera;
    public readonly GGSelect Select;
    public readonly GGGame Game;
    public readonly RewardedVideoController Controller;
    public readonly LockItem SimpleLock, ShopLock;

    /// <summary>
    /// Only wires objects and fields; no Awake or Start runs until Load, so a caller can still
    /// change fields between construction and Load, as the tests' setup does.
    /// </summary>
    public Scene()
    {
        // Awake is sent in this order: AdMob and AudioPlayer first, as the script order would.
        AdMob = Add<AdMob>("AdMob");
        Add<AudioPlayer>("AudioPlayer");
        Camera = Add<WebCamHandler>("Camera");
        Select = Add<GGSelect>("GGSelect");
        Game = Add<GGGame>("GGGame");
        Controller = Add<RewardedVideoController>("RewardedVideoController");

        // Both flags start true; the menu test expects Help shown after Load and, with isHelp
        // cleared, select to leave Help shown beside Select.
        Select.isHelp = Select.isSelect = true;
        Select.helpContainer = Make("Help", false);
        Select.selectItemContainer = Make("Select", false);
        Select.gameContainer = Make("Game", false);
        // Two categories of three items each; Category makes all their objects inactive, so what
        // is visible after Load is set by the scripts, not here.
        Select.menuItems = new[] { Category(1), Category(2) };

        Game.webcam = Camera;
        Game.scanSound = new AudioClip { name = "Scan", length = 1.5f };
        Game.levelSound = new AudioClip[0];
        // The level1 and level2 buttons open these by index 0 and 1.
        Game.levels = new[] { Make("Level1", false), Make("Level2", false) };
        Game.scannerLight = Make("ScannerLight", false);
        Game.scanButton = Make("ScanButton", true);
        Game.resultContainer = Make("ResultScreen", false);
        Game.results = new GameObject[0];
        Game.MasItems01 = Three("Result1");
        Game.MasItems02 = Three("Result2");
        Game.MasItems03 = Three("Result3");
        Game.MasItems04 = Three("Result4");
        Game.MasItems05 = Three("Result5");
        Game.MasItems06 = Three("Result6");
        Game.MasItems07 = Three("Result7");

        // Added after the game objects, so they come later in Objects and in every Send;
        // SimpleLock keeps the default typeLock, Simple, and price 0.
        SimpleLock = Add<LockItem>("SimpleLock");
        ShopLock = Add<LockItem>("ShopLock");
        ShopLock.typeLock = TypeOfLock.Shop;
        ShopLock.price = 150;
        // Kept only in the coins button's closure, not in a field.
        TimeBasedItem freeCoins = Add<TimeBasedItem>("FreeCoins");
        Controller.lockItems.AddRange(new[] { SimpleLock, ShopLock });
        Controller.simpleLockUI = Make("SimpleLockUI", true);
        Controller.simpleLockDialogUI = Make("SimpleLockDialog", false);
        Controller.shopLockUI = Make("ShopLockUI", true);
        Controller.shopLockDialogUI = Make("ShopLockDialog", false);
        Controller.rewardDialogUI = Make("RewardDialog", false);
        Controller.currencyLabel = Add<UILabel>("Coins");
        Controller.rewardAmountLabel = Add<UILabel>("Reward");
        Controller.currentLockItemPriceLabel = Add<UILabel>("Price");
        Controller.buyPriceLabel = Add<UILabel>("Cost");
        Labels.AddRange(new[] { Controller.currencyLabel, Controller.rewardAmountLabel,
            Controller.currentLockItemPriceLabel, Controller.buyPriceLabel });
        Controller.successSound = new AudioClip { name = "Success" };
        Controller.denySound = new AudioClip { name = "Deny" };

        // Compound buttons run in order: a lock or time-based item is set on the controller before
        // its dialog is shown, and play1 and play2 pick the result set before Select.Load.
        Buttons = new Dictionary<string, Action>
        {
            ["help"] = Select.ShowHelpContainer,
            ["select"] = Select.ShowSelectContainer,
            ["left"] = Select.SwitchLeftParent,
            ["right"] = Select.SwitchRightParent,
            ["prev"] = Select.SwitchLeftChild,
            ["next"] = Select.SwitchRightchild,
            ["play1"] = () => { Game.Result01(); Select.Load(); },
            ["play2"] = () => { Game.Result02(); Select.Load(); },
            ["level1"] = () => Game.Open(0),
            ["level2"] = () => Game.Open(1),
            ["scan"] = Game.StartScan,
            ["ok"] = Game.CloseResult,
            ["back"] = () => { Game.Close(); Select.ShowSelectContainer(); },
            ["lock"] = () => { Controller.SetLockItem(SimpleLock); Controller.ShowSimpleLockDialog(); },
            ["lock-yes"] = Controller.SimpleLockDialogYes,
            ["lock-no"] = Controller.CloseSimpleLockDialog,
            ["buy"] = () => { Controller.SetLockItem(ShopLock); Controller.ShowShopLockDialog(); },
            ["buy-yes"] = Controller.ShopLockDialogYes,
            ["buy-no"] = Controller.CloseShopLockDialog,
            ["coins"] = () => { Controller.SetTimeBasedItem(freeCoins); Controller.ShowRewardDialog(); },
            ["coins-yes"] = Controller.RewardDialogYes,
            ["coins-no"] = Controller.CloseRewardDialog,
        };
    }

    // Sends Awake, then Start to the objects still active, as the engine does when the scene loads.
    public void Load()
    {
        // Awake goes to all active objects before any Start; SendMessage skips inactive objects,
        // so one switched off during Awake gets no Start.
        Send("Awake");
        Send("Start");
    }

    // Runs frames of 1/30 s for the given seconds, sending Update to every active object.
    public void Wait(float seconds)
    {
        // Rounds to whole frames: 2.7 s gives 81 frames, 0.2 s gives 6, and anything under 1/60 s
        // or negative gives none.
        int frames = (int)Math.Round(seconds * 30);
        for (int frame = 0; frame < frames; frame++)
        {
            // Set before each Update so scripts see the frame's length: 1/30 s at timeScale 1, and
            // 0 while timeScale is 0, with Update still sent.
            Time.deltaTime = Time.timeScale / 30f;
            Send("Update");
        }
    }

    /// <summary>
    /// First throws InvalidOperationException when no object has the name; with duplicate names the
    /// earliest made wins.
    /// </summary>
    public GameObject Find(string name)
    {
        return Objects.First(o => o.name == name);
    }

    void Send(string message)
    {
        foreach (GameObject o in Objects)
            o.SendMessage(message);
    }

    GameObject Make(string name, bool active)
    {
        GameObject o = new GameObject(name);
        o.SetActive(active);
        Objects.Add(o);
        return o;
    }

    T Add<T>(string name) where T : Component, new()
    {
        return Make(name, true).AddComponent<T>();
    }

    /// <summary>
    /// Items are made before the category object, so Objects holds ItemN-1 to ItemN-3 ahead of
    /// CategoryN.
    /// </summary>
    LevelItem Category(int number)
    {
        GameObject[] items = Three("Item" + number);
        return new LevelItem { parentContainer = Make("Category" + number, false), childrenItems = items };
    }

    // Three inactive objects named prefix-1 .. prefix-3, as a scene's array of items or results.
    GameObject[] Three(string prefix)
    {
        // ToArray makes the three objects once; without it, each enumeration of the lazy Select
        // would make and register new ones.
        return Enumerable.Range(1, 3).Select(i => Make(prefix + "-" + i, false)).ToArray();
    }
}
