/*
 * Connect-the-dots popup built from the outline of a letter sprite. StartGame shows the sprite
 * faintly and places hidden stars along a fresh PolygonCollider2D outline. Stars are revealed one
 * at a time, starting from the last; each press on starBtn advances to the next star and extends
 * the drawn line. After the first star in the list is pressed, CopleteAnimation spins the stars,
 * shows the full sprite and plays the letter sound. Hide destroys the stars and has to run between
 * games, because StartGame appends to the same list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConnectPoints : PopupBase
{
    public GameObject pointPrefab;
    public SpriteRenderer[] additionalSprites;
    public SpriteRenderer mainSprite;
    public Transform starBtn;
    public LineRenderer lineRenderer;
    public GameObject tutorialHand;

    List<Animator> stars = new List<Animator>();
    int curStarIndex;

    float minDist = 0.7f;
    // Use this for initialization
    public void StartGame(Sprite sprite)
    {
        mainSprite.sprite = sprite;
        mainSprite.color = new Color(0,0,0,0.03f);
        foreach (SpriteRenderer spr in additionalSprites)
        {
            spr.sprite = sprite;
            spr.gameObject.SetActive(false);
        }
        InitStars();

        // Stars are visited from the end of the list back to index 0.
        curStarIndex = stars.Count - 1;

        starBtn.gameObject.SetActive(true);
        stars[curStarIndex].gameObject.SetActive(true);

        // Vector3.back places the button one unit lower on z than its star.
        starBtn.position = stars[curStarIndex].transform.position + Vector3.back;
        tutorialHand.transform.position = starBtn.position + Vector3.one * 0.4f;
        tutorialHand.SetActive(true);

        SoundsController.instance.ResetPitch("Star");

        ClearLine();
    }

    void InitStars()
    {
        Vector3 previusePoint = Vector3.zero;
        // Replacing the collider makes Unity generate a new outline from the sprite just assigned.
        Destroy(mainSprite.gameObject.GetComponent<PolygonCollider2D>());
        PolygonCollider2D collider = mainSprite.gameObject.AddComponent<PolygonCollider2D>();

        foreach (Vector2 p in collider.points)
        {
            // Outline points are scaled by the object's local scale and used as world positions. A
            // point is kept only if it lies farther than minDist from the previous kept star.
            Vector3 v = new Vector3(p.x * collider.transform.localScale.x, p.y * collider.transform.localScale.y, 0);
            if (Vector3.Distance(previusePoint, v) > minDist)
            { 
                GameObject newStar = Instantiate(pointPrefab);
                stars.Add(newStar.GetComponent<Animator>());
                newStar.transform.position = v;
                previusePoint = newStar.transform.position;
                newStar.SetActive(false);
            }
        }      
    }

    void ClearLine()
    {
        lineRenderer.SetVertexCount(0);
    }

    void DrawLine()
    {
        // The line is drawn only once at least two stars are done: with 10 stars and current index
        // 6, stars 7 to 9 give three points.
        if (stars.Count - curStarIndex - 1 > 1)
        {
            Vector3[] linePoints = new Vector3[stars.Count - curStarIndex - 1];
            linePoints[0] = stars[curStarIndex + 1].transform.position;
            int counter = 1;
            for (int i = curStarIndex + 2; i < stars.Count; i++)
            {
                linePoints[counter] = stars[i].transform.position;
                counter++;
            }
            lineRenderer.SetVertexCount(linePoints.Length);
            lineRenderer.SetPositions(linePoints);
        }
    }

    public void OnStarPressed()
    {
        tutorialHand.SetActive(false);

        SoundsController.instance.Play("Star", true);
        

        stars[curStarIndex].Play("stop");
        curStarIndex--;
        if (curStarIndex < 0)
        {
            starBtn.gameObject.SetActive(false);
            StartCoroutine("CopleteAnimation");
        }
        else
        {
            stars[curStarIndex].gameObject.SetActive(true);
            starBtn.position = stars[curStarIndex].transform.position + Vector3.back;

            DrawLine();
        }
    }

    IEnumerator CopleteAnimation()
    {
        SoundsController.instance.Play("Tada", false);
        foreach (Animator anim in stars)
        {
            anim.Play("rotate");
            print(anim.name);
            yield return new WaitForSeconds(0.1f);
        }

        // The full sprite grows from half size to full size over one second and is given an opaque
        // fixed color.
        mainSprite.transform.localScale = Vector3.one * 0.5f;
        iTween.ScaleTo(mainSprite.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 1));
        mainSprite.gameObject.SetActive(true);

        mainSprite.color = new Color(0.02352941f, 0.6392157f, 0.0f, 1);


        foreach (SpriteRenderer spr in additionalSprites)
        {
            spr.gameObject.SetActive(true);
        }

        SoundsController.instance.GetSound("Letter").clip = Model.instance.laters[Model.instance.LastLeter].letterOnly;
        SoundsController.instance.GetSound("Letter").Play();

        lineRenderer.SetVertexCount(0);
    }

    public override void Hide()
    {
        foreach (Animator an in stars)
        {
            Destroy(an.gameObject);
        }
        stars.Clear();

        base.Hide();
    }
}
