/*
 * A pickup that rises one unit over 0.6 seconds once spawned. When the object named Player touches
 * it, it applies its type through the player's DemoScene and removes itself.
 */
using UnityEngine;

public class ItemScript : MonoBehaviour {

    public Utils.ItemType type;
     
    void Start()
    {
        iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + 1, "time", 0.6f, "easeType", iTween.EaseType.easeOutQuad));
    }
    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.name == "Player")
        {
            print(type);
            switch (type)
            {
                case Utils.ItemType.Shot:
                    other.GetComponent<DemoScene>().UpdateShot();
                    break;
                case Utils.ItemType.Health:
                    other.GetComponent<DemoScene>().UpdateHealth();
                    break;
               
            }
            // This is reached for any type, including ones the switch does not handle.
            Destroy(gameObject); 
        }
    }
}
