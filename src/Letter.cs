/*
 * A grid tile that fills itself from Model.laters at its index, switches between text and picture,
 * and opens its letter when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Letter : MonoBehaviour
{
    
    public Text text;
    public int index;
    public Image image;
    public Transform imageBG;

    // Use this for initialization
    void Awake()
    {
        // index must be set before Awake runs; AlphabetController sets it on the prefab ahead of
        // Instantiate.
        text.text = Model.instance.laters[index].laterStr;
        if (Model.instance.laters[index].laterImage != null) 
        {
            image.sprite = Model.instance.laters[index].laterImage;
        }
        else
        {
            imageBG.gameObject.SetActive(false);
        }

        ShowText();
    }

    private void OnMouseDown()
    {
        AlphabetController.instance.ShowBigLater(index);    
    }

    public void ShowImage()
    {
        // Letters without a picture keep the text-only tile.
        if (Model.instance.laters[index].laterImage == null)
            return;

        iTween.ScaleTo(imageBG.gameObject, iTween.Hash("y", 1, "time", 0.2f));
        image.gameObject.SetActive(true);
    }

    public void ShowText()
    {
        if (Model.instance.laters[index].laterImage == null)
            return;

        image.gameObject.SetActive(false);
        // Collapses the picture background vertically over 0.2 seconds.
        iTween.ScaleTo(imageBG.gameObject, iTween.Hash("y", 0, "time", 0.2f));
    }
}
