/*
 * Fires its action on mouse press, unlike ButtonScript, which fires on release.
 */
using UnityEngine;

public class ConnectingStarBtn : MonoBehaviour 
{	
	public UnityEngine.Events.UnityEvent ClicAction;
	
	void OnMouseDown()
	{			
		ClicAction.Invoke ();
	}
}
