/*
 * Spawns Num copies of Prefab around this position when it starts. Each copy is destroyed after
 * LifeTimeObject seconds, resized, and given a random push if it has a rigidbody. One random sound
 * plays first.
 */
using UnityEngine;


public class ExplosionObject : MonoBehaviour {
	public Vector3 Force;
	public GameObject Prefab;
	public int Num;
	public AudioClip[] Sounds;
	public bool RandomScale = false;
	public int Scale = 20;
	public float LifeTimeObject = 2;

	// Use this for initialization
	void Start () 
	{
		if(Sounds.Length>0)
		 	AudioSource.PlayClipAtPoint(Sounds[Random.Range(0,Sounds.Length)], transform.position);
		
		if(Prefab)
		for(int i=0; i<Num; i++)
		{
			// Integer Random.Range excludes its maximum, so offsets run from -1.0 to 0.9 on x and
			// z and from -1.0 to 1.9 on y, which places the pieces mostly above.
			Vector3 pos=new Vector3(
			Random.Range(-10,10),
			Random.Range(-10,20),
			Random.Range(-10,10))/10;

			GameObject part=Instantiate(Prefab,transform.position+pos,transform.rotation);
			Destroy(part,LifeTimeObject);
		
			float ScaleF=Scale;
			if(RandomScale)
				ScaleF=Random.Range(1,Scale);
			
			if(ScaleF>0)
				part.transform.localScale=new Vector3(ScaleF,ScaleF,ScaleF);	
			
			if(part.GetComponent<Rigidbody>())
			{
				Vector3 fv=new Vector3(
				Random.Range(-Force.x,Force.x),
				Random.Range(-Force.y,Force.y),
				Random.Range(-Force.z,Force.z));
			
				part.GetComponent<Rigidbody>().AddForce(fv);
			}
		}
	}
}
