/*
 * Draws the cockpit HUD in green while Show is set. It shows a centred crosshair, enemy markers, a
 * horizon line tilted with the aircraft's roll, a pitch ladder that scrolls with height, and the
 * current speed. Third and None modes draw nothing.
 */
using UnityEngine;

public class ModernIndicator : Indicator {
	
	public Texture2D HlineTexture;
	public Texture2D HlineStepTexture;
	
	// Draw GUI 2D on the HUD
	void OnGUI () {
		
		if (Show)
        {
			GUI.color = Color.green;
			
			switch(Mode)
			{
				case NavMode.Third:
					break;
	
				case NavMode.Cockpit:
					
					if(Crosshair_in)
						GUI.DrawTexture (new Rect (
							Screen.width/2 - Crosshair_in.width/2 + CrosshairOffset.x,
							Screen.height/2 - Crosshair_in.height/2 + CrosshairOffset.y,
						Crosshair_in.width,Crosshair_in.height), 
						Crosshair_in);

					DrawNavEnemy();
					Matrix4x4 wMat = GUI.matrix;
					// Rotating the GUI matrix around the screen centre by the z Euler angle tilts
					// the textures drawn next. The matrix saved just before is put back
					// afterwards, so the speed label stays upright.
					GUIUtility.RotateAroundPivot(gameObject.transform.rotation.eulerAngles.z,new Vector2(Screen.width/2,Screen.height/2)); 
					
					if(HlineTexture)
						GUI.DrawTexture(new Rect (Screen.width/2-HlineTexture.width/2,Screen.height/2-HlineTexture.height/2,HlineTexture.width,HlineTexture.height), HlineTexture); 
									
					if(HlineStepTexture)
						GUI.DrawTextureWithTexCoords(new Rect (Screen.width/2-HlineStepTexture.width/2,Screen.height/2-200,HlineStepTexture.width,400),
                                                     HlineStepTexture,
                                                     new Rect(1,gameObject.transform.position.y * 0.01f,1,5));

						// This runs whether or not HlineStepTexture is set, because the if covers
						// only the draw call.
						GUI.matrix = wMat;
					
					GUI.skin.label.alignment = TextAnchor.UpperLeft;
					// Shows the unformatted speed of the flight's rigidbody in units per second.
					GUI.Label(new Rect(Screen.width / 2 - 170, Screen.height / 2 - 150, 400, 30), flight.gameObject.GetComponent<Rigidbody>().velocity.magnitude.ToString());
                	
                break;
			
				case NavMode.None:
				break;


			}
          }
	}
}
