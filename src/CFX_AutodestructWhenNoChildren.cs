using UnityEngine;

//This script checks if there are children in its Transform
//If not, the game object will auto destruct.
public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
	void Update () 
	{
		// Checked every frame, so an object created with no children is destroyed on its first
		// Update.
		if (transform.childCount == 0)
		{
			Destroy(gameObject);
		}
	}
}
