/*
 * Moves this object to the target each frame and scales only y by height. Without a target it
 * finds the Player-tagged object and follows it from the next frame.
 */
using UnityEngine;

public class SmoothFollowTarget : MonoBehaviour
{
	public Transform target;
	public float height = 1f;

	void Update ()
	{
		if (target == null){
			target = GameObject.FindGameObjectWithTag("Player").transform;
			return;
		}
		else{
			transform.position = new Vector3(target.position.x, target.position.y * height, target.position.z);
		}
	}
}
