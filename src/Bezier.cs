using UnityEngine;

// A cubic curve from p0 to p3. The handles are directions from p0 and p3, so the inner control
// points are p0 + handle0 and p3 + handle1.
public class Bezier {

	private Vector3 p0;
	private Vector3 p1;
	private Vector3 p2;
	private Vector3 p3;

	public Bezier(Vector3 p0, Vector3 handle0, Vector3 handle1, Vector3 p3) {
		this.p0 = p0;
		this.p1 = p0 + handle0;
		this.p2 = p3 + handle1;
		this.p3 = p3;
	}

	// t runs from 0 (p0) to 1 (p3).
	public Vector3 GetPointAtTime(float t) {
		float u = 1f - t;
		return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
	}

	// The length of the curve sampled every step of t.
	public float GetLength(float step) {
		float length = 0f;
		Vector3 previous = p0;
		int count = (int)System.Math.Ceiling(1.0 / step);
		for (int i = 1; i <= count; i++) {
			Vector3 point = GetPointAtTime(Mathf.Min(i * step, 1f));
			length += Vector3.Distance(previous, point);
			previous = point;
		}
		return length;
	}
}
