// Stand-in for Realistic Car Controller's car: drives forward from the Vertical axis and steers from the Horizontal axis, unless its body is kinematic; the handbrake brings it to a stop.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    const float Acceleration = 30f, Braking = 60f, MaxSpeed = 120f, SteerPerMetre = 5f;

    /// <summary>0 released, 1 fully pulled.</summary>
    public float handbrakeInput;

    /// <summary>Km/h.</summary>
    public float speed { get; private set; }

    void FixedUpdate()
    {
        // A kinematic body is held where it is: the car stands still.
        if (GetComponent<Rigidbody>().isKinematic)
        {
            speed = 0;
            return;
        }
        float throttle = Input.GetAxis("Vertical") * (1 - handbrakeInput);
        speed = Mathf.Clamp(speed + (throttle * Acceleration - handbrakeInput * Braking) * Time.fixedDeltaTime, 0, MaxSpeed);
        float metres = speed / 3.6f * Time.fixedDeltaTime;
        // As a car turns: by the distance driven, not on the spot.
        transform.Rotate(new Vector3(0, Input.GetAxis("Horizontal") * SteerPerMetre * metres, 0));
        transform.position += transform.forward * metres;
    }
}
