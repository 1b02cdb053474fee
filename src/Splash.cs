/*
 * Waits three seconds after start, then loads build scene 1.
 */
using UnityEngine;

public class Splash : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        Invoke("LoadNextScene", 3);    
	}

    void LoadNextScene()
    {
        Application.LoadLevel(1);
    }
}
