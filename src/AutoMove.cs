using UnityEngine;

public class AutoMove : MonoBehaviour
{

	public Vector3 translationSpeed;
	public Space space = Space.Self; // move coordinate system

	// Update is called once per frame
	void Update()
	{
		// Speed is in units per second along the axes of the chosen space.
		transform.Translate(translationSpeed*Time.deltaTime, space);
	}
}
