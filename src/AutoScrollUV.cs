using UnityEngine;

public class AutoScrollUV : MonoBehaviour {

	public float speedX;
	public float speedY;

	private Renderer quadRenderer;
	
	// Offsets for the x / y co-ords
	Vector2 offset = Vector2.zero;

	// Setup variables
	void Awake() {
		// Get the renderer for the quad object, since that's
		// what we are using for our background
		quadRenderer = this.GetComponent<Renderer>();
	}

	/// <summary>
	/// Runs once per physics step, so speedX and speedY are UV units per second.
	/// </summary>
	void FixedUpdate () {
		
		// Returns the elapsed time since the last FixedUpdate() 
		float timeElapsed = Time.fixedDeltaTime;

		// ScrollValues PER SECOND
		// Times all with delta time, so it is always a constant value

		// Mathf.Repeat = Loops the value t, so that it is never larger than length and never smaller than 0.
		// http://docs.unity3d.com/ScriptReference/Mathf.Repeat.html
		float xScroll = Mathf.Repeat (timeElapsed * speedX, 1);
		// Repeat wraps only this step's increment, not the running offset.
		float yScroll = Mathf.Repeat (timeElapsed * speedY, 1);

		// At speedX 0.5 and a 0.02 s step, offset.x grows by 0.01 per step.
		offset.x += xScroll;
		offset.y += yScroll;
		// 1 = 100% (Full UV range) 
		if ( offset.x >= 1)
		{
			// Resets to 0 rather than subtracting 1, so 0.99 plus 0.02 becomes 0, not 0.01.
			offset.x = 0;
		}
		if ( offset.y >= 1)
		{
			offset.y = 0;
		}

		// apply the calculated offset at they are
		quadRenderer.material.mainTextureOffset = offset;
	}
}
