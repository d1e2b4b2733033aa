/*
 * A trap that reacts when the object named Player enters its trigger. It logs the player's
 * DemoScene Health and sends EnemyAttack with 1 to the GameManager found at start.
 */
using UnityEngine;

public class TrapScript : MonoBehaviour {
    public Vector3[] PathTrap;
    public float time;
    public GameManager levelManager;
    void Start () {
        levelManager = FindObjectOfType<GameManager>();
    }
    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.name == "Player")
        {
            print(other.gameObject.GetComponent<DemoScene>().Health);
            levelManager.SendMessage("EnemyAttack",1);
             
        }
    }
}
