/*
 * Assigns render queue values to the renderer's shared materials once at start. The change affects
 * every renderer that shares those materials.
 */
using UnityEngine;

[AddComponentMenu("Effects/SetRenderQueue")]
[RequireComponent(typeof(Renderer))]
public class SetRenderQueue : MonoBehaviour
{
	public int[] queues;

	public int queue = 1;

	protected void Start()
	{
		if (!GetComponent<Renderer>() || !GetComponent<Renderer>().sharedMaterial || this.queues == null)
		{
			return;
		}
		GetComponent<Renderer>().sharedMaterial.renderQueue = this.queue;
		// Entries pair with materials by index up to the shorter array. A non-empty queues array
		// overrides the value set on the first material just above.
		for (int i = 0; i < this.queues.Length && i < GetComponent<Renderer>().sharedMaterials.Length; i++)
		{
			GetComponent<Renderer>().sharedMaterials[i].renderQueue = this.queues[i];
		}
	}
}
