/*
 * Drives an enemy that moves toward the player while something on whatIsWall is within
 * radiusAttack of attackCheck, flipping its x scale to face the player, and idles otherwise. An
 * object tagged Shot deals 2 damage through PlayerAttack. Because heal starts at 1, one hit brings
 * it to 0. That plays Dead, adds the score through the KillerPlayer's levelManager, floats a score
 * label and deactivates the object two seconds later.
 */
using UnityEngine;
using System.Collections;

public class BeeMove : MonoBehaviour {

		public Transform attackCheck;
		public float radiusAttack;
		public LayerMask whatIsWall;
		private bool hittingWall;

		private bool dead;
		private int heal = 1;

		public GameObject ScoreText;
		public int score = 350;
		private float speed = 1.5f;
		private Animator anim;
		CharacterController2D player;

		// Use this for initialization
		void Start () {
				dead = false;
				player = FindObjectOfType<CharacterController2D> ();
				anim = GetComponent<Animator> ();
		}
	
		// Update is called once per frame
		void Update () {
				if (dead)
						return;
				hittingWall = Physics2D.OverlapCircle (attackCheck.position, radiusAttack, whatIsWall);
				if (hittingWall) {
						anim.Play ("Attack");
						// Moves at most speed * deltaTime per frame, so 1.5 units per second
						// whatever the frame rate.
						transform.position = Vector3.MoveTowards (transform.position, player.transform.position, Time.deltaTime * speed);
						if (transform.position.x < player.transform.position.x) {
								transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
						} else {
								transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
				
						}
				} else {
						anim.Play ("Idle");
				}

		}

		void PlayerAttack (int damage)
		{

				StartCoroutine (GetComponent<KillerPlayer> ().DelayAttackPlayer ());
				if (heal > 0) {
						heal -= damage;
				}
				// The clamp lets a hit bigger than the remaining heal still meet the death check
				// below: 1 - 2 gives -1, which becomes 0.
				if (heal < 0) {
						heal = 0;
				}

				// Because dead is checked here, a hit during the two-second delay cannot award the
				// score a second time.
				if (heal == 0 && !dead) {
						anim.Play ("Dead");

						GetComponent<KillerPlayer> ().levelManager.UpdateScore (score);
						StartCoroutine (ShowText (score));
						dead = true;
						StartCoroutine (DestroyEnemy ());

				}		

		}

		IEnumerator DestroyEnemy ()
		{
				yield return new WaitForSeconds (2);
				gameObject.SetActive(false);

		}
		void OnCollisionEnter2D (Collision2D coll)
		{

				if (coll.gameObject.tag == "Shot") {
						PlayerAttack (2);
				}
		}

		public IEnumerator ShowText(int score)
		{
				GameObject go = Instantiate (ScoreText, new Vector3(transform.position.x, transform.position.y +1 , transform.position.z), Quaternion.identity);
				go.GetComponent<TextMesh> ().text = "" + score;
				iTween.MoveTo (go ,iTween.Hash ("position",new Vector3(go.transform.position.x, go.transform.position.y + 0.4f, go.transform.position.z -2f), "time",1f));	
				yield return new WaitForSeconds (1);
				Destroy (go);
		}
}
