/*
 * Switches between the main menu, the alphabet screen and the connect-points popup. It pauses
 * alphabet input while the others are up and requests a throttled interstitial on the menu and
 * after the popup closes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameUIController : UIController
{
    public static GameUIController instance;

    public Transform rightPart;
    public Transform rightPartWPoint;
    public Transform bigImage;

    public Camera cam;
    public ConnectPoints connectPointsController;

    private void Awake()
    {
        instance = this;

        // Starts with no popup open.
        ShowPopup(PopupBase.PopupType.NONE);
    }

    // Use this for initialization
    void Start()
    {
        Align();
        OnShowMainMenu();     
    }

    // Update is called once per frame
    void Update()
    {
        // Escape quits the app only from the main menu.
        if (curScreen.screenType == ScreenBase.ScreenType.MAIN_MENU && Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void OnShowMainMenu()
    {
        ShowScreen(ScreenBase.ScreenType.MAIN_MENU);
        AlphabetController.instance.StopGame();

        AdmobManager.instance.ShowInterstital(false);
    }

    public void OnShowConnectPointsGame()
    {
        ShowPopup(PopupBase.PopupType.MINI_GAME_STARS);
        // Passes the sprite of the letter currently saved as last shown.
        connectPointsController.StartGame(Model.instance.laters[Model.instance.LastLeter].laterSprite);
        AlphabetController.instance.StopGame();
    }

    public void OnCloseGame()
    {
        ShowPopup(PopupBase.PopupType.NONE);
        AlphabetController.instance.ContinurGame();

        AdmobManager.instance.ShowInterstital(false);
    }

    public void OnStartGame()
    {
        ShowScreen(ScreenBase.ScreenType.GAME_PLAY);
        AlphabetController.instance.StartGame();
    }

    void Align()
    {
        float width = (float)Screen.width / Screen.height * cam.orthographicSize;
        print(width);

        // Sets x to (rightPartWPoint.x - rightPart.x) / 2: with 4 and 2 the result is -1.
        bigImage.position = new Vector3 (-(rightPart.position.x + (-rightPart.position.x - rightPartWPoint.position.x) / 2), bigImage.position.y, bigImage.position.z);
    }
}
