// Stand-in for Realistic Car Controller's car: drives forward from the Vertical axis; the handbrake brings it to a stop.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    const float Acceleration = 30f, Braking = 60f, MaxSpeed = 120f;

    /// <summary>0 released, 1 fully pulled.</summary>
    public float handbrakeInput;

    /// <summary>Km/h.</summary>
    public float speed { get; private set; }

    void FixedUpdate()
    {
        float throttle = Input.GetAxis("Vertical") * (1 - handbrakeInput);
        speed = Mathf.Clamp(speed + (throttle * Acceleration - handbrakeInput * Braking) * Time.fixedDeltaTime, 0, MaxSpeed);
        transform.position += transform.forward * (speed / 3.6f) * Time.fixedDeltaTime;
    }
}
