/*
 * When the player dies, shows the level-fail dialogue through the assigned GpUiManager.
 */
using UnityEngine;

public class PlayerDead : FlightOnDead
{
	public GpUiManager gpUiManager;
	public override void OnDead (GameObject killer)
	{
	
		gpUiManager.ShowLevelFailDialogue();
	}
}
