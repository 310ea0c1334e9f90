/*
 * Makes a trail's length pulse around 0.1. Every 0.1 seconds its time moves by 0.05, shrinking
 * while above 0.1 and growing while below it. Each coroutine starts the next through
 * showTrailEffect, so one runs at a time for the object's whole life.
 */
using UnityEngine;
using System.Collections;

public class TrailEffectManager : MonoBehaviour {

	TrailRenderer trailRender;

	bool isMoveUp;

	// Use this for initialization
	void Start () {
		trailRender = gameObject.GetComponent<TrailRenderer> ();
		showTrailEffect ();
	}

	void showTrailEffect()
	{
		if (isMoveUp) {
			StartCoroutine (showTrailNext ());
		} else {
			StartCoroutine (showTrailBack ());
		}
	}

	IEnumerator showTrailBack()
	{
		// From 0.3, for example, the time drops to 0.25, 0.2, 0.15 and on until it is no longer
		// above 0.1, then the direction flips.
		if (trailRender.time > 0.1f) {
			trailRender.time -= 0.05f;
		} else {
			isMoveUp = true;
		}
		yield return new WaitForSeconds (0.1f);
		showTrailEffect ();
	}

	IEnumerator showTrailNext()
	{
		if (trailRender.time < 0.1f) {
			trailRender.time += 0.05f;
		} else {
			isMoveUp = false;
		}
		yield return new WaitForSeconds (0.1f);
		showTrailEffect ();
	}

	// Update is called once per frame
	void Update () {
		
	}
}
