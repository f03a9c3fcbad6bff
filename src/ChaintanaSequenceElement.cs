/*
 * Plays a right-hand weapon strike on the bot found in the block in front of the attacker, then
 * applies base damage. The first Update call only builds the attacker clip, the victim's hit clip
 * and its impact effect. The next call starts the clips and the camera, and later calls wait for
 * the attacker clip and then the victim clip to end before damage is dealt.
 */
using UnityEngine;

public class ChaintanaSequenceElement : SequenceElement
{
	private BotState mBot;
	private AnimOneShot mAnimOneShot;

	private BotState mVictim;
	private AnimOneShot mVictimsAnim;

	private bool mIsInit;
	
	public ChaintanaSequenceElement(BotState bot)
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
		
		// Play the animation for the attacker.
		if(!mAnimOneShot.HasStarted())
		{
			mAnimOneShot.FadeIn();
			if(DojoManager.Get.TurnStage == TurnStage.PlayerMoves)
			{
				DojoCameraManager.Get().ActivateModeHeelCam(mBot, 0);
			}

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
			if(mVictim == null)
				return true;
			
			if(mVictimsAnim.IsFinished())
			{
				// Damage is dealt only once the attacker clip and the victim clip have both
				// finished.
				mBot.RightHandWeapon.DoBaseDamage(mVictim, null);

				// Set the victim's state to 'idle' if the victim is still alive
				if(mVictim.Alive)
					mVictim.GetBotModel().animation.Play(ANIM_NAME_IDLE);
				
				return true;
			}
		}
		
		return false;
	}
	
	private void InitSequence()
	{
		bool hasVictim = false;

		// Figure out the target.
		hasVictim = mBot.RightHandWeapon.PeekFrontOneBlock(ref mVictim, 
			mBot.GridPosition.ToUnityVector2(), mBot.FacingDirection, DojoManager.Get.CurrentMatchState);
		
		// Preparing the attacker animations.
		mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, mBot.RightHandWeapon.Animations[0]);

		// Get the direct victim as a collision object.
		if(mVictim != null)
		{
			// The victim's damage handler is told which weapon hits it, whether or not the peek
			// counted the bot as a victim.
			DamageEventHandler damEventHandler = mVictim.GetBotModel().GetComponent<DamageEventHandler>();
			damEventHandler.AttackerWeapon = mBot.RightHandWeapon;
		}
		
		if(hasVictim)
		{
			FacingDir index = BotState.ReturnHitReactAnimationIndex(mBot, mVictim);
			mVictimsAnim = new AnimOneShot
				(mVictim.GetBotModel().animation, mBot.RightHandWeapon.HitAnimations[(int)index]);
			
			// Set the impact effects
			BotEffectHandler effectHandler = mVictim.GetBotModel().GetComponent<BotEffectHandler>();
			effectHandler.ActivateEffect(mBot.RightHandWeapon.ImpactEffects[0], (int)index);
		}
		else
		{
			// When the peek reports no victim, any bot written through the ref argument is
			// dropped, so Update treats the strike as a miss.
			mVictim = null;
			mVictimsAnim = null;
		}
		
		mIsInit = true;
	}
}
