/*
 * Fires Short projectiles while anything on whatIsAttack overlaps a circle of radiusAttack around
 * check. It only fires while the SlugMove on this object has nonzero speed, and at most once per
 * second.
 */
using UnityEngine;
using  UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class ThowDamge : MonoBehaviour {
    public GameObject Short;
    public Transform attack;
    public Transform check;
    public float radiusAttack;
    public LayerMask whatIsAttack;
    private bool hitAttack;
    private float lastShot;
    private float timeBetweenShots = 1;

    // Update is called once per frame
    void Update()
    {
        // This is recomputed every frame, so a value set through SetHittingAttack lasts only until
        // the next Update overwrites it.
        hitAttack = Physics2D.OverlapCircle(check.position, radiusAttack, whatIsAttack);
        
        if (hitAttack)
        {
            Attack();
        }
        else
        {
            
        }
    }
    public void SetHittingAttack(bool _hit)
    {
        hitAttack = _hit;

    }
    #region CHARACTER SHORT
    void Attack()
    {
        if (GetComponent<SlugMove>().speed != 0)
        {
            // At most one shot per timeBetweenShots, one second.
            if (Time.time - lastShot > timeBetweenShots)
            {
                lastShot = Time.time;
                // The shot spawns at the attack transform without rotation, and its direction
                // comes only from the message below.
                GameObject shot = Instantiate(Short, attack.transform.position, Quaternion.identity);
                // A negative x scale is taken as facing left.
                if (gameObject.transform.localScale.x < 0)
                {
                    // The spawned shot must handle UpdageVelocity; false is sent when facing right.
                    shot.SendMessage("UpdageVelocity", false);
                }
                else
                {
                    shot.SendMessage("UpdageVelocity", true);
                }

            }
        }
       
    }
    #endregion

}
