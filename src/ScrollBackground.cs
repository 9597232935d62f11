/*
 * Scrolls a background downward through its Rigidbody2D and wraps it upward once it has moved a
 * full height below zero. This lets two copies one height apart loop without a gap.
 */
using UnityEngine;

public class ScrollBackground : MonoBehaviour {

	public SpriteRenderer backgroundRenderer;

	[Range(0.1f, 10f)]
	public float				speed		= 0.5f;

	private Rigidbody2D 		rb2d;

	private Transform 			_thisTrans;
	private float 				maxHeight;
	private Vector2 			_cachedV2Speed;
	public bool					allowScroll	= true;

	public void Awake () {
		rb2d = GetComponent<Rigidbody2D> ();
		_thisTrans = transform;
		if (!backgroundRenderer) {
			War.Logger.LogWarning ("Scroll Background Renderer is missing");
		} else {
			maxHeight = backgroundRenderer.bounds.extents.y * 2;
		}

		// Any instance not at y zero is placed exactly one background height up.
		if (_thisTrans.position.y != 0) {
			Vector3 pos = _thisTrans.position;
			pos.y = maxHeight;
			_thisTrans.position = pos;
		}
	}

	public void Start () {
		// Speed is read only here, so changing speed after Start has no effect.
		_cachedV2Speed = new Vector2 (0f, -speed);
	}

	void Update () {
		if (allowScroll) {
			rb2d.velocity = _cachedV2Speed;
			if (_thisTrans.position.y < -maxHeight)
				ChangePosition ();
		} else {
			rb2d.velocity = Vector2.zero;
		}
	}

	void ChangePosition () {
		// Shifts up by two heights: with a height of 10, a copy at -10.1 moves to 9.9.
		Vector3 offSet = new Vector3 (0, maxHeight * 2, 0);
		_thisTrans.position = _thisTrans.position + offSet;
	}
}
