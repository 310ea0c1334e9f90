// Stand-in for the flight kit's plane and views: FlightSystem flies its object forward, FlightView switches cameras, AIController is a plain behaviour.
using System.Collections.Generic;
using UnityEngine;

public class FlightSystem : MonoBehaviour
{
    /// <summary>World units a second, along the object's forward.</summary>
    public float Speed = 50f;
    public WeaponController WeaponControl;

    void Start()
    {
        if (!WeaponControl) WeaponControl = GetComponent<WeaponController>();
    }

    void FixedUpdate()
    {
        Rigidbody body = GetComponent<Rigidbody>();
        if (body) body.velocity = transform.forward * Speed;
        else transform.position += transform.forward * Speed * Time.fixedDeltaTime;
    }
}

public class FlightView : MonoBehaviour
{
    readonly List<GameObject> cameras = new List<GameObject>();
    int current = -1;

    public void AddCamera(GameObject cam) => cameras.Add(cam);

    /// <summary>Activates the next camera added, deactivating the others.</summary>
    public void SwitchCameras()
    {
        if (cameras.Count == 0) return;
        current = (current + 1) % cameras.Count;
        for (int i = 0; i < cameras.Count; i++)
            if (cameras[i]) cameras[i].SetActive(i == current);
    }
}

public class AIController : MonoBehaviour { }
