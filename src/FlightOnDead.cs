/*
 * Base death handler; OnDead does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class FlightOnDead : MonoBehaviour 
{
	void Start () 
	{
	}
	
	
	public virtual void OnDead (GameObject killer)
    {
		
	}
}
