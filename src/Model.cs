/*
 * Holds the letter data and the saved last letter in a singleton that persists across scenes, and
 * sets the frame rate to 60.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class Model : MonoBehaviour
{
    public static Model instance;
    public bool resetPlayerPrefs;

    public List<LatersProps> laters = new List<LatersProps>();
    public Texture[] bgPaterns;

    String plPrefLastLetter = "plPrefLastLetter";
    [HideInInspector]
    public float defTimeScale = 1;

    public int LastLeter
    {
        // Reads and writes PlayerPrefs on every access and defaults to letter 0.
        get
        {
            return PlayerPrefs.GetInt(plPrefLastLetter, 0);
        }
        set
        {
            PlayerPrefs.SetInt(plPrefLastLetter, value);
        }
    }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        // All saved prefs are cleared only inside the editor.
        if (resetPlayerPrefs && Application.isEditor)
        {
            PlayerPrefs.DeleteAll();
        }

        Application.targetFrameRate = 60;

        InitPlayersPrefs();
    }



    public bool sortListInEditorMode;

    void OnDrawGizmosSelected()
    {
        if (sortListInEditorMode)
        {
            // A one-shot editor action. Sorting reorders the indices, so tile indices and the
            // saved last letter then refer to the new order.
            laters = laters.OrderBy(o => o.laterStr).ToList();
            sortListInEditorMode = false;
        }
    }

    void InitPlayersPrefs()
    {
    }

}

/// <summary>
/// Data for one letter; a null laterImage makes the tiles and the big area skip their picture
/// steps.
/// </summary>
[Serializable]
public class LatersProps
{
    public string laterStr;
    public Sprite laterSprite;
    public Sprite laterImage;
    public AudioClip laterSound;
    public AudioClip letterOnly;
    public Color bgColor = Color.white;
    public Color laterColor = new Color(0, 0.83f, 1f, 1f);
}
