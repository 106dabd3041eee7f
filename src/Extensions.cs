/*
 * Vector and transform helpers: XZ swaps in a height, e.g. (3, 7, 2).XZ(50) = (3, 50, 2); YZ
 * zeroes x; Set copies a target's world pose.
 */
using UnityEngine;

public static class Extensions {
	public static Vector3 XZ(this Vector3 vector, float height) => new Vector3(vector.x, height, vector.z);
	public static Vector3 YZ(this Vector3 vector) => new Vector3(0, vector.y, vector.z);

	public static void Set(this Transform transform, Transform target, bool copyScale = false, bool setParent = false) {
		// Parenting comes first, so the pose set next is the world pose under the new parent.
		if (setParent) transform.SetParent(target);
		transform.position = target.position;
		transform.rotation = target.rotation;
		if (copyScale) transform.localScale = target.localScale;
	}
}
