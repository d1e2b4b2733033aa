/*
 * A projectile that moves horizontally at speed. The speed is flipped when the
 * CharacterController2D found at start has a negative x scale. It spins, and on hitting a Monter
 * or Brick object it is destroyed and spawns effect at its position.
 */
using UnityEngine;

public class ShotScript : MonoBehaviour {
    public float speed;
    public CharacterController2D player;
    public GameObject effect;
    void Start()
    {
        player=FindObjectOfType<CharacterController2D>();
        if (player.transform.localScale.x < 0)
        {
            speed = -speed;
        }
    }
	// Update is called once per frame
	void Update () {
        GetComponent<Rigidbody2D>().velocity = new Vector2(speed, GetComponent<Rigidbody2D>().velocity.y);
        // The angle added each frame grows with Time.time, so the spin keeps speeding up.
        transform.Rotate(new Vector3(0, 0, -Time.time));
        // If nothing hits the shot, the first of these calls destroys it two seconds after its
        // first frame.
        Destroy(gameObject,2);
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Monter")
        {
            speed = 0;
            Destroy(gameObject);
            Instantiate(effect, transform.position, Quaternion.identity);
        }
        if (coll.gameObject.tag == "Brick" || coll.gameObject.tag == "Brick")
        {
            speed = 0;
            Destroy(gameObject);
            Instantiate(effect, transform.position, Quaternion.identity);
        }
    }
}
