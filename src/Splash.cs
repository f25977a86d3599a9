/*
 * Loads the scene at build index 1 one second after Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("LoadScene", 1);
	}

    void LoadScene()
    {
        SceneManager.LoadScene(1);
    }

}
