using UnityEngine;

public class Rotate : MonoBehaviour {

	private Vector3 angle;

	void Start(){
		// Starting from the current angles keeps the initial x and z tilt; only y is advanced
		// afterwards.
		angle = transform.eulerAngles;
	}

	// Update is called once per frame
	void Update () {
		// Scaled by frame time, so the spin is 100 degrees per second at any frame rate.
		angle.y += Time.deltaTime * 100;
		transform.eulerAngles = angle;
	}
}
