using UnityEngine;

public class BotEffect : CalletorBehaviour 
{
    // Auto destroy in let imagine 15 seconds after activation
    private const float cDefaultDestroyAfterTimer = 15.0f;

	public BotEffectHandler.EffectType TypeOfEffect; 
    public bool IsAttachOnLeftHandWeapon;
    // read BotVisualsConfig
    public bool IsFollowLeftHandBarralPoint;
    /// <summary>
    /// -1 selects the default lifetime; any other value, including 0, is passed to Destroy as the
    /// delay in seconds.
    /// </summary>
    public float DestroyAftrer = -1;

    protected override void Awake()
    {
        base.Awake();
    }
    
    public void ActiveEffect(BotVisualsConfig vConfig)
    {
        // This only works if the bot has been attached with a left hand weapon.
        if (IsAttachOnLeftHandWeapon && IsFollowLeftHandBarralPoint)
        {
            // get the position of the muzzle of the gun
            Transform leftHandTransform = vConfig.GetLeftHandWeaponTransform(); // get the location of the gun,
            Transform leftHandTransformMuzzlePosition = leftHandTransform.FindChild("BarrelSpawnPoint"); // the callee has turned 0,0,0

            // turn 0,0,0 on the gun as the point, we can see as long as localposition is at 0, we will see it.
            transform.parent = leftHandTransformMuzzlePosition;
            transform.position = Vector3.zero;
            // The local values set after the parent change are the ones that take effect, so the
            // effect sits exactly on the muzzle point.
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }
        else if (IsAttachOnLeftHandWeapon && !IsFollowLeftHandBarralPoint)
        {
            // This is kind of special effect, meant for lining up on the gun/
            // we attach it as the sibling of the gun
            Transform leftHandTransform = vConfig.GetLeftHandWeaponTransform(); // get the location of the gun,
            Transform leftHandTransformMuzzlePosition = leftHandTransform.FindChild("BarrelSpawnPoint"); // the callee has turned 0,0,0

            // Make it the sibling, so there is gun effect control...
            transform.parent = leftHandTransform.parent;
            transform.position = leftHandTransformMuzzlePosition.transform.position;
            // Copies the muzzle's local offset, which lines up with the muzzle only while the
            // weapon itself sits at its parent's origin, as the spawn code in BotVisualsConfig
            // sets it.
            transform.localPosition = leftHandTransformMuzzlePosition.transform.localPosition;
        }

        gameObject.SetActive(true);
        
        if(DestroyAftrer!=-1)
        {
            Destroy(gameObject, DestroyAftrer);
        } else 
        {
             Destroy(gameObject, cDefaultDestroyAfterTimer);
        }
    }

    public void ActiveEffect()
    {
        gameObject.SetActive(true);
        if(DestroyAftrer!=-1)
        {
            Destroy(gameObject, DestroyAftrer);
        } else 
        {
            Destroy(gameObject, cDefaultDestroyAfterTimer);
        }
    }

    void Update() { }
}
