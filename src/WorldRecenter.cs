using UnityEngine;

// Periodically refocus the world around the player. 
// This allows running around in a scene with less floating point loss of precision and jitter.

public class WorldRecenter : MonoBehaviour {

	[HideInInspector]
	public float worldRecenterTime = 0f;
	private Object[] objects;

	[Tooltip("Re-center objects if player moves further than this distance from scene origin (prevents floating point imprecision and model jitter in large scenes, but currently incompatible with navmesh and static objects).")]
	public	float	threshold	= 700.0f;
	[Tooltip("Refresh terrain to update tree colliders (can cause momentary hiccup on large terrains).")]
	public	bool	refreshTerrain	= true;

	void LateUpdate () {

		Vector3 position = gameObject.transform.position;
		// Only horizontal distance counts, and height is never shifted. A player at (800, 50, 0)
		// with threshold 700 moves every root by (-800, 0, 0).
		position.y = 0.0f;

		if (position.magnitude > threshold) {

			// Avoid re-entry due to child objects logging walls, snap points, etc. assuming this late-update hasn't been processed yet
			worldRecenterTime = Time.time;
			if (	worldRecenterTime + 0.2f * Time.timeScale > Time.time	) {
				objects = Object.FindObjectsOfType(typeof(Transform));
				foreach (Transform t in objects) {
					// Only root objects are moved, because children follow their parents.
					if (!t.parent && t.gameObject.layer != 14) {
						t.position = t.position - position;
					}

				}
				objects = Object.FindObjectsOfType(typeof(ParticleEmitter));
				foreach (ParticleEmitter p in objects) {
					// The particle array is read out and must be assigned back for the new
					// positions to apply.
					var particles = p.particles;
					for (var i=0;i < particles.Length; i++) {
						particles[i].position = particles[i].position - position;
					}
					p.particles = particles;
				}
				if (refreshTerrain && Terrain.activeTerrain) {
					TerrainData data = Terrain.activeTerrain.terrainData;
					// Reading and writing back an empty height block leaves every height unchanged
					// but makes the terrain refresh, which rebuilds its tree colliders at their
					// shifted place.
					var heights = data.GetHeights (0, 0, 0, 0);
					data.SetHeights (0, 0, heights);
				}
			}
		}

	}
}
