/*
 * Plays the CoreExplode sound, then hides the core root and its hack effect together.
 */
using UnityEngine;

public class CoreAnimEventListner : CalletorBehaviour
{
	public GameObject CoreRoot;
	public GameObject HackEffect;
	public AudioClip CoreExplode;
	
	protected override void Awake ()
	{
		base.Awake ();	
	}
	
	public void DeactivateCoreIfItsLastHack()
	{
		NGUITools.PlaySound( CoreExplode);
		CoreRoot.SetActive(false);
		HackEffect.SetActive(false);
	}
}
