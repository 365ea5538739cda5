/*
 * Moves the platform object at moveSpeed units per second through the points array in order,
 * looping back to the first point after the last.
 */
using UnityEngine;

public class MovingPlatformBehaviour : MonoBehaviour {

	// Public variables
	public GameObject platform;
	public float moveSpeed;


	// On selection variables
	private Transform currentPoint;
	public Transform[] points;
	public int pointSelection;

	void Start () {
		currentPoint = points[pointSelection];
	}
	
	void Update () {
		platform.transform.position = Vector3.MoveTowards(platform.transform.position, 
		currentPoint.position, Time.deltaTime * moveSpeed);

		if (platform.transform.position == currentPoint.position)
		{
			// With three points, index 2 becomes 3, which equals Length, so it wraps to 0.
			pointSelection++;

			if (pointSelection == points.Length)
			{
				pointSelection = 0;
			}

			currentPoint = points[pointSelection];
		}
	}
}
