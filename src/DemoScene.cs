/*
 * Moves the player each frame from input flags that other scripts set. Left or right sets the
 * horizontal speed and the facing, jump launches only when grounded, the script applies its own
 * gravity to the rigidbody's y velocity, knockbackRight gives a one-frame upward push, and attack
 * fires one shot per press while GameManager reports shots left. The counter methods pass straight
 * on to the GameManager found in Start.
 */
using UnityEngine;

/// <summary>
/// The player. UIManager's touch controls set left, right, jump, down and attack; GameManager and
/// UIManager read and write the counters. A negative x scale faces left.
/// </summary>
public class DemoScene : MonoBehaviour {
	public int Health;
	public int Life;
	public int Shot;
	public int Coin;
	public int Tictac;
	public int Score;

	public bool left;
	public bool right;
	public bool jump;
	public bool down;
	public bool attack;
	public bool knockbackRight;

	public float runSpeed = 4f;
	public float jumpSpeed = 8f;
	public float gravity = 20f;
	public float knockback = 5f;
	public Transform groundCheck;
	public float groundCheckRadius = 0.1f;
	public LayerMask whatIsGround;
	public GameObject shot;

	private GameManager manager;
	private Rigidbody2D body;
	private bool attacked;

	void Start() {
		manager = FindObjectOfType<GameManager>();
		body = GetComponent<Rigidbody2D>();
	}

	void Update() {
		bool grounded = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, whatIsGround);
		float x = 0;
		if(right) {
			x = runSpeed;
		} else if(left) {
			x = -runSpeed;
		}
		if(x != 0) {
			float size = Mathf.Abs(transform.localScale.x);
			transform.localScale = new Vector3(x > 0 ? size : -size, transform.localScale.y, transform.localScale.z);
		}
		// The facing has already turned above, so pressing down on the ground stops horizontal
		// movement but still flips the sprite.
		if(down && grounded) {
			x = 0;
		}

		float y = body.velocity.y;
		// While grounded and not rising, y becomes 8 if jump is held, or 0 otherwise, so holding
		// jump jumps again on landing. In the air, y falls by 20 * deltaTime, about 0.33 per frame
		// at 60 fps.
		if(grounded && y <= 0) {
			y = jump ? jumpSpeed : 0;
		} else {
			y -= gravity * Time.deltaTime;
		}
		// The knockback overrides y with 5 whether or not the player is grounded, and it is
		// cleared so it lasts one frame; x is left as computed.
		if(knockbackRight) {
			y = knockback;
			knockbackRight = false;
		}
		body.velocity = new Vector2(x, y);

		// One shot per press of attack.
		if(attack && !attacked && manager.HasShots()) {
			Instantiate(shot, transform.position, Quaternion.identity);
			manager.UpdateShotAttack();
		}
		attacked = attack;
	}

	public void UpdateShot() {
		manager.UpdateShot();
	}

	public void UpdateHealth() {
		manager.UpdateHealth();
	}

	public void EnemyAttack() {
		manager.EnemyAttack(1);
	}

	public void HurtBrick() {
		if(body.velocity.y > 0) {
			body.velocity = new Vector2(body.velocity.x, 0);
		}
	}
}
