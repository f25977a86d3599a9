/*
 * Runs the alphabet screen: a grid of letter tiles plus a big letter area that the player swipes
 * or taps. StartGame builds the tiles once and shows the saved letter. Each ShowBigLater call
 * starts a coroutine that slides the area, recolors the background, plays the letter and word
 * sounds, pops in the picture and finally reveals the connect-points button. Update turns mouse
 * drags left of the right panel into container movement, and EndPress chooses between replay, next
 * and previous. StopGame and ContinurGame only gate input through isStarted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlphabetController : MonoBehaviour
{
    public static AlphabetController instance;
    [Header("Letter sheet area")]
    public Transform startPoint;
    public Transform distane5Point;
    public Letter laterPrefab;
    public Transform lattersConteiner;
    private Vector3 bigLterRightSidePos = Vector3.zero;
    /// <summary>
    /// Index of the letter shown in the big area; it stays -1 until the first letter is shown.
    /// </summary>
    private int curIndex = -1;
    [Header("Big letter area")]
    public SpriteRenderer bg;
    public Renderer bgPatern;
    public SpriteRenderer bigLetterShadow;
    public SpriteRenderer bigLetterShadow2;
    public SpriteRenderer bigLetter;
    public SpriteRenderer letterImage;
    public GameObject letterConteiner;
    public Transform smallLetterPoint;
    public GameObject connectPointsBtn;

    private bool isStarted;
    public List<Letter> letterList = new List<Letter>();
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public void StartGame()
    {
        // Tiles are built only on the first start, so returning from the menu reuses them.
        if (letterList.Count == 0) 
        {
            InitLaters();
        }

        isStarted = true;

        // Screen-space x of the right panel's marker; Update ignores presses at or to the right of
        // it.
        bigLterRightSidePos = GameUIController.instance.cam.WorldToScreenPoint(GameUIController.instance.rightPartWPoint.position);

        ShowBigLater(Model.instance.LastLeter);
    }

    public void ContinurGame()
    {
        // Drops any press still in progress when play resumes after the popup.
        isPressed = false;
        isStarted = true;
    }

    public void StopGame()
    {
        isStarted = false;
    }

    void InitLaters()
    {
        int counter = 0;
        int columnNum = 4; 
        // distane5Point marks the tile at column 3, row 3, so dividing the gap by 3 gives one
        // step. Tile 5 sits at column 1, row 1, which is the start point plus one step in x and
        // one in y.
        float distX = (distane5Point.localPosition.x - startPoint.localPosition.x) / 3;
        float distY = (distane5Point.localPosition.y - startPoint.localPosition.y) / 3;
        foreach (LatersProps ls in Model.instance.laters)
        {
            // The index is set on the prefab before Instantiate, so the clone already holds it
            // when its Awake reads the letter data.
            laterPrefab.index = counter;
            GameObject newLater = Instantiate(laterPrefab.gameObject);
            newLater.transform.SetParent(lattersConteiner);
            newLater.transform.localScale = Vector3.one;
            newLater.transform.localPosition = new Vector3(startPoint.localPosition.x + (counter % columnNum) * distX,
                startPoint.localPosition.y + (counter / columnNum) * distY, 0);
            letterList.Add(newLater.GetComponent<Letter>());

            counter++;
        }
    }
    /// <summary>
    /// Counts ShowBigLater calls. Each coroutine keeps its own copy and stops once a newer letter
    /// has been requested.
    /// </summary>
    int latersCounter;
    public void ShowBigLater(int letterIndex)
    {
        latersCounter++;

        connectPointsBtn.SetActive(false);

        StopCoroutine("ShowLatterAndImage");
        SoundsController.instance.GetSound("Word").Stop();
        SoundsController.instance.GetSound("Letter").Stop();
        StartCoroutine(ShowLatterAndImage(letterIndex));
    }

    IEnumerator ShowLatterAndImage(int letterIndex)
    {
        int curLater = latersCounter;

        if (curIndex >= 0)
        {
            letterList [curIndex].ShowText();
        }

        letterList[letterIndex].ShowImage();

        // move out old big letter
        float dir = (curIndex > letterIndex) ? 1 : -1;
        // dir is 1 when moving to a lower index, so the old letter exits to the right (x 10) and
        // the new one enters from x -5; moving to a higher index mirrors this.
        iTween.MoveTo(letterConteiner, iTween.Hash("x", 10 * dir, "time", 0.2f, "easetype", iTween.EaseType.easeInCubic, "islocal", true));
        yield return new WaitForSeconds(0.2f);
        letterConteiner.transform.localPosition = Vector3.right * 5 * -dir;

        // reset big letter
        iTween.MoveTo(bigLetter.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.2f, "easetype", iTween.EaseType.easeOutCubic, "islocal", true));
        iTween.ScaleTo(bigLetter.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.2f, "easetype", iTween.EaseType.easeOutCubic, "islocal", true));
        letterImage.gameObject.SetActive(false);

        // move in letter container
        iTween.MoveTo(letterConteiner, iTween.Hash("x", 0, "time", 0.1f, "easetype", iTween.EaseType.easeOutCubic, "islocal", true));

        // Show

        curIndex = letterIndex;
        // Stored through PlayerPrefs, so the next start reopens this letter.
        Model.instance.LastLeter = curIndex;

        print("Show Letter " + letterIndex);
        bigLetterShadow.sprite = bigLetterShadow2.sprite = bigLetter.sprite = Model.instance.laters[letterIndex].laterSprite;
        bigLetter.color = Model.instance.laters[letterIndex].laterColor;
        iTween.ValueTo(bg.gameObject, iTween.Hash("from", bg.color, "to", Model.instance.laters[letterIndex].bgColor, "time", 1, "onupdate", "OnColorUpdate", "onupdatetarget", this.gameObject));
        // Patterns repeat by index: with 3 textures, letter 7 uses texture 1.
        bgPatern.material.mainTexture = Model.instance.bgPaterns[letterIndex % Model.instance.bgPaterns.Length];

        //sound letter Only 
        SoundsController.instance.GetSound("Letter").clip = Model.instance.laters[letterIndex].letterOnly;
        SoundsController.instance.GetSound("Letter").Play();
        yield return new WaitForSeconds(1.5f);
        // A newer request made during the 1.5 second wait ends this run before the word sound
        // plays.
        if (curLater != latersCounter) yield break;

        // sound on word
        SoundsController.instance.GetSound("Word").clip = Model.instance.laters[letterIndex].laterSound;
        SoundsController.instance.GetSound("Word").Play();
        if (curLater != latersCounter) yield break;

        // Show image
        letterImage.sprite = Model.instance.laters[letterIndex].laterImage;
        // Letters without a picture skip the shrink and the picture pop, so the button appears
        // right after the word sound starts.
        if (Model.instance.laters[letterIndex].laterImage != null)
        {
            letterImage.gameObject.SetActive(true);

            iTween.MoveTo(bigLetter.gameObject, iTween.Hash("x", smallLetterPoint.localPosition.x, "y", smallLetterPoint.localPosition.y, "time", 0.2f, "easetype", iTween.EaseType.easeOutCubic, "islocal", true));
            iTween.ScaleTo(bigLetter.gameObject, iTween.Hash("x", 0.4f, "y", 0.4f, "time", 0.2f, "easetype", iTween.EaseType.easeOutCubic, "islocal", true));
            letterImage.transform.localScale = Vector3.zero;
            iTween.ScaleTo(letterImage.gameObject, iTween.Hash("x", 0.8f, "y", 0.8f, "z", 0.8f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack, "islocal", true));

            yield return new WaitForSeconds(1);
            if (curLater != latersCounter) yield break;
        }

        connectPointsBtn.SetActive(true);
    }

    bool isPressed;
    Vector3 startMousePos;
    Vector3 lastMousePos;
    // Update is called once per frame
    void Update()
    {
        if (!isStarted)
            return;

        if (curIndex >= 0) 
        {
            // Reapplies the letter color every frame while the game is started.
            bigLetter.color = Model.instance.laters[curIndex].laterColor;
        }

        if (Input.mousePosition.x < bigLterRightSidePos.x && Input.GetMouseButtonDown(0))
        {
            isPressed = true;
            startMousePos = lastMousePos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0) && isPressed)
        {
            EndPress();
        }

        if (isPressed)
        {
            // Moves the container by the change since the previous frame, not since the press
            // began.
            SlideByMouse(Input.mousePosition.x  - lastMousePos.x);
            lastMousePos = Input.mousePosition;
        }        
    }

    void SlideByMouse(float mouseDistX)
    {
        // Converts pixels to world units using screen width and orthographic size: 108 pixels on a
        // 1080-wide screen with size 5 gives 0.5.
        float shiftX = mouseDistX / Screen.width * GameUIController.instance.cam.orthographicSize;
        letterConteiner.transform.localPosition += new Vector3(shiftX, 0, 0);
    }

    void EndPress()
    {
        isPressed = false;

        // Travel under 10% of the screen width counts as a tap. A tap replays the letter unless
        // its sound is still playing, and snaps the container back.
        if (Mathf.Abs (lastMousePos.x - startMousePos.x) < Screen.width * 0.1f)
        {
            if (!SoundsController.instance.GetSound ("Letter").isPlaying) 
            {
                ShowBigLater (curIndex);
            }
           
            iTween.MoveTo(letterConteiner, iTween.Hash("x", 0, "time", 0.1f, "easetype", iTween.EaseType.easeOutCubic, "islocal", true));
        }
        else if (startMousePos.x > lastMousePos.x)
        {
            // A swipe to the left goes to the next letter and wraps after the last one; with 26
            // letters, index 25 becomes 0.
            int nextIndex = curIndex + 1;
            if (nextIndex > Model.instance.laters.Count -1)
            {
                nextIndex = 0;
            }

            ShowBigLater(nextIndex);
        }
        else
        {           
            // A swipe to the right goes back and wraps from 0 to the last letter.
            int nextIndex = curIndex - 1;
            if (nextIndex < 0)
            {
                nextIndex = Model.instance.laters.Count - 1;
            }

            ShowBigLater(nextIndex);
        }
    }

    /// <summary>
    /// Receives each value from the background color tween started in ShowLatterAndImage.
    /// </summary>
    void OnColorUpdate(Color color)
    {
        bg.color = color;
    }
}
