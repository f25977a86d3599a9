/*
 * Scales a sprite button down while it is pressed and fires ClicAction on a release over it,
 * optionally locking itself after one click.
 */
using UnityEngine;
using System;

public class ButtonScript : MonoBehaviour {
    
    public UnityEngine.Events.UnityEvent ClicAction;
    
    [Header("Action params")]
    public static bool isSimpleButtonPressed;
    public bool OneKlickBtn = true;
    public bool isLocked=false;
    public float downpospoint = 0.1f;
    Vector3 prevScale;


    // Use this for initialization
    void Start()
    {
        
    }

    void OnMouseUp()
    {
        // A release always schedules the flag reset, even on a locked button.
        Invoke("ClearState", 0.03f);

        if (isLocked)
            return;

        transform.localScale = prevScale;        
    }

    void OnMouseUpAsButton()
    {
        Invoke("ClearState", 0.03f);
        
        if (isLocked)
            return;
        
        transform.localScale = prevScale;
        ClicAction.Invoke();

        // A one-click button stays inert until BtnUnLocked is called.
        if (OneKlickBtn)
        {
            BtnLocked();
        }
    }

    void OnMouseDown()
    {
        isSimpleButtonPressed = true;

        if (isLocked)
            return;

        prevScale = transform.localScale;
        // prevScale is stored first so the release can restore the exact size.
        transform.localScale -= Vector3.one * downpospoint;      
    }

    void ClearState()
    {
        isSimpleButtonPressed = false;
    }
   
    void Unfreez()
    {
        print("Unfreez");
        isLocked = false;
    }

    public void BtnLocked()
    {
        isLocked = true;
    }


    public void BtnUnLocked()
    {
        isLocked = false;
    }


    void TestAct()
    {
        Debug.Log("Testik");
    }

    // Update is called once per frame
    void Update () {
	}
}
