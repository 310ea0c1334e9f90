/*
 * Routes player input to weapons. The rocket and bullet buttons pick a weapon and set a flag;
 * while the flag is set and the controller is active, the current weapon launches every frame.
 * Camera switching is passed to the scene's FlightView.
 */
using UnityEngine;

[RequireComponent (typeof (FlightSystem))]
public class PlayerController : MonoBehaviour {
	
	private FlightSystem flight;
	private FlightView View;
	public bool Active = true;
	private WeaponController weaponhandler;
	bool shouldShoot;
	
	
	void Start () 
	{
		flight=GetComponent<FlightSystem>();
		weaponhandler = GetComponent<WeaponController>();
		View = (FlightView)FindObjectOfType(typeof (FlightView));
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!flight || !Active) return;
		
		Controller();
	}
	
	void Controller()
	{
		// Firing repeats each frame until a button is called with false.
		if(shouldShoot)
		{
			Debug.Log("hdiashdskabsdak.bck");
			flight.WeaponControl.LaunchWeapon();
		}
	}

	public void Fire(bool should)
	{
	}

	public void SwitchCamera()
	{
		if(View)
			View.SwitchCameras();
	}

	/// <summary>
	/// This needs the WeaponController that was looked up in Start.
	/// </summary>
	public void RocketButton(bool should)
	{
		weaponhandler.RocketFire();
		shouldShoot = should;
	}

	public void BulletButton(bool should)
	{
		weaponhandler.BulletFire();

		shouldShoot = should;
	}
}
