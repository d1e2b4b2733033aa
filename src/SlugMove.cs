/*
 * Patrolling enemy that walks back and forth, turns around based on two probe circles, and takes
 * hits from "Shot" collisions and "JumpAttack" triggers. Each hit goes through PlayerAttack. That
 * lowers heal and briefly freezes the enemy in its "Hiden" pose via DelayHiden. At zero heal it
 * plays the death animation, adds score through the KillerPlayer's levelManager, floats a score
 * label and deactivates the object two seconds later. Update stops all movement once dead is set.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider2D), typeof(Rigidbody2D))]
public class SlugMove : MonoBehaviour
{
    public float speed;
    public bool moveRight;

    public Transform wallCheck;
    public float wallCheckRadius;
    public LayerMask whatIsWall;
    private bool hittingWall;

    public Transform wall_Check;
    public float wall_CheckRadius;
    public LayerMask whatIs_Wall;
    private bool hitting_Wall;

    public GameObject Text;
    public bool hiden;
    public int score = 250;
    /// <summary>
    /// Hit points: starts at 2 and is regained one at a time, up to 3, by DelayHiden.
    /// </summary>
    public int heal = 2;
    private bool dead;

    private Animator anim;


    private void Start()
    {
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Negative heal is clamped to zero so an oversized hit still reaches the death check, and dead
    /// stops score being awarded twice. Example: heal 2 and a Shot deals 2, so heal becomes 0 and
    /// the enemy dies; a jump attack deals 1, so heal becomes 1 and the enemy hides.
    /// </summary>
    void PlayerAttack(int damage)
    {
        StartCoroutine(GetComponent<KillerPlayer>().DelayAttackPlayer());
        if (heal > 0)
        {
            heal -= damage;
            StartCoroutine(DelayHiden(2f));
        }
        if (heal < 0)
        {
            heal = 0;
        }
        if (heal == 0 && !dead)
        {
            anim.Play("Dead");
            GetComponent<KillerPlayer>().levelManager.UpdateScore(score);
            StartCoroutine(ShowText(score));
            dead = true;
            StartCoroutine(DestroyEnemy());
        }
    }

    IEnumerator DestroyEnemy()
    {
        yield return new WaitForSeconds(2);
            gameObject.SetActive(false);
    }
    /// <summary>
    /// speed is saved and zeroed so Update holds the enemy still while hidden; after the wait one
    /// point of heal returns if heal is below 3, and the saved speed is restored.
    /// </summary>
    IEnumerator DelayHiden(float time)
    {
        float save = speed;
        speed = 0;
        anim.Play("Hiden");
        yield return new WaitForSeconds(time);
        if (heal < 3)
        {
            heal++;
        }
        speed = save;
        anim.Play("Idle");
    }
    // Update is called once per frame
    void Update()
    {
        if (dead)
            return;
        hittingWall = Physics2D.OverlapCircle(wallCheck.position, wallCheckRadius, whatIsWall);
        hitting_Wall = Physics2D.OverlapCircle(wall_Check.position, wall_CheckRadius, whatIs_Wall);

        // Direction flips when the wallCheck circle touches nothing on its layer, or when the
        // wall_Check circle touches something on its layer.
        if (!hittingWall || hitting_Wall)
        {
            moveRight = !moveRight;
        }
        //moveControll
        if (moveRight)
        {
            // Negative x scale mirrors the sprite to face right; only horizontal velocity is
            // replaced, so vertical motion from gravity is kept.
            transform.localScale = new Vector3(-0.4f, 0.4f, 1);
            GetComponent<Rigidbody2D>().velocity =
                 new Vector2(speed, GetComponent<Rigidbody2D>().velocity.y);
        }
        else
        {
            transform.localScale = new Vector3(0.4f, 0.4f, 1);
            GetComponent<Rigidbody2D>().velocity =
                new Vector2(-speed, GetComponent<Rigidbody2D>().velocity.y);
        }
    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        
        if (coll.gameObject.tag == "Shot")
        {
            speed = 0;
            PlayerAttack(2);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "JumpAttack")
        {
            PlayerAttack(1);
            // KillerPlayer stays disabled for 1.5 seconds until Reatack, called by name through
            // Invoke, turns it back on.
            GetComponent<KillerPlayer>().enabled = false;
            Invoke("Reatack", 1.5f);
        }
    }
    void Reatack()
    {
        GetComponent<KillerPlayer>().enabled = true;
    }
    public IEnumerator ShowText(int score)
    {
        // The label spawns one unit above the enemy, rises 0.4 and moves 2 along z over one second
        // via iTween, then is destroyed.
        GameObject go = Instantiate(Text, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), Quaternion.identity);
        go.GetComponent<TextMesh>().text = "" + score;
        iTween.MoveTo(go, iTween.Hash("position", new Vector3(go.transform.position.x, go.transform.position.y + 0.4f, go.transform.position.z - 2),
            "time", 1f));
        yield return new WaitForSeconds(1f);
        Destroy(go);
    }
}
