/*
 * Drives the level-select screens. menuItems acts as a carousel of LevelItem parents: one parent
 * container is visible at a time, and the left and right parent switches wrap around the ends.
 * Child switching is handed to the LevelItem at menuIndex. Load collects every item's
 * childrenIndex in menu order and passes the array to GGGame.LoadLevel before showing the game
 * container. The isHelp and isSelect flags decide whether the help and select containers are
 * hidden when another container opens.
 */
using System.Collections.Generic;
using UnityEngine;

public class GGSelect : MonoBehaviour
{
    public static GGSelect Instance;

    public bool isHelp, isSelect;

    public GameObject gameContainer;
    public GameObject helpContainer;
    public GameObject selectItemContainer;

    public LevelItem[] menuItems;

    public int menuIndex;
    public int maxMenuIndex;
    public int prevMenuIndex;

    void Awake()
    {
        Instance = this;

        // Items are initialised before their first child is switched on, and every LevelItem needs
        // at least one entry in childrenItems.
        InitLevelItems();

        foreach (LevelItem item in menuItems)
            item.childrenItems[0].SetActive(true);

        gameContainer.SetActive(false);
        selectItemContainer.SetActive(true);
        menuItems[0].parentContainer.SetActive(true);
    }

    public void Start()
    {
        // Start runs after Awake, so the select screen set up in Awake gives way to the help
        // screen at launch. The select container is hidden only when isSelect is set.
        ShowHelpContainer();
    }

    #region Left - Right for parent and children elements

    public void InitLevelItems()
    {
        if (menuItems.Length > 0)
        {
            // maxMenuIndex is the last valid position and is used by both parent switches to wrap.
            maxMenuIndex = menuItems.Length - 1;
            foreach (LevelItem item in menuItems)
                item.Init();
        }
    }

    public void SwitchLeftParent()
    {
        prevMenuIndex = menuIndex;

        // Wraps around: with three items (maxMenuIndex 2), moving left from 0 goes to 2, and
        // SwitchRightParent moves from 2 back to 0.
        if (menuIndex == 0)
            menuIndex = maxMenuIndex;
        else
            menuIndex--;

        // prevMenuIndex keeps the old position so its parent container can be hidden before the
        // new one is shown.
        menuItems[prevMenuIndex].parentContainer.SetActive(false);
        menuItems[menuIndex].parentContainer.SetActive(true);
    }

    public void SwitchRightParent()
    {
        prevMenuIndex = menuIndex;

        if (menuIndex == maxMenuIndex)
            menuIndex = 0;
        else
            menuIndex++;

        menuItems[prevMenuIndex].parentContainer.SetActive(false);
        menuItems[menuIndex].parentContainer.SetActive(true);
    }
    
    public void SwitchLeftChild()
    {
        menuItems[menuIndex].SwitchLeft();
    }

    public void SwitchRightchild()
    {
        menuItems[menuIndex].SwitchRight();
    }

    #endregion

    #region OpenContainers

    public void ShowHelpContainer()
    {
        gameContainer.SetActive(false);
        helpContainer.SetActive(true);

        if(isSelect)
            selectItemContainer.SetActive(false);
    }

    public void ShowSelectContainer()
    {
        gameContainer.SetActive(false);
        selectItemContainer.SetActive(true);

        if(isHelp)
            helpContainer.SetActive(false);
    }

    public void ShowGameContainer()
    {
        gameContainer.SetActive(true);

        if(isHelp)
            helpContainer.SetActive(false);

        if(isSelect)
            selectItemContainer.SetActive(false);
    }
    #endregion

    public void Load()
    {
        GGGame.Instance.LoadLevel(GatherIndexes());
        ShowGameContainer();
    }

    /// <summary>
    /// Holds one entry per menu item in menuItems order, so index 0 is the first item's current
    /// child.
    /// </summary>
    int[] GatherIndexes()
    {
        List<int> childrenIndexes = new List<int>();

        foreach (LevelItem item in menuItems)
            childrenIndexes.Add(item.childrenIndex);

        return childrenIndexes.ToArray();
    }
}
