/*
 * Patrolling enemy that turns around based on two probe circles and switches to an attack speed
 * and animation while a third probe circle finds something on the whatIsAttack layer. Every frame
 * Update picks curSpeed from speed or speedAttack, plays the matching animation, then applies that
 * speed in the facing direction. heal starts at 1, so any Shot or JumpAttack hit sends it through
 * PlayerAttack straight to death. Death adds score through KillerPlayer's levelManager, floats a
 * rising score label and deactivates the object after two seconds.
 */
using UnityEngine;
using System.Collections;

public class SwormScript : MonoBehaviour
{
    public float speed;
    public float speedAttack;
    public bool moveRight;

    public Transform wallCheck;
    public float wallCheckRadius;
    public LayerMask whatIsWall;

    public Transform wall_Check;
    public float wall_CheckRadius;
    public LayerMask whatIs_Wall;

    public Transform attackCheck;
    public float radiusAttack;
    public LayerMask whatIsAttack;

     

    public GameObject Text;
    private bool hitAttack;
    private bool hitWall;
    private bool hittingWall;
    /// <summary>
    /// Speed for the current frame, rebuilt in each Update so speedAttack applies only while the
    /// attack probe overlaps.
    /// </summary>
    private float curSpeed;

    private Animator anim;
    public int score = 180;
    private int heal = 1;
    private bool dead;

    private void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (dead)
            return;
        hittingWall = Physics2D.OverlapCircle(wallCheck.position, wallCheckRadius, whatIsWall);
        hitWall = Physics2D.OverlapCircle(wall_Check.position, wall_CheckRadius, whatIs_Wall);
        hitAttack = Physics2D.OverlapCircle(attackCheck.position, radiusAttack, whatIsAttack);

        // Direction flips when the wallCheck circle touches nothing on its layer, or when the
        // wall_Check circle touches something on its layer.
        if (!hittingWall || hitWall)
        {
            moveRight = !moveRight;
        }

        // An animation is played every frame on either branch, so the clip follows the attack
        // probe frame by frame.
        if (hitAttack)
        {
            anim.Play("Attack");
            curSpeed = speedAttack;
        }
        else
        {
            anim.Play("Idle");
            curSpeed = speed;
        }

        //moveControll
        if (moveRight)
        {
            // Negative x scale mirrors the sprite to face right; only horizontal velocity is
            // replaced, keeping vertical motion.
            transform.localScale = new Vector3(-0.6f, 0.6f, 1);
            GetComponent<Rigidbody2D>().velocity =
                 new Vector2(curSpeed, GetComponent<Rigidbody2D>().velocity.y);
        }
        else
        {
            transform.localScale = new Vector3(0.6f, 0.6f, 1);
            GetComponent<Rigidbody2D>().velocity =
                new Vector2(-curSpeed, GetComponent<Rigidbody2D>().velocity.y);
        }

    }

    void PlayerAttack(int damage)
    {
        StartCoroutine(GetComponent<KillerPlayer>().DelayAttackPlayer());
        if (heal > 0)
        {
            heal -= damage;
           
        }
        if (heal < 0)
        {
            heal = 0;
        }
        // dead keeps score from being awarded twice if another hit lands during the two-second
        // wait before deactivation.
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

    private void OnCollisionEnter2D(Collision2D coll)
    {
        
        if (coll.gameObject.tag == "Shot")
        {
            // Zeroing speed stops the normal patrol, but curSpeed still takes speedAttack whenever
            // the attack probe overlaps.
            speed = 0;
            PlayerAttack(1);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "JumpAttack")
        {
            print("player attack emty");
            PlayerAttack(1);
            // KillerPlayer stays disabled for 1.5 seconds until Reatack, called by name through
            // Invoke, re-enables it.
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
        GameObject go = Instantiate(Text, new Vector3(transform.position.x, transform.position.y+1, transform.position.z), Quaternion.identity);
        go.GetComponent<TextMesh>().text = "" + score;
        iTween.MoveTo(go, iTween.Hash("position", new Vector3(go.transform.position.x, go.transform.position.y+0.4f, go.transform.position.z-2),
            "time", 1f));
        yield return new WaitForSeconds(1f);
        Destroy(go);
    }
}
