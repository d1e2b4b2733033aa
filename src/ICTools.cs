/*
 * Static helpers for spawning UI children under a parent and building unit-height rects.
 */
using UnityEngine;
public class ICTools : MonoBehaviour
{
	public ICTools ()
	{
	}
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = GameObject.Instantiate(prefab);
		// With a null parent, the clone is returned without reparenting and keeps its own
		// transform and layer.
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
	
	public static Rect Mau(float value)
	{
		Rect v = new Rect();
		v.x = 0;
		v.y = 0;
		// Width is clamped to 0..1, so 1.4 yields a 1x1 rect at the origin.
		v.width = Mathf.Clamp01(value);
		v.height = 1;
		return v;
	}
}
