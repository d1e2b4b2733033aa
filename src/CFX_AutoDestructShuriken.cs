/*
 * Every half second after being enabled, checks whether the particle system and its children are
 * still alive, and deactivates or destroys the object once they have finished.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable() 
	{
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive () 
	{
		ParticleSystem ps = GetComponent<ParticleSystem> ();

		while(ps != null)
		{
			yield return new WaitForSeconds(0.5f);
			if(!ps.IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					gameObject.SetActive (false);
				}
				else
				{
					Destroy(gameObject);
				}
				break;
			}
		}
	}
}
