/*
 * Thins out scene traffic by level: civilians are hidden at once on level 10, and after five
 * seconds a level-specific set of cars is disabled.
 */
using UnityEngine;
using System.Collections;

public class TrafficHandler : MonoBehaviour {
	public GameObject[] trafficCars;
	public GameObject[] civilians;

	void Start () {
		StartCoroutine (HandleTrafficCars ());
	}

	/// <summary>
	/// Per-level traffic thinning after a 5-second delay; the hard-coded indices require
	/// trafficCars to be at least that long.
	/// </summary>
	IEnumerator HandleTrafficCars(){
		// Runs before the wait, so on level 10 the civilians are gone from the first frame.
		if (GameConstants.currentLevel == 10) {
			for (int i = 0; i < civilians.Length; i++) {
				civilians [i].SetActive (false);
			}
		}

		yield return new WaitForSeconds (5);
		// Levels 0 and 9 keep only the first two cars, level 2 drops exactly those two, and levels
		// not listed keep every car.
		if (GameConstants.currentLevel == 0 || GameConstants.currentLevel == 9) {
           
                for (int i = 2; i < trafficCars.Length; i++) {
                    trafficCars [i].SetActive (false);
                }
            }
        

        else if (GameConstants.currentLevel == 4) {
            trafficCars[3].SetActive(false);
        }
		else if (GameConstants.currentLevel == 6) {
            // Disables indices 2, 3 and 4.
            for (int i = 2; i < 5; i++)
            {
                trafficCars[i].SetActive(false);

            }
        }
		else if (GameConstants.currentLevel == 2) {
            for (int i = 0; i < 2; i++)
            {
                trafficCars[i].SetActive(false);

            }
        }
        else if (GameConstants.currentLevel == 16) {
            trafficCars[2].SetActive(false);
        }
    }
}
