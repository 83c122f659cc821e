/*
 * Connects rewarded video ads, lock items and a saved soft currency. Awake subscribes sound and
 * dialog-closing handlers to AdMob's shown and not-shown events, and OnDisable removes them. It
 * also creates a 2D audio source, initialises lock items and loads the currency stored under
 * "shopcurrency". A Simple lock is unlocked by subscribing its Unlock to the shown event, and a
 * Shop lock is bought with currency. Time-based items hook OnVideoShown the same way. Start raises
 * OnRewardedVideoControllerLoad so listeners know Awake's setup has finished.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class RewardedVideoController : MonoBehaviour 
{
    public static RewardedVideoController Instance;

    public delegate void RVLoadedEvent();
    public static event RVLoadedEvent OnRewardedVideoControllerLoad;

    public List<LockItem> lockItems = new List<LockItem>();   

    [Header("Clear All Player Prefs")]
    public bool clearPrefsOnStart;

    //LockItem
    [Header("LockItem Settings")]
    public LockItem currentLockItem;

    //Shop
    [Header("Shop Settings")]
    public int currency;
    public UILabel currencyLabel;
    public UILabel currentLockItemPriceLabel;
    public UILabel buyPriceLabel;

    //Simple UI
    [Header("Simple Lock UI")]
    public GameObject simpleLockUI;
    public GameObject simpleLockDialogUI;

    //Shop UI
    [Header("Shop Lock UI")]
    public GameObject shopLockUI;
    public GameObject shopLockDialogUI;

    //Reward Settings
    [Header("Reward Settings")]
    public GameObject rewardDialogUI;
    public int videoRewardAmount = 300;
    public UILabel rewardAmountLabel;
    TimeBasedItem currentTimeBasedItem;

    //Audio
    [Header("Audio Settings")]
    public AudioClip successSound;
    public AudioClip denySound;
    AudioSource aSource;

    //Reward Functions
    public void VideoReward()
    {
        AddCurrency(videoRewardAmount);
    }

    //Subscriptions
    void OnDisable()
    {
        // These remove the exact handlers Awake added, so a disabled controller no longer reacts
        // to video results.
        AdMob.OnRewardedVideoShown -= PlaySuccess;
        AdMob.OnRewardedVideoShown -= CloseRewardDialog;
        AdMob.OnRewardedVideoShown -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown -= CloseShopLockDialog;

        AdMob.OnRewardedVideoNotShown -= PlayDeny;
        AdMob.OnRewardedVideoNotShown -= CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown -= CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown -= CloseShopLockDialog;
    }

    //Awake
    void Awake()
    {
        Instance = this;

        AdMob.OnRewardedVideoShown += PlaySuccess;
        AdMob.OnRewardedVideoShown += CloseRewardDialog;
        AdMob.OnRewardedVideoShown += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoShown += CloseShopLockDialog;

        AdMob.OnRewardedVideoNotShown += PlayDeny;
        AdMob.OnRewardedVideoNotShown += CloseRewardDialog;
        AdMob.OnRewardedVideoNotShown += CloseSimpleLockDialog;
        AdMob.OnRewardedVideoNotShown += CloseShopLockDialog;

        // If AdMob exists with rewarded video turned off, the whole object is deactivated.
        CheckForVideoAds();
        InitAudioSource();
        // Prefs are wiped before lock items are initialised and the currency is read, so the
        // currency then starts at 0.
        if (clearPrefsOnStart)
            PlayerPrefs.DeleteAll();
        InitLockItems();

        rewardAmountLabel.text = "+" + videoRewardAmount;

        //Load currency
        currency = PlayerPrefs.GetInt("shopcurrency", 0);
        UpdateCurrencyUI();
    }

    //Start
    void Start()
    {
        if (OnRewardedVideoControllerLoad != null)
            OnRewardedVideoControllerLoad();
    }

    void CheckForVideoAds()
    {
        //disable RewardedVideoController object if admob setting is disabled
        if (AdMob.Instance != null && AdMob.Instance.useRewardBasedVideo == false)
            this.gameObject.SetActive(false);
    }

    void InitLockItems()
    {
        if (lockItems.Count == 0)
            Debug.LogError("Lock items array is empty!");
        else
        {
            foreach (LockItem item in lockItems)
                item.InitLockItem();
        }
    }

    void InitAudioSource()
    {
        //Init audio source
        aSource = gameObject.AddComponent<AudioSource>();
        aSource.spatialBlend = 0;   //2D
    }

    #region Lockitem func
    public void SetLockItem(LockItem item)
    {
        // A global lock stays set, because CloseSimpleLockDialog clears only non-global items.
        // Setting another item while one is held only logs an error and keeps the old one.
        if (currentLockItem != null && currentLockItem.useGlobalLock == true)
            Debug.LogError("2 GlobalLocks at the same time!");
        else
        {
            currentLockItem = item;

            // A Simple lock unlocks when a video is shown. A Shop lock only fills the price
            // labels, e.g. a price of 250 shows "250" and "-250".
            if (currentLockItem.typeLock == TypeOfLock.Simple)
                AdMob.OnRewardedVideoShown += currentLockItem.Unlock;
            else if (currentLockItem.typeLock == TypeOfLock.Shop)
            {
                currentLockItemPriceLabel.text = currentLockItem.price.ToString();
                buyPriceLabel.text = "-" + currentLockItem.price.ToString();
            }
        }
    }

    public void ClearLockItem()
    {
        if (currentLockItem != null)
        {
            // Unlock is removed from the shown event so a later video does not unlock this item.
            AdMob.OnRewardedVideoShown -= currentLockItem.Unlock;
            currentLockItem = null;
        }
    }
    #endregion

    #region TimeBasedItem func
    public void SetTimeBasedItem(TimeBasedItem item)
    {
        currentTimeBasedItem = item;
        // A shown video calls this item's OnVideoShown until ClearTimeBasedItem removes it.
        AdMob.OnRewardedVideoShown += currentTimeBasedItem.OnVideoShown;
    }

    void ClearTimeBasedItem()
    {
        if (currentTimeBasedItem != null)
        {
            AdMob.OnRewardedVideoShown -= currentTimeBasedItem.OnVideoShown;
            currentTimeBasedItem = null;
        }
    }
    #endregion

    //call this func if you want to play Video
    public void ShowVideoBanner()
    {
        if (AdMob.Instance)
            AdMob.Instance.ShowVideoBanner();
        else
            Debug.Log("Video Show");
    }

    //Simple LockUI funcs    
    public void UpdateLockUI(TypeOfLock typeLock, bool flag)
    {
        // The flag is inverted, so true hides the lock overlay and false shows it.
        if (typeLock == TypeOfLock.Simple)
            simpleLockUI.SetActive(!flag);
        else if (typeLock == TypeOfLock.Shop)
            shopLockUI.SetActive(!flag);
    }

    public void CloseLockUI(TypeOfLock typeLock)
    {
        if (typeLock == TypeOfLock.Simple)
            simpleLockUI.SetActive(false);
        else if (typeLock == TypeOfLock.Shop)
            shopLockUI.SetActive(false);
    }

    //Simple dialog
    public void ShowSimpleLockDialog()
    {
        simpleLockDialogUI.SetActive(true);
    }

    public void CloseSimpleLockDialog()
    {
        simpleLockDialogUI.SetActive(false);
        // This also runs as a shown-event handler. Removing Unlock while the event is being raised
        // does not skip it in that raise, since a C# delegate call uses the invocation list as it
        // was when raised.
        if(currentLockItem != null && currentLockItem.useGlobalLock == false)
            ClearLockItem();
    }

    public void SimpleLockDialogYes()
    {
        // Drops any time-based item first so this video serves the lock item only.
        ClearTimeBasedItem();
        ShowVideoBanner();
    }

    //Shop dialog
    public void ShowShopLockDialog()
    {
        shopLockDialogUI.SetActive(true);
    }

    public void CloseShopLockDialog()
    {
        shopLockDialogUI.SetActive(false);
    }

    public void ShopLockDialogYes()
    {
        // Buying succeeds when currency is at least the price; 300 against a price of 300 buys,
        // and 299 plays the deny sound.
        if (CanBuy(currentLockItem.price))
        {
            CloseShopLockDialog();
            currentLockItem.Buy();
            // The label is refreshed after Buy so it shows the currency once the purchase is done.
            UpdateCurrencyUI();
            PlaySound(successSound);
        }
        else
            PlaySound(denySound);            
    }

    //RewardDialog
    public void ShowRewardDialog()
    {
        rewardDialogUI.SetActive(true);
    }

    public void CloseRewardDialog()
    {
        // Runs on both video outcomes, detaching the time-based item whether or not the video was
        // shown.
        ClearTimeBasedItem();
        rewardDialogUI.SetActive(false);
    }

    public void RewardDialogYes()
    {
        // Drops the current lock item first so this video cannot unlock it.
        ClearLockItem();
        ShowVideoBanner();
    }

    public void PlaySound(AudioClip clip)
    {
        aSource.PlayOneShot(clip);
    }

    void PlayDeny()
    {
        PlaySound(denySound);
    }

    void PlaySuccess()
    {
        PlaySound(successSound);
    }

    #region Additional

    public static string SecondsToTime(float seconds)
    {
        // The fraction is cut off first, e.g. 125.7 becomes 125, which gives "2:05".
        int secondsPart = (int)seconds % 60;
        int minutesPart = (int)seconds / 60;

        return string.Format("{0:0}:{1:00}", minutesPart, secondsPart);
    }

    #region Shop

    public void AddCurrency(int value)
    {
        // Saves and refreshes at once; e.g. 0 plus the default reward of 300 stores 300 under
        // "shopcurrency".
        currency += value;
        SaveCurrency();
        UpdateCurrencyUI();
    }

    public bool CanBuy(int price)
    {
        if (currency >= price)
            return true;
        return false;
    }

    public void UpdateCurrencyUI()
    {
        currencyLabel.text = currency.ToString();
    }

    public void SaveCurrency()
    {
        PlayerPrefs.SetInt("shopcurrency", currency);
    }

    #endregion

    #endregion
}
