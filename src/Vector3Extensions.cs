using UnityEngine;

/// <summary>
/// Copies of a vector with one component replaced, e.g. velocity.WithX(0).
/// </summary>
public static class Vector3Extensions {
	public static Vector3 WithX(this Vector3 v, float x){
		v.x = x;
		return v;
	}

	public static Vector3 WithY(this Vector3 v, float y){
		v.y = y;
		return v;
	}

	public static Vector3 WithZ(this Vector3 v, float z){
		v.z = z;
		return v;
	}
}
