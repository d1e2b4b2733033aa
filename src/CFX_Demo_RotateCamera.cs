/*
 * Orbits rotationCenter around the world up axis at speed degrees per second while the static
 * rotating flag is set.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour
{
	public Transform rotationCenter;
	public float speed = 30;

	// Update is called once per frame
	void Update ()
	{
		if (rotating)
		{
			transform.RotateAround(rotationCenter.position, Vector3.up, speed*Time.deltaTime);
		}
	}

	public static bool rotating = true;
}
