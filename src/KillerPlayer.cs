/*
 * A hazard that reacts to contact with the object named Player. If that object is also tagged
 * Monter, it is hit through its own DemoScene. Otherwise the GameManager found at start receives
 * EnemyAttack with damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class KillerPlayer : MonoBehaviour {
    public GameManager levelManager;
    public int damage = 1;
    public bool attack = true;
    void Start () {
        levelManager = FindObjectOfType<GameManager>();
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Player")
        {
            if (other.gameObject.tag == "Monter")
            {
                other.gameObject.GetComponent<DemoScene>().EnemyAttack();
            }
            else
            {
                levelManager.SendMessage("EnemyAttack", damage);
            }
        }
    }
    /// <summary>
    /// Sets attack back to true two seconds after being started as a coroutine.
    /// </summary>
    public IEnumerator DelayAttackPlayer()
    {
        yield return new WaitForSeconds(2f);
        attack = true;
    }
}
