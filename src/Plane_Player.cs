using UnityEngine;


/// <summary>
/// Unity adds a PlayerManager when this is attached; the class itself does nothing.
/// </summary>
[RequireComponent (typeof (PlayerManager))]
public class Plane_Player : MonoBehaviour {


	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
