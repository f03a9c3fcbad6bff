/*
 * Plays a right-hand weapon punch against the bot returned by FetchEffectingBot and applies base
 * damage. Initialisation builds the attacker clip and, when there is a victim, its hit clip and
 * impact effect, and gives its damage handler the weapon. The following call starts both clips and
 * the camera, and damage waits for both clips to finish.
 */
using UnityEngine;

public class FistSequenceElement : SequenceElement
{
	private BotState mBot;
	private AnimOneShot mAnimOneShot;
	
	private BotState mVictim;
	private AnimOneShot mVictimsAnim;
	
	private bool mIsInit;
	
	public FistSequenceElement(BotState bot)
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
			// The attacker is followed during the player's turn; during the opponent's turn the
			// camera goes to the victim instead.
			if(DojoManager.Get.TurnStage == TurnStage.PlayerMoves)
			{
				DojoCameraManager.Get().ActivateModeHeelCam(mBot, 0);
			}
			mAnimOneShot.FadeIn();
			
			if(mVictimsAnim != null)
			{
				if(DojoManager.Get.TurnStage == TurnStage.OpponentMoves)
				{
					DojoCameraManager.Get().ActivateModeHeelCam(
						mVictim,
						(int)BotState.ReturnHitReactAnimationIndex(mBot, mVictim));
				}
				mVictimsAnim.FadeIn();
			}

			return false;
		}
		
		if(mAnimOneShot.IsFinished())
		{
			mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
			// With no victim the element ends as soon as the attacker clip finishes.
			if(mVictimsAnim == null)
				return true;
			
			if(mVictimsAnim.IsFinished())
			{
				mBot.RightHandWeapon.DoBaseDamage(mVictim, null);

				if(mVictim.Alive)
					mVictim.GetBotModel().animation.Play(ANIM_NAME_IDLE);
				return true;
			}
			
			return false;
		}

		return false;
	}

	private void InitSequence()
	{
		// Only the weapon's first impact effect is used.
		int index = 0;
		
		// Initialize attacker animations.
		mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, mBot.RightHandWeapon.Animations[0]);
		
		// Fetch the victim
		mVictim = mBot.RightHandWeapon.FetchEffectingBot(mBot.GridPosition.ToUnityVector2(), 
			mBot.FacingDirection, DojoManager.Get.CurrentMatchState);
		
		if(mVictim != null)
		{
			// Initialize victim animations and effects.
			int victimHitIndex = (int)BotState.ReturnHitReactAnimationIndex(mBot, mVictim);
			// The hit clip is chosen by the index returned for this attacker and victim, the same
			// index passed to the impact effect.
			mVictimsAnim = new AnimOneShot(mVictim.GetBotModel().animation, mBot.RightHandWeapon.HitAnimations[victimHitIndex]);
			BotEffectHandler effectHandler = mVictim.GetBotModel().GetComponent<BotEffectHandler>();
			effectHandler.ActivateEffect(mBot.RightHandWeapon.ImpactEffects[index], victimHitIndex);
			
			DamageEventHandler damageHandler = mVictim.GetBotModel().GetComponent<DamageEventHandler>();
			damageHandler.AttackerWeapon = mBot.RightHandWeapon;
		}
		else
			mVictimsAnim = null;
		
		mIsInit = true;
	}
}
