// Stand-in for NGUI's NGUITools, with the project's additions: NotInstantiateAddChild (AddChild for an
// existing object: no copy is made), ParentAddChild (moves an object under another, keeping where it is)
// and RandomRange (both ends included).
using UnityEngine;

public static class NGUITools
{
	/// Puts the existing object under parent at localPos, unrotated, scaled by scale, and returns it.
	public static GameObject NotInstantiateAddChild (GameObject parent, GameObject child, Vector3 localPos = default(Vector3), float scale = 1f)
	{
		if (child == null) return null;
		Transform t = child.transform;
		t.parent = parent != null ? parent.transform : null;
		t.localPosition = localPos;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one * scale;
		return child;
	}

	/// Moves the object under parent; its place in the world stays the same.
	public static GameObject ParentAddChild (GameObject parent, GameObject child)
	{
		if (child == null) return null;
		child.transform.parent = parent != null ? parent.transform : null;
		return child;
	}

	/// A whole number from min to max, both included.
	public static int RandomRange (int min, int max)
	{
		if (min >= max) return min;
		return Random.Range(min, max + 1);
	}
}
