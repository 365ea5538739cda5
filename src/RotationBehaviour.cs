/*
 * Spins the object about its Y axis at 45 × rotationSpeed degrees per second and bobs it up and
 * down.
 */
using UnityEngine;

public class RotationBehaviour : MonoBehaviour {
	[SerializeField] private int rotationSpeed;

	[SerializeField] private int bobbingSpeed;

	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0.0f, 45.0f, 0.0f) * Time.deltaTime * rotationSpeed);

        // The sine acts as a velocity, so height swings ±1/bobbingSpeed around a centre. For
        // example, bobbingSpeed 2 gives ±0.5.
        transform.Translate(new Vector3(0,Mathf.Sin(Time.time * bobbingSpeed),0) * Time.deltaTime);
	}

}
