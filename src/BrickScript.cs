/*
 * Reacts to HucGach calls. A destroyable brick bumps up, spawns the Picre effect after 0.1s and is
 * destroyed after 0.2s. Any other brick bumps and decrements count on each call until count
 * reaches 0; the next call then swaps in the NotItem sprite and spawns HaveItem once.
 */
using UnityEngine;
using System.Collections;

[SelectionBase]
public class BrickScript : MonoBehaviour {
	
	
	public float count;
	public Sprite NotItem;
	public GameObject HaveItem;
	public bool HasDestroy;
	public GameObject Picre;
	private bool destroy;
	private bool onetime;

	public void HucGach()
	{
		if (HasDestroy) {
						Vector3 pos = this.transform.position;
						iTween.MoveTo (this.gameObject, iTween.Hash ("y", pos.y + 0.3f, "time", 0.1f, "easeType", iTween.EaseType.linear));
						StartCoroutine (StartEffect ());
						// During that last 0.2s, anything tagged Monter that touches the brick
						// takes damage through PlayerAttack.
						destroy = true;
						//Will Destroy
						Destroy (this.gameObject, 0.2f);
				} else {
						if (count < 0)
								return;
						// With count 2, the first two calls bump the brick (2 to 1, then 1 to 0)
						// and the third reveals the item; onetime stops any repeat.
						if (count == 0) {
								if (!onetime)
						{
										this.GetComponent<SpriteRenderer> ().sprite = NotItem;
										Instantiate (HaveItem, transform.position, Quaternion.identity);
										onetime = true;
								}
						} else {
								Vector3 pos = this.transform.position;
								iTween.MoveTo (this.gameObject, iTween.Hash ("y", pos.y + 0.3f, "time", 0.1f, "easeType", iTween.EaseType.linear));
								// The 0.1s delay lets the upward tween finish before this one
								// returns the brick to its starting height.
								iTween.MoveTo (this.gameObject, iTween.Hash ("y", pos.y, "delay", 0.1f, "time", 0.1f, "easeType", iTween.EaseType.linear));
								count--;
						}
				}

	}

	IEnumerator StartEffect () {
				yield return new WaitForSeconds (0.1f);
				Instantiate (Picre, new Vector3 (transform.position.x, transform.position.y - 0.1f, transform.position.z), Quaternion.identity);

		}
	void OnCollisionEnter2D(Collision2D coll)
	{
		if (destroy && coll.gameObject.tag == "Monter") {
			
			coll.gameObject.SendMessage("PlayerAttack",10);
		}
	}
}
