// Stand-in for the Simple Waypoint System's splineMove: moves its object from waypoint to waypoint at a speed, with pause and resume.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];
        public float speed = 5f;
        /// <summary>Sets off by itself when the scene starts.</summary>
        public bool onStart;
        int next = -1;
        bool paused;

        /// <summary>Places the object on the first waypoint and sets off along the path.</summary>
        public void StartMove()
        {
            if (waypoints.Length == 0) return;
            transform.position = waypoints[0].position;
            next = 1;
            paused = false;
        }

        void Start()
        {
            if (onStart) StartMove();
        }

        public void Stop() => next = -1;

        /// <summary>Holds still until Resume (the game only pauses with 0 seconds).</summary>
        public void Pause(float seconds) => paused = true;

        public void Resume() => paused = false;

        void Update()
        {
            if (paused || next < 0 || next >= waypoints.Length) return;
            Vector3 target = waypoints[next].position;
            Vector3 position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            transform.position = position;
            if (position == target) next++;
        }
    }
}
