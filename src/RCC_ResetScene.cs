/*
 * Reloads the active scene by its build index when R is released, which restarts the current level
 * from its initial state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RCC_ResetScene : MonoBehaviour {

    public RCC_ResetScene() { }

    void Update() {

        ///////////////////////////////////////////////
        ///////////////// UPDATE SCENE ////////////////
        ///////////////////////////////////////////////

        if (Input.GetKeyUp (KeyCode.R))
            SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);

    }

}
