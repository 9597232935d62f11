/*
 * Coordinates a horizontal snapping page menu with the nav bar and the ZUI menu system: page
 * changes select the matching nav button and menu, and helpers jump straight to the shop or home
 * page, toggle scrolling, and show or hide the scroll view depending on the popup stack. Pages are
 * addressed by index, so menus, nav buttons and scroll pages must share one order.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.SceneManagement;
using Elite.Data;

public class ScrollMenuManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static ScrollMenuManager Instance = null;

    public MenuAdvancedUpgrade menuAdvancedUpgrade;
    
    [Header("Scroll View Menu")]

    public HorizontalScrollSnap horizontalScrollSnap;

    public GameObject scrollViewMenu;
    
    public RectTransform contentScrollViewRectTransform;
    
    public Menu[] menus;

    public ShowPopUpChoose showPopupChoose;

    public UISupplies uiSupplies;

    public void Awake()
    {
        Instance = this;

        // Multi-touch is switched off for the whole app, not only for this menu.
        Input.multiTouchEnabled = false;
    }

    public void ChangeNavItemByHorizontalSnap()
    {
      int number = horizontalScrollSnap.CurrentPage;
      NavManager.Instance.SetUIButtonClicked(number);
      ZUIManager.Instance.OpenMenu(menus[number]);

      // Page 3 is the one that shows the advanced upgrade previews; every other page hides them.
      if (number==3)
      {
          menuAdvancedUpgrade.ActivePreviewObjects();
          menuAdvancedUpgrade.ShowPopupIfFirstTime();
      }
      else
      {
          menuAdvancedUpgrade.UnactivePreviewObjects();
      }

    }

    public void DefaultMenuShopWhenSwitchMenu()
    {
        // Resets the shop to its first pack tab only while another page is current.
        if (horizontalScrollSnap.CurrentPage != 0)
        {        
            showPopupChoose.TypePackShop(0);
        }
    }

    public void DefaultMenuSupplyWhenSwitchMenu()
    {
        if (horizontalScrollSnap.CurrentPage != 1)
        {        
            uiSupplies.OnClickTabFreeGift();
        }
    }

    public void GoToScreenIndex(int index)
    {
        horizontalScrollSnap.GoToScreen(index);
        ZUIManager.Instance.OpenMenu(menus[index]);
        ZUIManager.Instance.ForceToBack = false;
    }

    public void GoToShopInstantly()
    {
        // Setting the content position directly before GoToScreen places the page at once; this
        // method and GoToHomeInstantly pair these positions with pages 0 and 2.
        contentScrollViewRectTransform.anchoredPosition = new Vector2(0, 0);
        horizontalScrollSnap.GoToScreen(0);
    }

    public void GoToHomeInstantly()
    {
        contentScrollViewRectTransform.anchoredPosition = new Vector2(-1440, 0);
        horizontalScrollSnap.GoToScreen(2);
    }

    public void EnableScrollRectMenu()
    {
        scrollViewMenu.GetComponent<ScrollRect>().enabled = true;
    }

    public void DisableScrollRectMenu()
    {
        scrollViewMenu.GetComponent<ScrollRect>().enabled = false;
    }

    public void SetActiveScrollMenu(bool check)
    {
        scrollViewMenu.SetActive(check);
    }

    public bool CheckGoToShopFromPopup()
    {
        // Any open popup counts as coming from a popup; the stack's contents are not inspected.
        if (ZUIPopupStack.Instance.mAllUIStackSite.Count > 0)
        {
            return true;
        }  

        return false;
    }

    public void SetScrollMenuWhenGoToShop()
    {   
        SetActiveScrollMenu(true);
        // From a popup, swiping is disabled and the view jumps to the shop; otherwise scrolling is
        // re-enabled and nav button 0 handles the move.
        if (CheckGoToShopFromPopup())
        {
            DisableScrollRectMenu();
            GoToShopInstantly();
        }
        else
        {
            EnableScrollRectMenu();
            NavManager.Instance.BtnFuncItemClicked(0);
        }
    }

    public void DeactiveScrollMenuWhenGoToUISelectMap()
    {   
        // The scroll view is hidden only while popups are stacked and the active popup's name is
        // exactly UISelectMap.
        if (ZUIPopupStack.Instance.mAllUIStackSite.Count > 0 && ZUIManager.Instance.CurActivePopup.name.Equals("UISelectMap"))
        {
            scrollViewMenu.SetActive(false);
        }
        else 
        {
            scrollViewMenu.SetActive(true);
        }
        
    }

    public void SetScrollMenuWhenBack()
    {   
        // Nothing changes unless popups are stacked and the active menu is named MenuShop.
        if (ZUIPopupStack.Instance.mAllUIStackSite.Count > 0 && ZUIManager.Instance.CurActiveMenu.name.Equals("MenuShop"))
        {
            scrollViewMenu.SetActive(false);   
            GoToHomeInstantly();   
        }
    }
}
