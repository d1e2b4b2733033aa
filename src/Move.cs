/*
 * Patrols back and forth, reversing whenever the wall check touches whatIsWall or the floor check
 * loses whatIsFloor, so it turns at walls and at ledges.
 */
using UnityEngine;

public class Move : MonoBehaviour {

	public Utils.MonterType monterType;

	public int Health;

	public float speed;
	public bool moveRight;
	

	public Transform floorCheck;
	public float floorCheckRadius;
	public LayerMask whatIsFloor;
	private bool hittingFloor;

	public Transform wallCheck;
	public float wallCheckRadius;
	public LayerMask whatIsWall;
	private bool hittingWall;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		hittingFloor = Physics2D.OverlapCircle (floorCheck.position, floorCheckRadius, whatIsFloor);
		hittingWall = Physics2D.OverlapCircle (wallCheck.position, wallCheckRadius, whatIsWall);

		if (hittingWall || !hittingFloor) {
			moveRight = !moveRight;
		}
		if (moveRight) {
						transform.localScale = new Vector3 (-0.4f, 0.4f, 1f);
						// Only the x velocity is replaced; keeping the current y leaves gravity
						// acting. The sign of the x scale flips the sprite to match the direction.
						GetComponent<Rigidbody2D>().velocity = new Vector2 (speed, GetComponent<Rigidbody2D> ().velocity.y);
				} else {
						transform.localScale = new Vector3 (0.4f, 0.4f, 1f);
						GetComponent<Rigidbody2D> ().velocity = new Vector2 (-speed, GetComponent<Rigidbody2D> ().velocity.y);
				}

	}
}
