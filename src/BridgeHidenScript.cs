/*
 * The bridge stays solid until something on whatIsAttack has stayed within radiusAttack of check
 * for timeHiden seconds. It then disables its collider and plays Hiden. Leaving the circle resets
 * the timer and restores the bridge.
 */
using UnityEngine;

public class BridgeHidenScript : MonoBehaviour {
	public float timeHiden;
	public float timeActive;
		public Transform check;
		public float radiusAttack;
		public LayerMask whatIsAttack;
		private bool hitAttack;
		private float count;
		private bool hiden;

		// Update is called once per frame
		void Update () {
				hitAttack = Physics2D.OverlapCircle (check.position, radiusAttack, whatIsAttack);
		if (hitAttack) {
				count -= Time.deltaTime;
		}
		else
		{
			count = timeHiden;
			hiden = false;
		}
		if(count<=0)
		{
			GetComponent<EdgeCollider2D>().enabled = false;
			GetComponent<Animator>().Play("Hiden");
		}
		else
		{
			GetComponent<EdgeCollider2D>().enabled = true;
			GetComponent<Animator>().Play("Idle");
			
		}

				
		}
}
