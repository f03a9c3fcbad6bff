/*
 * Plays a flamethrower attack that hits a direct victim and splash victims in the line of fire,
 * and places flame effects where the fire reaches blockers. InitSequence fetches the victims and
 * blocker positions, gives each victim other than the attacker a hit clip and impact effect, and
 * raycasts toward each blocker. Update then starts all clips, waits for the attacker clip and
 * every victim clip, and applies base damage to the direct victim and splash damage to each splash
 * victim.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlameThrowerSequenceElement : SequenceElement
{
	private const string cEffectName = "Effect_Hit_Flamethrower";
	
	private BotState mBot;
	private AnimOneShot mAnimOneShot;
	
	// Consists of all victims
	private List<BotState> mAllVictims;
	private BotState mDirectVictim;
	private List<BotState> mSplashVictims;
	/// <summary>
	/// mAllVictims and mVictimsAnims stay null when neither a direct nor a splash victim was found;
	/// otherwise mAllVictims lists the direct victim first.
	/// </summary>
	private List<AnimOneShot> mVictimsAnims;
	
	/// <summary>
	/// Grid positions of blockers in the line of fire, filled by FetchEffectingBot.
	/// </summary>
	List<Vector2> mBlockerPos;
	
	private bool mIsInit;
	
	public FlameThrowerSequenceElement(BotState bot)
	{
		mBot = bot;
		mIsInit = false;
	}
	
	public override bool Update()
	{
		if(!mIsInit)
		{
			InitSequence();
			return false;
		}
		
		// Play Attacker's animation
		if(!mAnimOneShot.HasStarted())
		{
			mAnimOneShot.FadeIn();
			if(DojoManager.Get.TurnStage == TurnStage.PlayerMoves)
			{
				DojoCameraManager.Get().ActivateModeHeelCam(mBot, 0);
			}
			
			if(mVictimsAnims != null)
			{
				// For opponent, cam the direct victim.
				if(DojoManager.Get.TurnStage == TurnStage.OpponentMoves)
				{
					// mAllVictims[0] is the direct victim when there is one, else the first splash
					// victim.
					DojoCameraManager.Get().ActivateModeHeelCam(
						mAllVictims[0],
						(int)BotState.ReturnHitReactAnimationIndex(mBot, mAllVictims[0]));
				}
				
				foreach(AnimOneShot a in mVictimsAnims)
					a.FadeIn();
			}
			
			return false;
		}
		
		if(mAnimOneShot.IsFinished())
		{
			mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
			if(mAllVictims == null)
				return true;
			
			if(IsVictimAnimsFinished())
			{
				// There was a direct victim along the line of fire.
				if(mDirectVictim != null)
				{
					mBot.Weapon.DoBaseDamage(mDirectVictim, null);

					// Set the attacker's state to 'idle' only if it's still alive.
					if(mBot.Alive)
						mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
				}
				
				// Do splash damage
				foreach(BotState b in mSplashVictims)
				{
					mBot.Weapon.DoSplashDamage(b);
					
					// Set the victim's state to 'idle' only if it's still alive.
					if(b.Alive)
						b.GetBotModel().animation.Play(ANIM_NAME_IDLE);
				}
				
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns true only when every victim clip has finished; an empty list gives true, which
	/// happens when the only victim is the attacker itself.
	/// </summary>
	private bool IsVictimAnimsFinished()
	{
		bool victimsAnimsFinished = true;
		foreach(AnimOneShot a in mVictimsAnims)
			victimsAnimsFinished = victimsAnimsFinished && a.IsFinished();
		
		return victimsAnimsFinished;
	}
	
	private void InitSequence()
	{
		mVictimsAnims = new List<AnimOneShot>();
		
		// Initialize attacker animations.
		mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, mBot.Weapon.Animations[0]);
		
		mBlockerPos = new List<Vector2>();
		
		// Fetch the victim
		mDirectVictim = mBot.Weapon.FetchEffectingBot(mBot.GridPosition.ToUnityVector2(), 
			mBot.FacingDirection, DojoManager.Get.CurrentMatchState, 
			out mSplashVictims, out mBlockerPos);
		
		if(mDirectVictim != null || mSplashVictims.Count > 0)
		{
			mAllVictims = new List<BotState>();
			
			if(mDirectVictim != null)
				mAllVictims.Add(mDirectVictim);
			
			foreach(BotState b in mSplashVictims)
				mAllVictims.Add(b);
			
			// Hit reaction type, taken from the first victim.
			int hitAnimType = (int)BotState.ReturnHitReactAnimationIndex(mBot, mAllVictims[0]);

			// Create animations for all the victims.
			foreach(BotState b in mAllVictims)
			{
				// The attacker can appear among its own victims; it gets no hit clip, no impact
				// effect and no weapon set on its damage handler.
				if(b == mBot)
					continue;
				
				// Every victim uses the clip chosen for the first victim, so splash victims react
				// in the same direction as it.
				AnimOneShot tempVictimAnim = new AnimOneShot(
					b.GetBotModel().animation, mBot.Weapon.HitAnimations[hitAnimType]);
				mVictimsAnims.Add(tempVictimAnim);
			
				DamageEventHandler damageEventHandler = b.GetBotModel().GetComponent<DamageEventHandler>();
				damageEventHandler.AttackerWeapon = mBot.Weapon;

				BotEffectHandler effectHandler = b.GetBotModel().GetComponent<BotEffectHandler>();
				effectHandler.ActivateEffect(mBot.Weapon.ImpactEffects[0], hitAnimType);
			}
		}
		else
		{
			mAllVictims = null;
			mVictimsAnims = null;
		}

		// Activate the blocker effects.
		foreach(Vector2 v in mBlockerPos)
		{
			// Find blocker position
			Vector3 blockerPosition = DojoGraphicsManager.Get.GridToWorldSpace(v);
			Vector3 botPosition = mBot.GetBotModel().transform.position;
			
			botPosition.y = 1f;
			blockerPosition.y = 1f;
			
			// The ray starts at the attacker and points at the blocker, both lifted to height 1;
			// for a bot at (0,1,0) and a blocker at (2,1,0) the direction is (2,0,0).
			Ray ray = new Ray(botPosition, -1f * (botPosition - blockerPosition));
			RaycastHit rayCastHit;
			
			bool isBlockerHit = Physics.Raycast(ray, out rayCastHit);
			// The flame effect is placed only when the first collider hit is named "blockModel",
			// at the exact hit point.
			if(isBlockerHit && rayCastHit.collider.name.Equals("blockModel"))
			{
				GameObject effectPrefab = BotEffectManager.Get.GetEffectPrefab(cEffectName);
				GameObject torchEffect = Object.Instantiate(effectPrefab) as GameObject;
				torchEffect.transform.position = rayCastHit.point;
				torchEffect.SetActive(true);
			}
		}
		
		// The weapon's first attack effect, if it has one, plays on the attacker at index 0.
		if(mBot.Weapon.AttackEffects.Count > 0)
		{
			string AttackEffectName = mBot.Weapon.AttackEffects[0];
			BotEffectHandler effectHandler = mBot.GetBotModel().GetComponent<BotEffectHandler>();
			effectHandler.ActivateEffect(AttackEffectName, 0);
		}

		mIsInit = true;
	}
}
