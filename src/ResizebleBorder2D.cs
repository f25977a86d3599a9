using UnityEngine;

public class ResizebleBorder2D : MonoBehaviour {
    public Transform r;
    public Transform l;

    public static ResizebleBorder2D instance;
    
    // Use this for initialization
    void Awake () {
        instance = this;
        Align();		
	}
	
    void Align()
    {
        // Keeps X scale equal to Y scale times the aspect ratio: Y 10 at 16:9 gives X about 17.8.
        // It reruns every physics step to follow resizes.
        transform.localScale = new Vector3(transform.localScale.y * ((float)Screen.width / Screen.height), transform.localScale.y, transform.localScale.z);
    }

	// Update is called once per frame
	void FixedUpdate () {
        Align();
    }
}
