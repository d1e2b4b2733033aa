using UnityEngine;

public class TestScript : MonoBehaviour {

    public float yRotation = 5f;
    // Use this for initialization
    void Start () {
        

    }
	
	// Update is called once per frame
	void Update () {
        // Spin per frame grows with Time.time, so rotation keeps accelerating.
        transform.Rotate(new Vector3(0, 0, Time.time));
    }
}
