// Stand-in for Simple Waypoint System (SWS), the waypoint path asset: a path of waypoint
// Transforms, and a mover that walks its transform along them at its speed.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed;
        int index = -1;
        bool paused;
        float resumeAt;

        public void StartMove()
        {
            index = 0;
            paused = false;
        }

        // Zero seconds pauses until Resume.
        public void Pause(float seconds)
        {
            paused = true;
            resumeAt = seconds > 0 ? Time.time + seconds : float.MaxValue;
        }

        public void Resume()
        {
            paused = false;
        }

        public void Stop()
        {
            index = -1;
        }

        public void ChangeSpeed(float value)
        {
            speed = value;
        }

        void Update()
        {
            if (paused && Time.time >= resumeAt)
                paused = false;
            if (index < 0 || paused)
                return;

            Vector3 to = pathContainer.waypoints[index].position - transform.position;
            float step = speed * Time.deltaTime;
            if (to.magnitude > step)
            {
                transform.position = transform.position + to.normalized * step;
                return;
            }

            transform.position = pathContainer.waypoints[index].position;
            if (++index == pathContainer.waypoints.Length)
                index = -1;
        }
    }
}
