/*
 * Handles a rail gun shot hitting something. A hit on an object with a DamageEventHandler notifies
 * that handler; any other hit shows the hit effect at the first contact point and also removes a
 * struck rocket stopper. The shot is always destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class RailGunScript : CalletorBehaviour 
{
	private const string cEffectName = "Effect_Hit_Railgun";
	
	void  OnCollisionEnter(Collision collision)
	{		
		DamageEventHandler damagerEventHandler = collision.collider.gameObject.GetComponent<DamageEventHandler>();
		if(damagerEventHandler != null)
		{
			//Attacker needs to notify it's enemy that they have been attacked
			damagerEventHandler.OnEventAttacked();
		}
		else
		{
			if (collision.transform.name == "RocketStopper(Clone)")
			{
				Destroy(collision.transform.gameObject);
			}

			GameObject effect = BotEffectManager.Get.GetEffectPrefab(cEffectName);
			GameObject groundHitEffect =  Instantiate(effect) as GameObject;
			groundHitEffect.transform.position = collision.contacts[0].point;
			groundHitEffect.SetActive(true);
			
		}

		Destroy(gameObject);
	}
}
