/*
 * Handles a rocket hitting something. A living bot is told it was attacked and a dead bot is
 * ignored; any other object gets the rocket hit effect at the first contact point. The rocket is
 * then destroyed.
 */
using UnityEngine;

public class RocketScript : CalletorBehaviour 
{
	private const string cEffectName = "Effect_Hit_Rocket";
	
	//Damage Instigator
	[IgnoreValidation]
	[HideInInspector]
	public DamageEventHandler AttackersDamageEventHandlerRef;
	
	
	void  OnCollisionEnter(Collision collision)
	{		
		DamageEventHandler damageEventHandler = collision.collider.gameObject.GetComponent<DamageEventHandler>();
		//If it is a bot
		if(damageEventHandler != null)
		{
			//Attacker needs to notify it's enemy that they have been attacked
			BotState botState = collision.transform.gameObject.GetComponent<BotDojoHelper>().BotState;
		    // Objects with a DamageEventHandler are expected to carry a BotDojoHelper holding the
		    // bot's state.
		    bool isAlive = botState.Alive;
			if (isAlive)
			{			
				damageEventHandler.OnEventAttacked();
			}
		}
		else
		{
			if(collision.transform.name == "RocketStopper(Clone)")
			{
				Destroy(collision.transform.gameObject);
			}
			else
			{
				// Reports to the attacker's handler that the rocket struck a blocker, so the
				// reference must be set before such a collision.
				AttackersDamageEventHandlerRef.OnEventAttackedOnBlocker();
			}

	        GameObject effect = BotEffectManager.Get.GetEffectPrefab(cEffectName);
	        GameObject groundHitEffect = Instantiate(effect) as GameObject;
	        groundHitEffect.transform.position = collision.contacts[0].point;
	        groundHitEffect.SetActive(true);
		}

		Destroy(gameObject);
	}
}
