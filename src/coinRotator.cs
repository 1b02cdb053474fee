using UnityEngine;

public class coinRotator : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // One degree per frame, so spin speed follows frame rate.
        transform.Rotate(0f, 1f, 0f);
    }
}
