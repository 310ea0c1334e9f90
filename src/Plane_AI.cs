using UnityEngine;

/// <summary>
/// Unity adds an AIController when this is attached; the class itself does nothing.
/// </summary>
[RequireComponent (typeof (AIController))]
public class Plane_AI : MonoBehaviour {


	// Use this for initialization
	void Start () 
	{
		
	}
}
