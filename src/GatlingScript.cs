/*
 * On its first collision, a gatling projectile does one of three things. It reports a hit to the
 * struck object's DamageEventHandler, or it removes a RocketStopper clone, or it spawns the
 * gatling hit effect at the first contact point. Then it destroys itself.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class GatlingScript : CalletorBehaviour
{
    const string cEffectName = "Effect_Hit_GatlingGun";
	
	void OnCollisionEnter (Collision collision)
	{
		DamageEventHandler xHandler = collision.collider.gameObject.GetComponent<DamageEventHandler>();
        if(xHandler != null)
        {
         	xHandler.OnEventAttacked();
        }
		else //Added because not all items derive from DamageEventHandler (Bugfix with rockets spawning rocket stopper)
		if(collision.transform.name == "RocketStopper(Clone)")
		{
			Destroy(collision.transform.gameObject);
		}
        else
        {
            // The effect is spawned only when neither of the first two branches applies, so a
            // damageable target shows no gatling effect from here.
            GameObject xEffectObj = BotEffectManager.Get.GetEffectPrefab(cEffectName);
            GameObject xInstantiatedEffectObj = Instantiate(xEffectObj) as GameObject;
            xInstantiatedEffectObj.transform.position = collision.contacts[0].point;

            xInstantiatedEffectObj.SetActive(true);
        }
				
		// Reached in every branch.
		Destroy(gameObject);
	}
}
