/*
 * Base for full screens: each carries a ScreenType tag, and Show and Hide toggle its GameObject;
 * subclasses may override both.
 */
using UnityEngine;
 
public class ScreenBase : MonoBehaviour {

    public enum ScreenType
    {
        MAIN_MENU,
        GAME_PLAY,
        GAME_OVER,
        SETTINGS
    }

    public ScreenType screenType;

    // Use this for initialization
    void Awake () {
		
	}
	
    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }
}
