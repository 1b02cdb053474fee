using UnityEngine;

/// <summary>
/// Points at the checkpoint manager's object; hidden when game mode is 2.
/// </summary>
public class arrow : MonoBehaviour
{
    private Transform target; 

    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.GetInt("GameMode") == 2)    {                
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(PlayerPrefs.GetInt("GameMode") != 2)
        {
            // The first frame only looks up the target; turning toward it starts the frame after.
            if (target == null)                
                target = FindObjectOfType<CheckPointsManager>().transform;                                     
           
            else            
                transform.LookAt(target);                   
        }
        
    }
}
