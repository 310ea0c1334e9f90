using UnityEngine;

// Destroy GameObeject a certain time after
public class DeadTime : MonoBehaviour {
	public float LifeTime=3;
	
	// Use this for initialization
	void Start () {
		// Destroys the object LifeTime seconds after Start.
		Destroy(gameObject,LifeTime);
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
