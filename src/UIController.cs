/*
 * Base for controllers that switch among inspector-assigned screens and popups by type enum,
 * remembering the shown ones in curScreen and curPopup. ShowScreen shows the match and hides every
 * other screen. ShowPopup leaves other popups open unless NONE is requested.
 */
using UnityEngine;

public class UIController : MonoBehaviour {

    public ScreenBase[] allScreens;
    public PopupBase[] allPopups;

    [HideInInspector]
    public ScreenBase curScreen;
    [HideInInspector]
    public PopupBase curPopup;

    protected GameObject ShowScreen(ScreenBase.ScreenType type)
    {
        // If no screen matches, every screen is hidden and null is returned; if several match, the
        // last becomes curScreen.
        GameObject go = null;
        foreach (var screen in allScreens)
        {
            if (screen.screenType == type)
            {
                screen.Show();
                go = screen.gameObject;
                curScreen = screen;
            }
            else
                screen.Hide();
        }
        return go;
    }

    protected void ClosePopup(PopupBase.PopupType type)
    {
        foreach (var popup in allPopups)
        {
            if (popup.popupType == type)
            {
                popup.Hide();
                if (popup == curPopup) curPopup = null;
            }
        }
    }
    protected void ShowPopup(PopupBase.PopupType type)
    {
        // Cleared first so it stays null when no popup matches.
        curPopup = null;
        foreach (var popup in allPopups)
        {
           
            // Passing NONE hides every popup whose type is not NONE.
            if (popup.popupType == type)
            {
                popup.Show();
                curPopup = popup;
            }
            else if (type == PopupBase.PopupType.NONE)
                popup.Hide();
        }

    }
    public void ReloadCurPageAndPopup()
    {
        print("ReloadCurPageAndPopup");
        if (curPopup != null)
        {
            curPopup.gameObject.SetActive(false);
            // The type is read before ShowPopup clears curPopup, because arguments are evaluated
            // before the call.
            ShowPopup(curPopup.popupType);
        }

        // Throws if no screen has been shown yet, because curScreen is still null.
        curScreen.gameObject.SetActive(false);
        ShowScreen(curScreen.screenType);

    }
}
