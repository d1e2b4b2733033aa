/*
 * On entering a trigger tagged Brick, calls HucGach on that brick and HurtBrick on the parent
 * DemoScene.
 */
using UnityEngine;

public class HeadScript : MonoBehaviour {
	public int damage = 0;

	public float bouncesOnEmpty;
	
	private void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.tag == "Brick") {
			other.GetComponent<BrickScript>().HucGach();
			GetComponentInParent<DemoScene>().HurtBrick();
		}
	}
}
