/*
 * Base for popups: each carries a PopupType tag, and Show and Hide only toggle its GameObject;
 * subclasses can extend both.
 */
using UnityEngine;

public class PopupBase : MonoBehaviour
{
    public enum PopupType
    {
        NONE,
        PAUSE,
        TUTORIAL,
        MINI_GAME_STARS
    }

    public PopupType popupType;

    // Use this for initialization
    void Awake()
    {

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
