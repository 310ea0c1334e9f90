/*
 * Moves a projectile each physics step and destroys it after Lifetime seconds.
 */
using UnityEngine;

public class MoverBullet : WeaponBase
{
	public int Lifetime;
	public float Speed = 80.0f;
	public float SpeedMax = 80;
	public float SpeedMult = 1;
	Rigidbody rigidBody;
	
	// Use this for initialization
	void Start () 
	{
		rigidBody = GetComponent<Rigidbody>();
		Destroy (gameObject, Lifetime);
	}
	

	void FixedUpdate ()
	{
		if(!rigidBody) return;

		// A non-rigidbody projectile is driven forward at Speed. Otherwise the projectile turns to
		// face its current velocity.
		if (!RigidbodyProjectile)
			rigidBody.velocity = transform.forward * Speed;
		else
		    if(rigidBody.velocity.normalized!=Vector3.zero)
			transform.forward = rigidBody.velocity.normalized;
		

		// Speed grows by SpeedMult per second until it reaches SpeedMax.
		if(Speed<SpeedMax)
		   Speed+=SpeedMult*Time.fixedDeltaTime;
	}
}
