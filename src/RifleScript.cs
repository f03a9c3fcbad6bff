/*
 * Handles a rifle shot hitting something and notifies any damage handler it strikes; the shot
 * object is destroyed in every case.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class RifleScript : CalletorBehaviour 
{
	private const string cEffectName = "Effect_Hit_CombatRifle";
	
	void  OnCollisionEnter(Collision collision)
	{				
		DamageEventHandler damagerEventHandler = collision.collider.gameObject.GetComponent<DamageEventHandler>();
		if(damagerEventHandler != null)
		{
			//Attacker needs to notify it's enemy that they have been attacked
			damagerEventHandler.OnEventAttacked();
		}
		else
		if(collision.transform.name == "RocketStopper(Clone)")
		{
			// Unlike the rail gun, a rocket stopper hit only destroys the stopper and shows no
			// effect; the hit effect appears only on objects that are neither damageable nor a
			// stopper.
			Destroy(collision.transform.gameObject);
		}
		else
		{
			GameObject effect = BotEffectManager.Get.GetEffectPrefab(cEffectName);
			GameObject groundHitEffect =  Instantiate(effect) as GameObject;
			groundHitEffect.transform.position = collision.contacts[0].point;
			groundHitEffect.SetActive(true);
			
		}
		
		Destroy(gameObject);
	}
}
