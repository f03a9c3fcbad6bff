/*
 * Deactivates Ring01 whenever DeactivateFirstRing is called.
 */
using UnityEngine;

public class CoreHackCamAnimEventListner : CalletorBehaviour
{
	public GameObject Ring01;
	
	protected override void Awake ()
	{
		base.Awake ();
	}
	
	public void DeactivateFirstRing()
	{		
		Ring01.SetActive(false);
	}
}
