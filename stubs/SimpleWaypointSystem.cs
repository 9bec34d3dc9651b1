// Stand-in for the waypoint path asset (SWS): a path of waypoints, and a mover that walks it in straight lines, looping.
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
		public int startPoint;
		public float speed = 5f;
		int next = -1;

		public void StartMove()
		{
			transform.position = pathContainer.waypoints[startPoint].position;
			next = (startPoint + 1) % pathContainer.waypoints.Length;
		}

		public void ChangeSpeed(float value) => speed = value;

		public void Stop() => next = -1;

		void Update()
		{
			if (next < 0)
			{
				return;
			}
			Vector3 target = pathContainer.waypoints[next].position, way = target - transform.position;
			float step = speed * Time.deltaTime;
			if (way.magnitude <= step)
			{
				transform.position = target;
				next = (next + 1) % pathContainer.waypoints.Length;
			}
			else
			{
				transform.position += way.normalized * step;
			}
		}
	}
}
