using System.Collections;
using UnityEngine ;

public class REmitter : MonoBehaviour {
	// public variables
	public int minSec = 1;
	public int maxSec = 12;
	
	// private variables
	private ParticleSystem pS;
	private bool isReady;
	
	void Start() {
		// getting particle system
		pS = GetComponent<ParticleSystem>();
		
		// starting coroutine
		StartCoroutine(Timer());

		// invoking holder to start our coroutine after it was finished
		InvokeRepeating("Holder", 0, 1.5f);
	}

	/// <summary>
	/// Plays for minSec to maxSec-1 whole seconds (the integer Random.Range excludes the max), then
	/// rests for another random span in that range.
	/// </summary>
	IEnumerator Timer(){
		// set isReady by default
		isReady = false;

		// play particle by default
		pS.Play(true);

		// wait minSec and maxSec
		yield return new WaitForSeconds(Random.Range(minSec, maxSec));
		
		// stop playing
		pS.Stop(true);
		
		// wait minSec and maxSec
		yield return new WaitForSeconds(Random.Range(minSec, maxSec));

		// it's time to start again
		isReady = true;
	}

	/// <summary>
	/// Polled every 1.5 s; a new cycle starts only after the rest ends.
	/// </summary>
	void Holder(){
		// start coroutine if it was finished
		if(isReady){
			// recursive, looping
			StartCoroutine(Timer());
		}
	}
}
