using UnityEngine;

/// <summary>
/// The shot that ThowDamge throws. UpdageVelocity(false) sends it right, true sends it left; it is
/// removed after 2 s, as the player's shot is.
/// </summary>
public class ShortScript : MonoBehaviour {
    public float speed;

    void Start()
    {
        Destroy(gameObject, 2);
    }

    void UpdageVelocity(bool left)
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(left ? -speed : speed, 0);
    }
}
