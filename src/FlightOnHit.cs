/*
 * On a collision with an object tagged with any entry in Tag, or with AirportTag, this applies
 * damage through the DamageManager on this object and plays one random hit sound.
 */
using UnityEngine;

public class FlightOnHit : MonoBehaviour {
	
	public AudioClip[] SoundOnHit;
	public string[] Tag = { "Scene" };
	public string AirportTag = "Airport";
	public int Damage = 30;

	void OnCollisionEnter(Collision collision) { 
		
		bool hit=false;

		for(int i=0; i<Tag.Length; i++)
		{
			if(collision.gameObject.tag == Tag[i])
			  	hit=true;

			if(collision.gameObject.tag == AirportTag)
			 	hit=true;
		}
		
		if(hit)
		{
			if(collision.gameObject.CompareTag(AirportTag))
			{
					// Touching the airport deals 51000 damage instead of Damage.
					GetComponent<DamageManager>().ApplyDamage(51000f,collision.gameObject);
			}
			else 
			    GetComponent<DamageManager>().ApplyDamage(Damage,collision.gameObject);

				if(SoundOnHit.Length>0)
					AudioSource.PlayClipAtPoint(SoundOnHit[Random.Range(0,SoundOnHit.Length)], transform.position);

		}
	}
}
