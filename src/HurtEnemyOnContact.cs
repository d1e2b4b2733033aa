/*
 * A trigger handler for a child collider. A Monter contact, unless its name contains Hedgehog or
 * Bee, sets knockbackRight on the DemoScene found up the hierarchy. A Type contact carries the
 * parent along with it.
 */
using UnityEngine;

public class HurtEnemyOnContact : MonoBehaviour {

    public float bouncesOnEmpty;
    public int damage = 1;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Monter")
        {
            if (other.gameObject.name.Contains("Hedgehog"))
            {
                return;
            }

            if(other.gameObject.name.Contains("Bee"))
            {
                return;
            }
            GetComponentInParent<DemoScene>().knockbackRight = true;
        }
        else if(other.gameObject.tag == "Type")
        {
            // Parenting makes the parent move with the touched object until OnTriggerExit2D
            // detaches it to the scene root.
            transform.parent.SetParent(other.transform);
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Type")
        {
            transform.parent.SetParent(null);
        }
    }
}
