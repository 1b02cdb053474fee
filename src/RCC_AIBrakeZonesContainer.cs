/*
 * Holds a list of brake zone transforms and, in the editor, draws each one as a translucent red
 * box the size of its BoxCollider.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zones Container")]
public class RCC_AIBrakeZonesContainer : MonoBehaviour {

    //	BRAKE ZONES CONTAINER.	//

	public RCC_AIBrakeZonesContainer () {}
	public List<Transform> brakeZones = new List<Transform> ();

	private void OnDrawGizmos () {
		
		for (int i = 0; i < brakeZones.Count; i++) {

            // Using the zone's matrix lets DrawCube at the origin follow the zone's position,
            // rotation and scale. Each listed transform needs a BoxCollider.
            Gizmos.matrix = brakeZones[i].transform.localToWorldMatrix;
            Gizmos.color = new Color(1.0f, 0.0f, 0.0f, 0.25f);
            Vector3 size = brakeZones[i].GetComponent<BoxCollider>().size;
            Gizmos.DrawCube(Vector3.zero, size);

        }

	}

}
