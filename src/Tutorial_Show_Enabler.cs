/*
 * Hides itself at start once the Tutorial_Done preference equals 1. Otherwise, a PlayerCar
 * entering its trigger freezes the car's physics and starts the button animation.
 */
using UnityEngine;

public class Tutorial_Show_Enabler : MonoBehaviour {
	public GameObject transformButton;
	public GameObject car;

	void Start(){
			if (PlayerPrefs.GetInt ("Tutorial_Done", 0) == 1) {
			gameObject.SetActive (false);
		}
	}
	void OnTriggerEnter(Collider col){

		if (col.transform.root.CompareTag ("PlayerCar")) {
			car.GetComponent<Rigidbody> ().isKinematic = true;
			transformButton.GetComponent<Animator> ().enabled = true;
		}
	}

}
