/*
 * Halts a spline-driven car and its wheel animations while a Player- or Enemy-tagged collider is
 * inside this trigger, and resumes both when one leaves.
 */
using UnityEngine;

public class TrafficController : MonoBehaviour {

	public SWS.splineMove car;
	public Animation[] wheelAnims;

	void OnTriggerEnter(Collider other){
		if (other.tag.Equals ("Player") || other.tag.Equals("Enemy")) {
			car.Pause (0);
			for (int i = 0; i < wheelAnims.Length; i++) {
				wheelAnims [i].Stop ();
			}
		}
	}

	/// <summary>
	/// Repeats every physics step, so if two objects are inside and one leaves, the car pauses
	/// again on the next step.
	/// </summary>
	void OnTriggerStay(Collider other){
		if (other.tag.Equals ("Player") || other.tag.Equals("Enemy")) {
			car.Pause (0);
			for (int i = 0; i < wheelAnims.Length; i++) {
				wheelAnims [i].Stop ();
			}
		}
	}

	void OnTriggerExit(Collider other){
		if (other.tag.Equals ("Player") || other.tag.Equals("Enemy")) {
			car.Resume ();
			for (int i = 0; i < wheelAnims.Length; i++) {
				wheelAnims [i].Play ();
			}
		}
	}
}
