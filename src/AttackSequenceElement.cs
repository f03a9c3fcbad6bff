using UnityEngine;
using Wendy;
using System.Collections.Generic;

/// <summary>
/// Plays a weapon attack that can have one direct victim and several splash victims. The first
/// Update only sets things up. Later updates wait for the attacker's animation and every victim's
/// animation before damage is applied.
/// </summary>
public class AttackSequenceElement : SequenceElement
{
	private BotState mBot;
	private AnimOneShot mAnimOneShot;
	private bool mIsSequenceInitialised;
	
	/// <summary>
	/// Represents the victim that is in the direct line of attack.
	/// </summary>
	private BotState mVictim;
	
	/// <summary>
	/// Represents all the bots that are victims of the splash damage.
	/// </summary>
	private List<BotState> mSplashVictims;
	
	/// <summary>
	/// All animations for all victims.
	/// </summary>
	private List<AnimOneShot> mVictimsAnims;
	
	/// <summary>
	/// Checks if the victim has started the animation
	/// </summary>
	private List<bool> mIsVictimAnimStarted;
	
	/// <summary>
	/// Total number of possible victims (direct victims + splash victims).
	/// </summary>
	private int mTotalVictims;
	
	/// <summary>
	/// The damage event source this attack listens to, so its handler is removed when it ends.
	/// </summary>
	private DamageEventHandler mDamageEventHandler;
	
	public AttackSequenceElement(BotState bot)
	{
		mBot = bot;
	}
	
	public override bool Update()
	{
		// Set-up runs once and returns false, so the animations start on the next update at the
		// earliest.
		if(!mIsSequenceInitialised)
		{
			mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, mBot.Weapon.Animations[0]);
			List<Vector2> blockPositions = new List<Vector2>();
			
			// Either victim result can be absent, and the splash list is read before any null
			// check. Block positions let splash reactions be aimed when there is no direct victim.
			mVictim = mBot.Weapon.FetchEffectingBot(
				mBot.GridPosition.ToUnityVector2(), mBot.FacingDirection, 
				DojoManager.Get.CurrentMatchState, out mSplashVictims, out blockPositions);
			
			mVictimsAnims = new List<AnimOneShot>();

			// bool to check if any of the victims are alive
			bool atleastOneVictimIsAlive = false;
			foreach(BotState b in mSplashVictims) 
			{
				if(b.Alive) 
				{
					atleastOneVictimIsAlive = true;
					break;
				}
			}
			if(mVictim != null && mVictim.Alive)
				atleastOneVictimIsAlive = true;
			
			// When every victim is already dead, no hit reactions are built and the started-flag
			// list stays empty. That lets IsVictimAimStarted pass straight away.
			if(atleastOneVictimIsAlive)
			{
				if(mVictim != null || (mSplashVictims != null && mSplashVictims.Count > 0))
				{
					mIsVictimAnimStarted = new List<bool>();
					
					// Create the complete collection of all victims and get the total number
					List<BotState> allVictims = new List<BotState>();
					if(mVictim != null)
					{
						// Flags are set only when the damage event fires. Until then the attack
						// cannot finish.
						mIsVictimAnimStarted.Insert(0, false);
						allVictims.Add(mVictim);
						mTotalVictims = 1;
						
						// Victim exists, play the victim's animation
						FacingDir index = BotState.ReturnHitReactAnimationIndex(mBot, mVictim);
						AnimOneShot newAnimOneShot = new AnimOneShot(mVictim.GetBotModel().animation, mBot.Weapon.HitAnimations[(int)index]);
						
						// Add the animation
						mVictimsAnims.Add(newAnimOneShot);
					}
					else
						mTotalVictims = 0;
					
					// Victim exists, need to play its animation
					if(mSplashVictims != null && mSplashVictims.Count > 0)
					{
						// The total counts the direct victim plus all splash victims.
						mTotalVictims += mSplashVictims.Count;
						
						for( int i= mTotalVictims - mSplashVictims.Count; i < mTotalVictims; i++)
							mIsVictimAnimStarted.Insert(i, false);
						
						foreach(BotState b in mSplashVictims)
						{
							allVictims.Add(b);
							
							// Splash reactions face away from the direct victim if there is one.
							// Otherwise they face as if hit from the far side of the attacker.
							FacingDir index = FacingDir.XNegative;
							
							if(mVictim != null)
								index = BotState.ReturnHitReactAnimationIndex(mVictim, b);
							else if(blockPositions.Count > 0)
								index = BotState.ReturnHitReactAnimationIndex(new BotState{ FacingDirection = FetchInvertFaceDir(mBot.FacingDirection) }, b);
							
							AnimOneShot newAnimOneShot = new AnimOneShot(b.GetBotModel().animation, mBot.Weapon.HitAnimations[(int)index]);
							
							// Add the animation
							mVictimsAnims.Add(newAnimOneShot);
						}
					}
					
					// If player opponent, then the splash objects hit.
					if(DojoManager.Get.TurnStage == TurnStage.OpponentMoves)
					{
						BotState botToTarget;
						if(mVictim != null)
							botToTarget = mVictim;
						else
							botToTarget = mSplashVictims[0];
						
						DojoCameraManager.Get().ActivateModeHeelCam(
							botToTarget, (int)BotState.ReturnHitReactAnimationIndex(mBot, botToTarget));
					}

					// Victim animations and impact effects are not started here. They wait for the
					// damage event, so the reactions line up with the moment of impact.
					if(mVictim != null) {
						DamageEventHandler damageHandler = mVictim.GetBotModel().GetComponent<DamageEventHandler>();
						damageHandler.AttackerWeapon = mBot.Weapon;
						
						damageHandler.Id = 0;
						mDamageEventHandler = damageHandler;
						damageHandler.EventAttacked += OnDamageEvent;
					} else if(mBot.Weapon.SplashDamage > 0) {
						DamageEventHandler damageHandler = mBot.GetBotModel().GetComponent<DamageEventHandler>();
						damageHandler.AttackerWeapon = mBot.Weapon;
						
						damageHandler.Id = 0;
						mDamageEventHandler = damageHandler;
						damageHandler.EventProjectileHitOnBlockerObject += OnDamageEvent;
					}
				}
				else
					mIsVictimAnimStarted = new List<bool>();
			
			} // End checks if the attack is towards bots.
			else
				mIsVictimAnimStarted = new List<bool>();
			
			// Attack effects initialization.
			if(mBot.Weapon.AttackEffects.Count > 0)
			{
				string AttackEffectName = mBot.Weapon.AttackEffects[0];
				BotEffectHandler effectHandler = mBot.GetBotModel().GetComponent<BotEffectHandler>();
				effectHandler.ActivateEffect(AttackEffectName, 0);
			}

			mIsSequenceInitialised = true;
			return false;
		}
		
		
		
		// Play attacker animation
		if(!mAnimOneShot.HasStarted())
		{
			// Play weapon animation
			BotVisualsConfig botVisualsConfig = mBot.GetBotModel().GetComponent<BotVisualsConfig>();
			// The left-hand weapon animation plays only if that weapon has clips.
			if(botVisualsConfig != null && botVisualsConfig.WeponAttachedLeft != null)
			{
				Animation animation = botVisualsConfig.WeponAttachedLeft.animation;
				if(animation != null && animation.GetClipCount() > 0)
					botVisualsConfig.WeponAttachedLeft.animation.Play();
			}
			
			// If the attacking player is an opponent, heel cam the attacker.
			if(DojoManager.Get.TurnStage == TurnStage.PlayerMoves)
			{
				DojoCameraManager.Get().ActivateModeHeelCam(mBot, 0);
			}
			
			mAnimOneShot.FadeIn();
			return false;
		}
		
		// The step waits for three things: the attacker's animation is done, the victims have been
		// triggered, and every victim animation has finished.
		if(mAnimOneShot.IsFinished() && IsVictimAimStarted())
		{
			// All animations completed?
			bool victimsAnimsCompleted = true;
			
			if(mVictimsAnims.Count > 0)
			{
				foreach(AnimOneShot a in mVictimsAnims)
				{
					if(!a.IsFinished())
						victimsAnimsCompleted = false;
				}
			}
			
			if(victimsAnimsCompleted)
			{
				// Do direct damage to the victim.
				if(mVictim != null)
				{
					// Direct damage is applied before splash damage.
					mBot.Weapon.DoBaseDamage(mVictim, mBot);
					
					// Set the attacker's state to 'idle'
					mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
				}
				
				// Do splash damage to the victims.
				if(mSplashVictims != null && mSplashVictims.Count > 0)
				{
					foreach(BotState b in mSplashVictims)
					{
						mBot.Weapon.DoSplashDamage(b);
						
						// Set the victim's state to 'idle'
						b.GetBotModel().animation.Play(ANIM_NAME_IDLE);
					}
				}
				
				// The damage event source outlives this attack, so its handler is removed.
				if(mDamageEventHandler != null)
				{
					mDamageEventHandler.EventAttacked -= OnDamageEvent;
					mDamageEventHandler.EventProjectileHitOnBlockerObject -= OnDamageEvent;
				}
				
				// This is the only place the attack reports completion.
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// The damage event's handler: it starts the victims' reactions and effects.
	/// </summary>
	private void OnDamageEvent(object sender, DamageEventHandler.AttackedEventArgs args)
	{
		InitiatateAllVictimsAnimations();
		InitiatateAllVictimsEffects();
	}
	
	/// <summary>
	/// Called from the damage event. It starts every victim reaction and marks them all as started.
	/// </summary>
	private void InitiatateAllVictimsAnimations()
	{
		// Play victim aniamations
		foreach(AnimOneShot a in mVictimsAnims)
			a.FadeIn();
		
		for(int i=0; i<mIsVictimAnimStarted.Count; i++)
			mIsVictimAnimStarted[i] = true;
	}
	
	/// <summary>
	/// Initiates all victims with effects.
	/// </summary>
	private void InitiatateAllVictimsEffects()
	{
		// Play the hit animation of the victim.
		if(mVictim != null)
		{
			BotEffectHandler effectHandler = mVictim.GetBotModel().GetComponent<BotEffectHandler>();
			FacingDir index = BotState.ReturnHitReactAnimationIndex(mBot, mVictim);
			effectHandler.ActivateEffect(mBot.Weapon.ImpactEffects[0], (int)index);
		}
		
		if(mSplashVictims != null && mSplashVictims.Count > 0)
		{
			foreach(BotState b in mSplashVictims)
			{
				BotEffectHandler effectHandler = b.GetBotModel().GetComponent<BotEffectHandler>();
				
				FacingDir index = FacingDir.XNegative;
				
				if(mVictim != null)
					index = BotState.ReturnHitReactAnimationIndex(mVictim, b);
				else
					index = BotState.ReturnHitReactAnimationIndex(new BotState{ FacingDirection = FetchInvertFaceDir(mBot.FacingDirection) }, b);
				
				effectHandler.ActivateEffect(mBot.Weapon.ImpactEffects[0], (int)index);
			}
		}
	}
	
	/// <summary>
	/// Turns a facing round by half a turn, assuming four directions. For example, 3 becomes 1, and
	/// 1 becomes -1 + 4 = 3.
	/// </summary>
	private FacingDir FetchInvertFaceDir(FacingDir direction)
	{
		int i = ((int)direction - 2);
		
		if(i < 0) i += 4;
		return (FacingDir)i;
	}

	/// <summary>
	/// An empty flag list counts as started.
	/// </summary>
	private bool IsVictimAimStarted()
	{
		if(mIsVictimAnimStarted.Count > 0)
		{
			foreach(bool isAnimStarted in mIsVictimAnimStarted)
			{
				if(!isAnimStarted)
					return false;
			}
		}
		else
			return true;
		
		return true;
	}
}
