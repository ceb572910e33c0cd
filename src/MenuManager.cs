/*
 * Drives the UI screen flow. Each Menu entry maps a MenuStates value to a prefab; LoadMenu
 * instantiates the matching prefab under this object and pushes it on a stack, and OnBack pops the
 * top entry and instantiates again the one beneath it. currentState is set inside the coroutines
 * after a yield, not during the public call. The outgoing screen is only asked to animate out
 * through DestoryWithAnimation. The class also mutes the background audio, spawns kill animations
 * and the IAP and reward overlays, and grants the starting gems on the first run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook.Unity;

public class MenuManager : SingeltonBase<MenuManager>
{
    [Serializable]
    public class Menu
    {
        public string name;
        public MenuStates state;
        public GameObject menuPrefab;
        /// <summary>
        /// Set each time this menu's prefab is instantiated, so it refers to the latest instance.
        /// </summary>
        public GameObject intentiatedMenu;
    }

    public Menu[] menus;
    private Stack<Menu> menuStack;

    public enum MenuStates
    {
        MAINMENU,
        CHARACTERSELECTION,
        HUD,
        GAMEPLAY,
        QUIT,
        RATEUS,
        VICTORY,
        FAIL,
        LOADING,
        POPUP,
        LEADERBOARD,
        GEMS,
        LEVELCOMPLETE,
        MODE,
        LEVELSELECTION,
        TUTORIALOVER,
        LEVELFAILED
    }

    MenuStates currentState = MenuStates.MAINMENU;

    public GameObject killAnimation;

	public AudioSource BgSound;

    public GameObject IapScreen;
    GameObject IapGO;

    public GameObject RewardScreen;
    GameObject RewardGO;

    void OnEnable()
    {
        // The stack is created in OnEnable, so LoadMenu and OnBack must not be called before this
        // object is enabled.
        menuStack = new Stack<Menu>();

        // Updating the Gems value...
        if (PreferenceManager.getFirstTime() == 0)
        {
            // A first-run flag of 0 leads to marking the first run as done and granting the
            // starting gems.
            PreferenceManager.setFirstTime();
            PreferenceManager.setGems(GameConstants.gemsValue);
        }
    }

    void Update()
    {

    }

	public void stopBgSound()
	{
		BgSound.mute = true ;
	}
	public void ResumeBgSound()
	{
		BgSound.mute = false ;
	}
    public void LoadMenu(MenuStates state)
    {
        if (menuStack.Count >= 1)
        {
            // Requesting the screen that is already on top does nothing, so it is not instantiated
            // twice.
            if (menuStack.Peek().state == state)
            { 
				return;
			}


            DestoryWithAnimation destoryWithAnimation = menuStack.Peek().intentiatedMenu.GetComponent<DestoryWithAnimation>();
            if (destoryWithAnimation != null)
            {
                destoryWithAnimation.PlayAnimation();
            }
        }

        StartCoroutine(LoadMenuActions(state));
    }

    IEnumerator LoadMenuActions(MenuStates state)
    {

        // currentState and the new screen change only after this yield, not within the LoadMenu
        // call.
        yield return new WaitForSeconds(0.0f);

        currentState = state;

        // Only the first entry whose state matches is used; a state with no entry changes
        // currentState but pushes nothing.
        foreach (Menu menu in menus)
        {
            if (menu.state == state)
            {
                menu.intentiatedMenu = Instantiate(menu.menuPrefab, Vector3.zero, Quaternion.identity);
                menu.intentiatedMenu.transform.SetParent(this.gameObject.transform, false);

                menuStack.Push(menu);

                break;
            }
        }
    }

    /// <summary>
    /// On the main menu, back opens the quit screen rather than popping. Elsewhere it pops only when a
    /// screen lies below, because OnBackActions peeks the new top; on the only screen it does nothing.
    /// </summary>
    public void OnBack()
    {
        if (currentState == MenuStates.MAINMENU)
        {
            LoadMenu(MenuStates.QUIT);
        }
        else if (menuStack.Count >= 2)
        {
            // The top screen must have a DestoryWithAnimation component here, while LoadMenu
            // checks for one first.
            menuStack.Pop().intentiatedMenu.GetComponent<DestoryWithAnimation>().PlayAnimation();
            StartCoroutine(OnBackActions());
        }
    }

    IEnumerator OnBackActions()
    {
        yield return new WaitForSeconds(0.0f);

        // The entry was already popped, so Peek returns the screen to restore; it is instantiated
        // again without a push because it is still on the stack.
        currentState = menuStack.Peek().state;

        foreach (Menu menu in menus)
        {
            if (menu.state == currentState)
            {
                menu.intentiatedMenu = Instantiate(menu.menuPrefab, Vector3.zero, Quaternion.identity);
                menu.intentiatedMenu.transform.SetParent(this.gameObject.transform, false);
                break;
            }
        }
    }

    public MenuStates GetCurrentMenuState()
    {
        return currentState;
    }

    public void ClearMenuStack()
    {
        if (menuStack != null && menuStack.Count >= 1)
        {
            menuStack.Clear();

            // Destroys every child of this object, so kill animations and the IAP or reward
            // overlays go too, not only menus.
            foreach (Transform child in gameObject.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
    }

    public void PlayKillAnimation()
    {
        GameObject go = Instantiate(killAnimation, Vector3.zero, Quaternion.identity);
        // This SetParent keeps the world position, so localPosition is set to zero afterwards to
        // place it at this object's origin.
        go.transform.SetParent(gameObject.transform);

        go.transform.localPosition = Vector3.zero;
    }

    public void LoadIAPScreen()
    {
        // IapGO keeps only the most recent instance, and DestroyIAPScreen removes that one.
        IapGO = Instantiate(IapScreen, Vector3.zero, Quaternion.identity);
        IapGO.transform.SetParent(transform, false);
    }

    public void DestroyIAPScreen()
    {
        if (IapGO != null)
        {
            Destroy(IapGO);
        }
    }

    public void LoadRewardScreen()
    {
        RewardGO = Instantiate(RewardScreen, Vector3.zero, Quaternion.identity);
        RewardGO.transform.SetParent(transform, false);
    }

    public void DestroyRewardScreen()
    {
        if (RewardGO != null)
        {
            Destroy(RewardGO);
        }
    }
}
