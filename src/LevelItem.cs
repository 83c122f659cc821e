using UnityEngine;

[System.Serializable]
public class LevelItem
{
    public GameObject parentContainer;
    public GameObject[] childrenItems;

    public int childrenIndex;

    int maxChildrenIndex;
    int prevChildrenIndex;

    public void Init()
    {
        if (childrenItems.Length > 0)
            maxChildrenIndex = childrenItems.Length - 1;
    }

    public void SwitchLeft()
    {
        prevChildrenIndex = childrenIndex;

        // The index wraps around, e.g. with 3 children, left from 0 goes to 2.
        if (childrenIndex == 0)
            childrenIndex = maxChildrenIndex;
        else
            childrenIndex--;

        ShowCurrentChild();
    }

    public void SwitchRight()
    {
        prevChildrenIndex = childrenIndex;

        if (childrenIndex == maxChildrenIndex)
            childrenIndex = 0;
        else
            childrenIndex++;

        ShowCurrentChild();
    }

    void ShowCurrentChild()
    {
        // The previous child is hidden before the new one is shown, so a single child stays visible.
        childrenItems[prevChildrenIndex].SetActive(false);
        childrenItems[childrenIndex].SetActive(true);
    }
}
