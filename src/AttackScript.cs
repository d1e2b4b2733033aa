/*
 * Each frame, checks for anything on the whatIsAttack layers within radiusAttack of attackCheck;
 * once something is found, it sets the sibling SwormScript's speed to speedAttack.
 */
using UnityEngine;

public class AttackScript : MonoBehaviour {

	
	public Transform attackCheck;
	public float radiusAttack;
	public float speedAttack;
	public LayerMask whatIsAttack;
	private bool hittingAttacked;

	CharacterController2D player;

	// Use this for initialization
	void Start () {
		player = FindObjectOfType<CharacterController2D>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		hittingAttacked = Physics2D.OverlapCircle (attackCheck.position, radiusAttack, whatIsAttack);
		if (hittingAttacked) {
			GetComponent<SwormScript>().speed = speedAttack;
		}
	}

}
