/*
 * Snaps the object's x to the left or right border marker of ResizebleBorder2D plus offsetX at
 * start; with isDebug set, selecting it in the editor aligns it to centerTarget instead.
 */
using UnityEngine;

public class AlignOnStart : MonoBehaviour {

	public enum Side { L, R }
	public Side side;
	public Transform centerTarget;
	public float offsetX;
    public bool isDebug;

	// Use this for initialization
	void Start () {
		transform.position = new Vector3 ((side == Side.L ? ResizebleBorder2D.instance.l.position.x : ResizebleBorder2D.instance.r.position.x) + offsetX,
			transform.position.y, transform.position.z);
	}

    private void OnDrawGizmosSelected()
    {
        if (!isDebug)
            return;
        
        transform.position = new Vector3(centerTarget.position.x + offsetX,
            transform.position.y, transform.position.z);
    }
}
