using UnityEngine;

public class AutoRotate : MonoBehaviour
{

	public Vector3 rotationSpeed;

	private Transform trans;
	// Use this for initialization
	void Awake()
	{
		trans = transform;
	}

	// Update is called once per frame
	void FixedUpdate()
	{
		// Runs on the physics step; rotationSpeed is degrees per second on each axis.
		trans.Rotate(rotationSpeed*Time.fixedDeltaTime);
	}
}
