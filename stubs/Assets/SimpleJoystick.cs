// Stand-in for CN Controls' on-screen joystick: its movement follows the Horizontal and Vertical axes that the host holds.
using UnityEngine;

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour
    {
        public float horizontalJoyStick_Movement, verticalJoyStick_Movement;

        void Update()
        {
            horizontalJoyStick_Movement = Input.GetAxis("Horizontal");
            verticalJoyStick_Movement = Input.GetAxis("Vertical");
        }
    }
}
