/*
 * Caches the sibling Indicator and PlayerController in Awake, so other scripts can read them from
 * Start onward. It then registers each non-null cockpit camera with the scene's FlightView.
 */
using UnityEngine;

[RequireComponent (typeof (PlayerController))]
[RequireComponent (typeof (Indicator))]
public class PlayerManager : MonoBehaviour {
	[HideInInspector]
	public PlayerController PlayerControl;
	[HideInInspector]
	public Indicator Indicate;

	void Awake () 
	{
		Indicate=GetComponent<Indicator>();
		PlayerControl=GetComponent<PlayerController>();
	}
	

	void Start()
	{
		FlightView View = (FlightView)FindObjectOfType(typeof (FlightView));

		if(Indicate.CockpitCamera.Length>0)
		for(int i=0; i< Indicate.CockpitCamera.Length; i++)
		 if(Indicate.CockpitCamera[i]!=null)
				View.AddCamera(Indicate.CockpitCamera[i].gameObject);		
	}
}
