using UnityEngine;

public class ParalaxTexure : MonoBehaviour {

    public float speedX;
    public float speedY;

    Material mat;

	// Use this for initialization
	void Start () {
        mat = GetComponent<Renderer>().material;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        Vector2 oldOffset = mat.GetTextureOffset("_MainTex");
        oldOffset.x += speedX;
        oldOffset.y += speedY;
        mat.SetTextureOffset("_MainTex", oldOffset);     
    }
}
