/*
 * On spawn, plays one random clip if any are set, then pushes outward every rigidbody whose
 * collider lies within Radius of this position.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	public int Force;
	public int Radius;
	public AudioClip[] Sounds;

	// Use this for initialization
	void Start () 
	{
		Vector3 explosionPosition = transform.position;
		
       	Collider[] colliders = Physics.OverlapSphere(explosionPosition, Radius);
		
		if(Sounds.Length>0)
		  	AudioSource.PlayClipAtPoint(Sounds[Random.Range(0,Sounds.Length)], transform.position);

        foreach (Collider hit in colliders)
		{
            // The 3.0 upward modifier also throws bodies upward.
            if (hit.GetComponent<Rigidbody>())   
            hit.GetComponent<Rigidbody>().AddExplosionForce(Force, explosionPosition, Radius, 3.0f);
        }
	}
}
