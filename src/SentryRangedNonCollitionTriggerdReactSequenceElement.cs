/*
 * Plays a sentry bot's ranged attack on the victim its weapon finds from the sentry's tile and
 * facing, then applies damage. The constructor picks the victim or flags a misfire. Update is then
 * polled as a state machine: the first call sets up animations, camera and effects; later calls
 * fade both animations in until the sentry's has started; the final call runs once both animations
 * finish.
 */
using UnityEngine;


public class SentryRangedNonCollitionTriggerdReactSequenceElement : SequenceElement
{
	
	private BotState mSentryBot = null;
	private BotState mVictimBot = null;
	
	private AnimOneShot mAnimOneShot = null;
	private AnimOneShot mVictimAnimOneShot = null;
	
	private bool mIsSequenceInitialised = false;
	
	private DojoSequencer mDojoSequencer = null;
	
	private bool bMissfire = false;


	public SentryRangedNonCollitionTriggerdReactSequenceElement(BotState sentryBot)
	{
		mSentryBot = sentryBot;

		// With no victim the element is a misfire, and Update ends on its first call.
		BotState TriggeredVictim = mSentryBot.Weapon.FetchEffectingBot( mSentryBot.GridPosition.ToUnityVector2() , mSentryBot.FacingDirection , DojoManager.Get.CurrentMatchState );

		if( TriggeredVictim != null )
		{
			mVictimBot = TriggeredVictim;
		}
		else
		{
			bMissfire = true;
		}
	}

	public bool IsMissFire()
	{
		return bMissfire;
	}

	public override bool Update()
	{
		if ( bMissfire )
		{
			return true;
		}
		// Initialisation
		if(!mIsSequenceInitialised)
		{
			
			mAnimOneShot = new AnimOneShot(mSentryBot.GetBotModel().animation, mSentryBot.Weapon.Animations[0]);
					
			if(DojoManager.Get.TurnStage == TurnStage.OpponentMoves)
			{
				DojoCameraManager.Get().ActivateModeHeelCam(mSentryBot, 0);
			}
			
			// The hit-react index picks the victim's hit animation from the weapon and is also
			// passed to the impact effect below.
			int id = (int)BotState.ReturnHitReactAnimationIndex(mSentryBot, mVictimBot);
			
			mVictimAnimOneShot = new AnimOneShot(mVictimBot.GetBotModel().animation, mSentryBot.Weapon.HitAnimations[id]);

			Debug.Log("------ Victims " + mVictimAnimOneShot);
			Debug.Log("------ Victims Modle " + mVictimBot  +" React Animation " + mSentryBot.Weapon.HitAnimations[id]);

			if(mSentryBot.Weapon.AttackEffects.Count > 0)
			{
				string effectName = mSentryBot.Weapon.AttackEffects[0];
				
				// Activate the bot weapon effect
				BotEffectHandler botWeaponEffectHandler = mSentryBot.GetBotModel().GetComponent<BotEffectHandler>();
				botWeaponEffectHandler.ActivateEffect(effectName, 0);
			}
			
			if(mSentryBot.Weapon.ImpactEffects.Count > 0)
			{
				// activate the bot damage effect
				BotEffectHandler victimEffectHandler = mVictimBot.GetBotModel().GetComponent<BotEffectHandler>();
				victimEffectHandler.ActivateEffect(mSentryBot.Weapon.ImpactEffects[0], id);
			}
			                                                                           
			mIsSequenceInitialised = true;
			
			// Returning here defers the fade-in to the next call.
			return false;
		}
		
		// FadeIn is repeated each call until the sentry one-shot reports it has started.
		if(!mAnimOneShot.HasStarted())
		{		
			if(DojoManager.Get.TurnStage == TurnStage.PlayerMoves)
			{
				DojoCameraManager.Get().ActivateModeHeelCam(mVictimBot, (int)BotState.ReturnHitReactAnimationIndex(mSentryBot, mVictimBot));
			}
			
			mAnimOneShot.FadeIn();
			mVictimAnimOneShot.FadeIn();
			
			return false;
		}
			
		// Damage is applied only after both the attack and the reaction have played out. Sentry
		// mode is then cleared and both bots return to idle.
		if(mAnimOneShot.IsFinished() && mVictimAnimOneShot.IsFinished())
		{
			
			mSentryBot.Weapon.CalculateSentryDamageResults(mVictimBot);
		
			mSentryBot.ClearSentryMode();
			
			mSentryBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
			mVictimBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
			DojoCameraManager.Get().ActivateModeHeelCam(mVictimBot, 0);
			
			return true;
		}
		
		return false;
	}	
}
