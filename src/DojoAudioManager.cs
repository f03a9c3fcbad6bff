/*
 * Holds the bot sound clips and plays them by BotSoundEffects value. Awake registers the singleton
 * and copies the clip fields into soundEffectsList in a fixed order. PlaySoundEffect and
 * GetAudioClip then index that list with the enum's integer value, so the order of the Add calls
 * is the mapping from enum to clip. winMusic, loseMusic, botSelection and Generic are never added,
 * so they are reachable only as fields.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class DojoAudioManager : CalletorBehaviour
{
	// Music clips
	public AudioClip winMusic;
	public AudioClip loseMusic;
	
	
	// Sounds
	public AudioClip	idleSound;
	public AudioClip	hackSound;
	public AudioClip    respawnSound;
	public AudioClip	deathSound;
	public AudioClip winSound;
	public AudioClip loseSound;
	
	public AudioClip runStartSound;
	public AudioClip runStopSound;
	public AudioClip runCycleSound;
	public AudioClip walkBackwardsSound;
	public AudioClip turnLeftSound;
	public AudioClip turnRightSound;
	public AudioClip sentryStartSound;
	public AudioClip sentryStopSound;
	
	public AudioClip hitByRocketSound;
	public AudioClip hitByLaserSound;
    public AudioClip hitByStrongPunch;
    public AudioClip hitByLightPunch;
    public AudioClip hitByXLeftBackRightSound;

	public AudioClip fireRocketSound;
	public AudioClip fireLaserSound;
    public AudioClip strongPunchSound;
    public AudioClip lightPunchSound;
    public AudioClip slashSound;

	// Hack custom weapon sounds
	public AudioClip laserAxeAttack;
	public AudioClip laserAxeImpact;

	public AudioClip railGunFire;

	public AudioClip flameThrowerAttack;
	public AudioClip flameThrowerImpact;

	public AudioClip combatRifleAttack;
	public AudioClip combatRifleImpact;

	public AudioClip circularSawAttack;
	public AudioClip circularSawImpact;

	public AudioClip pounderAttack;
	public AudioClip pounderImpact;

	public AudioClip gatlingGunAttack;
	public AudioClip gatlingGunImpact;

    // New Bot types

    // Light
    public AudioClip SideStep;

    // Medium
    public AudioClip MediumRunStart;
    public AudioClip MediumRunStop;
    public AudioClip MediumRunCycle;
    public AudioClip MediumWalkBackwards;
    public AudioClip MediumSideStep;
    public AudioClip MediumDeath;
    public AudioClip MediumTurnLeft;
    public AudioClip MediumTurnRight;
    public AudioClip StrikeAttack;
    public AudioClip StrikeImpact;

    // Heavy
    public AudioClip hitByChaintanaSound;

	// Bot Selection/Creation FX:
	public AudioClip botSelection;
	
	//Generic
	public AudioClip Generic;

	/// <summary>
	/// Position is the key: entry n is the clip for the BotSoundEffects value whose integer is n.
	/// Inserting or moving an Add shifts every later value onto the wrong clip.
	/// </summary>
	private List<AudioClip>	soundEffectsList = new List<AudioClip>();
	/// <summary>
	/// Set in Awake; Get returns null before then.
	/// </summary>
	private static DojoAudioManager sInstance;

	public static DojoAudioManager Get
	{
		get { return sInstance; }
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		sInstance = this;
		
		// Unassigned fields are added as null, so they still take their slot and later indices
		// stay aligned.
		soundEffectsList.Add(idleSound);
		soundEffectsList.Add(hackSound);
		soundEffectsList.Add(respawnSound);
		soundEffectsList.Add(deathSound);
		soundEffectsList.Add(winSound);
		soundEffectsList.Add(loseSound);
		soundEffectsList.Add(runStartSound);
		soundEffectsList.Add(runCycleSound);
		// runCycleSound is added before runStopSound, unlike the field order, so the enum's order
		// decides and not the declarations.
		soundEffectsList.Add(runStopSound);
		soundEffectsList.Add(walkBackwardsSound);
		soundEffectsList.Add(turnLeftSound);
		soundEffectsList.Add(turnRightSound);
		soundEffectsList.Add(sentryStartSound);
		soundEffectsList.Add(sentryStopSound);

		soundEffectsList.Add(hitByRocketSound);
		soundEffectsList.Add(hitByLaserSound);
		soundEffectsList.Add(hitByStrongPunch);
		soundEffectsList.Add(hitByLightPunch);
        soundEffectsList.Add(hitByXLeftBackRightSound);

		soundEffectsList.Add(fireRocketSound);
		soundEffectsList.Add(fireLaserSound);
		soundEffectsList.Add(strongPunchSound);
		soundEffectsList.Add(lightPunchSound);
		soundEffectsList.Add(slashSound);

		soundEffectsList.Add(laserAxeAttack);
		soundEffectsList.Add(laserAxeImpact);

		soundEffectsList.Add(railGunFire);

		soundEffectsList.Add(flameThrowerAttack);
		soundEffectsList.Add(flameThrowerImpact);

		soundEffectsList.Add(combatRifleAttack);
		soundEffectsList.Add(combatRifleImpact);

		soundEffectsList.Add(circularSawAttack);
		soundEffectsList.Add(circularSawImpact);

		soundEffectsList.Add(pounderAttack);
		soundEffectsList.Add(pounderImpact);

		soundEffectsList.Add(gatlingGunAttack);
		soundEffectsList.Add(gatlingGunImpact);

        // New bots
        soundEffectsList.Add(SideStep);
        soundEffectsList.Add(MediumRunStart);
        soundEffectsList.Add(MediumRunStop);
        soundEffectsList.Add(MediumRunCycle);
        soundEffectsList.Add(MediumWalkBackwards);
        soundEffectsList.Add(MediumSideStep);
        soundEffectsList.Add(StrikeAttack);
        soundEffectsList.Add(StrikeImpact);

        // New heavy bot
        soundEffectsList.Add(hitByChaintanaSound);
        // These three follow hitByChaintanaSound rather than the other medium clips; new entries
        // go at the end of the list to keep existing indices.
        soundEffectsList.Add(MediumDeath);
        soundEffectsList.Add(MediumTurnLeft);
        soundEffectsList.Add(MediumTurnRight);
	}
	
	public void PlayMusic( MusicClips clip )
	{
	}
	
	public void PlaySoundEffect( BotSoundEffects sfx, Vector3 location)
	{
		// An enum value past the end of the list throws ArgumentOutOfRangeException, and a null
		// slot passes a null clip to PlayClipAtPoint.
		AudioClip clip = soundEffectsList[(int)sfx];
		// PlayClipAtPoint plays through a temporary source at the given world position, not
		// through the required AudioSource.
		AudioSource.PlayClipAtPoint(clip, location);
	}
	
	public AudioClip GetAudioClip(BotSoundEffects sfx)
	{
		AudioClip clip = soundEffectsList[(int)sfx];
		return clip;
	}
}
