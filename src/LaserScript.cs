/*
 * A laser projectile. Start creates its hit effect hidden in advance. On the first collision it
 * either reports the hit to a DamageEventHandler, or moves the prepared effect to the contact
 * point and shows it, also removing a RocketStopper clone if that was what it hit. It then
 * destroys itself.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class LaserScript : CalletorBehaviour
{
    const string cEffectName = "Effect_Hit_Laser";
	
	GameObject newObject;
	void Start()
	{
        // Instantiated up front and kept inactive, so a hit only has to move it and activate it.
        GameObject effect = BotEffectManager.Get.GetEffectPrefab(cEffectName);
        newObject = Instantiate(effect) as GameObject;
        newObject.SetActive(false);
	}
	
	void OnCollisionEnter (Collision collision)
	{
		DamageEventHandler xHandler = collision.collider.gameObject.GetComponent<DamageEventHandler>();
        if(xHandler != null)
        {
         	xHandler.OnEventAttacked();
        }
        else
        {
			//Added because not all items derive from DamageEventHandler (Bugfix with rockets spawning rocket stopper)
			if(collision.transform.name == "RocketStopper(Clone)")
			{
				Destroy(collision.transform.gameObject);
			}
			
            // Unlike the gatling projectile, the effect is shown here even when a RocketStopper
            // was removed.
            newObject.transform.position = collision.contacts[0].point;

            newObject.SetActive(true);
        }

        Destroy(gameObject);
	}
}
