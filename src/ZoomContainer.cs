/*
 * Pinch zoom for the drawing. SetStartMultitouchValues must record the start of the pinch before
 * Zoom is called. Zoom scales by the ratio of finger distances and moves the container so that the
 * drawing point first lying between the fingers stays at their midpoint.
 */
using UnityEngine;

public class ZoomContainer : Singleton<ZoomContainer> {

	public float minScale = 1f;
	public float maxScale = 4f;

	public bool Zooming {get; set;}

	private Vector3 startPosition;
	private float startScale;
	private float startDistance;
	private Vector3 startPointOnDrawing;

	public void SetStartMultitouchValues(Vector2 finger1, Vector2 finger2){
		startPosition = transform.localPosition;
		startScale = transform.localScale.x;
		// At least 1, so fingers at the same spot never cause a division by zero.
		startDistance = Mathf.Max((finger1 - finger2).magnitude, 1f);
		// the point of the drawing between the fingers stays between them
		startPointOnDrawing = transform.InverseTransformPoint((finger1 + finger2) / 2f);
	}

	public void Zoom(Vector2 finger1, Vector2 finger2){
		// With start scale 1 and fingers first 100 apart, a distance of 250 gives 2.5; a distance
		// of 600 gives 6, which is clamped to 4.
		float scale = Mathf.Clamp(startScale * (finger1 - finger2).magnitude / startDistance, minScale, maxScale);
		Vector3 middle = transform.parent.InverseTransformPoint((finger1 + finger2) / 2f);
		transform.localScale = new Vector3(scale, scale, 1);
		transform.localPosition = new Vector3(middle.x - startPointOnDrawing.x * scale, middle.y - startPointOnDrawing.y * scale, startPosition.z);
	}

	public void ResetZoom(){
		transform.localScale = new Vector3(1, 1, 1);
		transform.localPosition = new Vector3(0, 0, 0);
	}
}
