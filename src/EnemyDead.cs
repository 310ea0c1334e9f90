/*
 * Death handler for enemies: when the killer object has a PlayerController on itself or a child,
 * the kill is reported to GamePlayManager before the base handling runs.
 */
using UnityEngine;

public class EnemyDead : FlightOnDead 
{
	public int ScoreAdd = 250;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public override void OnDead (GameObject killer)
	{
		Debug.Log("Yes before in dead ***********");

		if(killer)
		{
			Debug.Log("Yes before ***********");
			if(killer.GetComponentInChildren<PlayerController>())
			{
				GamePlayManager.EnemyDied();
				Debug.Log("Yes");
			}
		}
		
		base.OnDead(killer);
		Debug.Log("Yes after ***********");

	}
}
