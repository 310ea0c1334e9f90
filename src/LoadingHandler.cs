/*
 * Fades a loading overlay out, lowering its alpha by alphaDecreaseAmount every 0.05 seconds until
 * alpha reaches zero or below.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadingHandler : MonoBehaviour 
{
	#region Members
	public Image LoadingLayer;
	public float  alphaDecreaseAmount;
	#endregion

	#region MonoBehaviour CallBacks
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(LoadIt());
	}
	#endregion

	#region Loading
	private IEnumerator LoadIt()
	{
		// The step must be positive for the fade to end.
		while(LoadingLayer.color.a > 0)
		{
			Color temp = LoadingLayer.color;
			temp.a = (temp.a - alphaDecreaseAmount);
			LoadingLayer.color = temp;
			yield return new WaitForSeconds(0.05f);
		}
	}
	#endregion
}
