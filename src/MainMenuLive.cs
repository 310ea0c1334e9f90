/*
 * Plays a timed menu scene: after 5 seconds the robot becomes the converter, and 3 seconds later
 * the jet and its camera replace both.
 */
using UnityEngine;
using System.Collections;

public class MainMenuLive : MonoBehaviour 
{
	public GameObject robot,converter,jet,robocam,jetcam;
	void Start () 
	{
		StartCoroutine(SceneStart());
	}

	IEnumerator SceneStart()
	{
		yield return new WaitForSeconds(5);
		robot.SetActive(false);
		converter.SetActive(true);
		yield return new WaitForSeconds(3);
		converter.SetActive(false);
		robocam.SetActive(false);
		jet.SetActive(true);
		jetcam.SetActive(true);
	}
}
