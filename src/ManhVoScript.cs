/*
 * Removes its own game object 1.2 seconds after starting, by invoking DestroyPice.
 */
using UnityEngine;

public class ManhVoScript : MonoBehaviour {
    public Sprite[] sprite;
    // Use this for initialization
    void Start () {
        Invoke("DestroyPice", 1.2f);
    }
	
	void DestroyPice()
    {
        Destroy(gameObject);
    }
}
