using UnityEngine;

/// <summary>
/// The sole purpose of this class is to look after all the risky externag visual objects.
/// Its hard to attach any effect on the visual bot, this class is a necessity, not nice to have.
/// </summary>
public class BotEffectHandler : CalletorBehaviour
{
    private const string cRecourcesFolder = "Effects";
    
    /// <summary>
    /// The what type of effects.
    /// </summary>
    public enum EffectType
    {
        DamageSparks,
        FireRocket01,
        FireRocket02,
        FireGatling,
        HitByGatling,
        HitByChaintana,
        HitByLaser,
        HitByPowerGauntlet,
		HitByPowerGauntletLite,
        HitByRocket,
        RemoveDead,
        Respawn,
        RunCycle,
	    FireLaser,
	    LaserAxeHit,
	    RailGunHit,
	    FireRailGun,
	    PowerSawHit,
        FlameThrowerHit,
        FireFlameThrower,
        FireCombatRifle,
        HitByCombatRifle,
        HitByPounder,
        NotSet,
    }

	[IgnoreValidation]
    public Transform mEffectsRoot;

    Transform[] mEffectSubRoots;

    // The one that owns us, the GameObject attached.
    private BotVisualsConfig mAttachedVisualConfig;

	protected override void Awake()
	{
		base.Awake();
        mEffectsRoot = base.transform.FindChild(cRecourcesFolder);
        // Sides are indexed 0 Front, 1 Left, 2 Back, 3 Right; the effectSide argument of
        // ActivateEffect indexes this array directly.
        mEffectSubRoots = new Transform[4];
        mEffectSubRoots[0] = mEffectsRoot.FindChild("Front");
        mEffectSubRoots[1] = mEffectsRoot.FindChild("Left");
        mEffectSubRoots[2] = mEffectsRoot.FindChild("Back");
        mEffectSubRoots[3] = mEffectsRoot.FindChild("Right");

        // Taken from the same GameObject, so BotEffect can reach the left-hand weapon; it is null
        // if the bot has no BotVisualsConfig.
        mAttachedVisualConfig = GetComponent<BotVisualsConfig>();
    }

    /// <summary>
    /// Activates the effect at various sides, at the moment its only 4
    /// Front, Left, Back, Right.
    /// </summary>
    /// <param name="effectType">Effect type.</param>
    /// <param name="effectSide">Effect side. This is an int, because InputSerialisesation gives us an int.
    /// </param>
    public void ActivateEffect(string effectType, int effectSide = 0)
    {
        GameObject effectPrefab = BotEffectManager.Get.GetEffectPrefab(effectType);

        GameObject effect = Instantiate(effectPrefab) as GameObject;
        // effectSide must be in 0..3, otherwise the array access throws.
        effect.transform.parent = mEffectSubRoots[effectSide];
        // Reset back to the prefab's location, since we have to remove parents. Its looks like we have to do this.
        effect.transform.localPosition = effectPrefab.transform.position;
        effect.transform.localRotation = effectPrefab.transform.rotation;

        BotEffect be = effect.GetComponent<BotEffect>();
        if (be != null)
        {
            be.ActiveEffect(mAttachedVisualConfig);
        }
    }

    public void ActivateEffectAttachOnRoot(string effectType)
    {
        GameObject effectPrefab = BotEffectManager.Get.GetEffectPrefab(effectType);

        GameObject effect = Instantiate(effectPrefab) as GameObject;
        effect.transform.parent = mEffectsRoot;
        // Reset back to the prefab's location, since we have to remove parents. Its looks like we have to do this.
        effect.transform.localPosition = effectPrefab.transform.position;
        effect.transform.localRotation = effectPrefab.transform.rotation;

        BotEffect be = effect.GetComponent<BotEffect>();
        if (be != null)
        {
            be.ActiveEffect(mAttachedVisualConfig);
        }
    }
}
