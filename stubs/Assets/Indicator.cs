// Stand-in for the flight kit's HUD indicator: crosshair settings, the cockpit cameras and a marker label for each enemy.
using System;
using UnityEngine;

public enum NavMode { Third, Cockpit, None }

public class Indicator : MonoBehaviour
{
    public bool Show = true;
    public NavMode Mode;
    public Texture2D Crosshair_in;
    public Vector2 CrosshairOffset;
    public Camera[] CockpitCamera = new Camera[0];
    [HideInInspector]
    public FlightSystem flight;

    void Start()
    {
        if (!flight) flight = GetComponent<FlightSystem>();
    }

    /// <summary>Labels each active Enemy where it lies ahead of this object, pressed to the screen's edge when off screen.</summary>
    public void DrawNavEnemy()
    {
        float w = Screen.width / 2f, h = Screen.height / 2f;
        foreach (GameObject enemy in Loop.Objects)
        {
            if (!enemy.CompareTag("Enemy") || !enemy.activeInHierarchy) continue;
            Vector3 d = Quaternion.Inverse(transform.rotation) * (enemy.transform.position - transform.position);
            float depth = Math.Max(d.z, 0.01f);
            float x = Mathf.Clamp(w + w * d.x / depth, 0, Screen.width - 100), y = Mathf.Clamp(h - h * d.y / depth, 0, Screen.height - 20);
            GUI.Label(new Rect(x, y, 100, 20), "[" + enemy.name + "]");
        }
    }
}
