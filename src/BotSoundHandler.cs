/*
 * Plays a bot's sound effects and starts its weapon fire effects through the shared audio and
 * graphics managers. Most Play methods pick one BotSoundEffects value, fetch its clip from
 * DojoAudioManager, put it on the component's single audio source and play it, so each new sound
 * replaces the one before. A few methods pick a variant first: from the bot's state (bot type or
 * right-hand weapon name), read through the BotDojoHelper on the same GameObject, or from the
 * attacker's weapon type on a DamageEventHandler on the same GameObject. The win and lose sounds
 * halve the volume outside challenge mode, and ResetSounds sets it back to full.
 */
using UnityEngine;

public class BotSoundHandler : CalletorBehaviour
{
	// Use this for initialization
	override protected void Awake ()
	{
		// The base class's own setup still runs because this override calls through to it first.
		base.Awake();
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	/// <summary>
	/// Win and lose scale the current volume rather than setting it, so repeated calls keep
	/// shrinking it (1.0, then 0.5, then 0.25). This puts it back to full.
	/// </summary>
	public void ResetSounds()
	{
		audio.volume = 1.0f;
	}
	
	public void FireCombatRifle()
	{
		// GetBotState runs before the call, so this needs a BotDojoHelper on the same GameObject.
		// The four methods below follow the same pattern.
		DojoGraphicsManager.Get.FireComabtRifleEffects(gameObject, GetBotState());
	}
	
	public void FireLaser()
	{
		DojoGraphicsManager.Get.FireLaserEffects(gameObject, GetBotState());
	}
	
	public void FireRocket()
	{
		DojoGraphicsManager.Get.FireRocketEffects(gameObject, GetBotState());
	}
	
	public void FireGatlinggun()
	{
		DojoGraphicsManager.Get.FireGatlinggun(gameObject, GetBotState());
	}
	
	public void FireRailgun()
	{
		DojoGraphicsManager.Get.FireRailgun(gameObject, GetBotState());
	}
	
	public void PlayFireLaserSound()
	{
		// Play restarts the shared source with the new clip and cuts off any sound still playing
		// on it. Every Play method in this class uses this same source.
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.FireLaser);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayFireRocketSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.FireRocket);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlaySlashSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.Slash);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayStrongPunchSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.StrongPunch);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayLightPunchSound()
	{
		// LightPunch is the default and is kept when the bot state or its right-hand weapon is
		// null.
		BotSoundEffects enumIndex = BotSoundEffects.LightPunch;
		BotState botState = GetBotState();
		if (botState != null) {
			if (botState.RightHandWeapon != null) {
				// Only an exact, case-sensitive match on "Fist" switches to StrikeAttack. A
				// right-hand weapon with any other name keeps LightPunch.
				if (botState.RightHandWeapon.WeaponName == "Fist") {
					enumIndex = BotSoundEffects.StrikeAttack;
				}
			}
		}
		
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(enumIndex);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayerHitByLaserSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.HitByLaser);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayHitByRocketSound()
	{
		BotSoundEffects enumIndex = BotSoundEffects.HitByRocket;
		// The default rocket hit is kept when no DamageEventHandler is attached, because the Unity
		// object check is false for a missing component.
		DamageEventHandler dmgHandler = GetComponent<DamageEventHandler>();
		if( dmgHandler ) {
			// Any of the five CombatRifle variants swaps the sound to CombatRifleImpact. Every
			// other weapon type keeps HitByRocket.
			if (dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.CombatRifle ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.CombatRifleElectric ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.CombatRifleFire ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.CombatRifleHeavy ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.CombatRifleLight) {
				enumIndex = BotSoundEffects.CombatRifleImpact;
			}
		}
		
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(enumIndex);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayHitByStrongPunchSound()
	{
		BotSoundEffects enumIndex = BotSoundEffects.HitByStrongPunch;
		DamageEventHandler dmgHandler = GetComponent<DamageEventHandler>();
		if( dmgHandler ) {
			// Any of the five Pounder variants plays PounderImpact instead of the generic
			// strong-punch hit.
			if (dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.Pounder ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.PounderElectric ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.PounderFire ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.PounderHeavy ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.PounderLight) {
				enumIndex = BotSoundEffects.PounderImpact;
			}
		}
		
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(enumIndex);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayHitByLightPunchSound()
	{
		BotSoundEffects enumIndex = BotSoundEffects.HitByLightPunch;
		DamageEventHandler dmgHandler = GetComponent<DamageEventHandler>();
		if( dmgHandler ) {
			// The two checks test different weapon types, and a weapon has one type, so at most
			// one of them changes the sound. Their order does not matter.
			if( dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.FistMedium ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.FistHeavy) {
				enumIndex = BotSoundEffects.StrikeImpact;
			}
			
			// Any of the five LaserAxe variants gives LaserAxeImpact.
			if (dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.LaserAxe ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.LaserAxeElectric ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.LaserAxeFire ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.LaserAxeHeavy ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.LaserAxeLight) {
				enumIndex = BotSoundEffects.LaserAxeImpact;
			}
		}
		
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(enumIndex);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayHitByXLeftBackRightSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.HitByXLeftBackRight);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayHackSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.Hack);
		audio.clip = clip;
		audio.Play();	
	}
	
	public void PlayRespawnSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.Respawn);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayDeathSound()
	{
		BotSoundEffects sfxIndex = BotSoundEffects.Death;
		BotState botState = GetBotState();
		// A Medium bot gets MediumDeath. Any other type, or a null bot state, gets the generic
		// Death.
		if( botState != null ) {
			if( botState.BotType == BotType.Medium ) {
				sfxIndex = BotSoundEffects.MediumDeath;	
			}
		}
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(sfxIndex);
		
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayWinSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.Win);
		audio.clip = clip;
		
		// The current volume is halved, not a fixed level. Starting from 1.0, one non-challenge
		// win gives 0.5, and without ResetSounds the next gives 0.25. In challenge mode the volume
		// is left as it is.
		float vol = audio.volume;
		if (!DojoManager.Get.IsChallengeMode()) {
			vol = audio.volume * 0.5f;
		}
		audio.volume = vol;
		
		audio.Play();
	}
	
	public void PlayLoseSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.Lose);
		audio.clip = clip;
		
		// Same rule as the win sound: outside challenge mode the current volume is halved before
		// playing.
		float vol = audio.volume;
		if (!DojoManager.Get.IsChallengeMode()) {
			vol = audio.volume * 0.5f;
		}
		audio.volume = vol;
		
		audio.Play();
	}
	
	public void PlaySentryStartSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.SentryStart);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlaySentryStopSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.SentryStop);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayRunStartSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.RunStart);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayRunStopSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.RunStop);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayRunCycleSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.RunCycle);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayWalkBackwardsSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.WalkBackwards);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayTurnLeftSound()
	{
		BotSoundEffects sfxIndex = BotSoundEffects.TurnLeft;
		BotState botState = GetBotState();
		// Medium bots get their own turn sound. A null state falls back to TurnLeft.
		if( botState != null ) {
			if( botState.BotType == BotType.Medium ) {
				sfxIndex = BotSoundEffects.MediumTurnLeft;	
			}
		}
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(sfxIndex);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayTurnRightSound()
	{
		BotSoundEffects sfxIndex = BotSoundEffects.TurnRight;
		BotState botState = GetBotState();
		// Same as the left turn: Medium bots use MediumTurnRight, everything else uses TurnRight.
		if( botState != null ) {
			if( botState.BotType == BotType.Medium ) {
				sfxIndex = BotSoundEffects.MediumTurnRight;	
			}
		}
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(sfxIndex);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayLaserAxeAttack()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.LaserAxeAttack);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayLaserAxeImpact()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.LaserAxeImpact);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayRailGunFire()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.RailGunFire);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayFlameThrowerFire()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.FlameThrowerAttack);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayFlameThrowerImpact()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.FlameThrowerImpact);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayCombatRifleFire()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.CombatRifleAttack);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayCombatRifleImpact()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.CombatRifleImpact);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayCircularSawFire()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.CircularSawAttack);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayCircularSawImpact()
	{
		BotSoundEffects enumIndex = BotSoundEffects.CircularSawImpact; 
		DamageEventHandler dmgHandler = GetComponent<DamageEventHandler>();
		// Any of the five Chaintana variants swaps the saw impact for hitByChaintanaSound. Without
		// a DamageEventHandler the default CircularSawImpact plays.
		if( dmgHandler ) {
			if (dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.Chaintana ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.ChaintanaElectric ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.ChaintanaFire ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.ChaintanaHeavy ||
				dmgHandler.AttackerWeapon.WeaponType == TypeOfWeapon.ChaintanaLight) {
				enumIndex = BotSoundEffects.hitByChaintanaSound;
			}
		}
		
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(enumIndex);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayPounderFire()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.PounderAttack);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayPounderImpact()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.PounderImpact);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayGattlingGunFire()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.GatlingGunAttack);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayGattlingGunImpact()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.GatlingGunImpact);
		audio.clip = clip;
		audio.Play();
	}
	
	/// <summary>
	/// The Medium movement sounds here do not check the bot type. The caller picks these or the
	/// generic versions above, unlike the turn sounds, which choose for themselves.
	/// </summary>
	public void PlayMediumRunStartSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.MediumRunStart);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayMediumRunStopSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.MediumRunStop);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayMediumRunCycleSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.MediumRunCycle);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayMediumWalkBackwardsSound()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.MediumWalkBackwards);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlayMediumSideStep()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.MediumSideStep);
		audio.clip = clip;
		audio.Play();
	}
	
	public void PlaySideStep()
	{
		AudioClip clip = DojoAudioManager.Get.GetAudioClip(BotSoundEffects.SideStep);
		audio.clip = clip;
		audio.Play();
	}
	
	/// <summary>
	/// The helper is looked up again on each call. Callers only null-check the returned BotState,
	/// so the BotDojoHelper component itself must be present.
	/// </summary>
	private BotState GetBotState()
	{
		BotDojoHelper dojoHelper = gameObject.GetComponent<BotDojoHelper>();
		return dojoHelper.BotState;
	}
}
