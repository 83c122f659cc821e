/*
 * Holds a lock's type and price, and saves its unlocked state in PlayerPrefs under the object's
 * name, telling RewardedVideoController.Instance to update or close that type's lock UI.
 */
using UnityEngine;

public class LockItem : MonoBehaviour
{
    public TypeOfLock typeLock;
    public bool useGlobalLock;
    public int price;

    // The unlocked state is saved under the item's name, 1 for unlocked.
    public void InitLockItem()
    {
        bool unlocked = PlayerPrefs.GetInt(name, 0) == 1;
        RewardedVideoController.Instance.UpdateLockUI(typeLock, unlocked);
    }

    public void Unlock()
    {
        PlayerPrefs.SetInt(name, 1);
        RewardedVideoController.Instance.CloseLockUI(typeLock);
    }

    public void Buy()
    {
        RewardedVideoController.Instance.AddCurrency(-price);
        Unlock();
    }
}
