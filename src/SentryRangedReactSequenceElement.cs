/*
 * Plays a sentry bot's ranged attack in which the victim's reaction waits for the victim's damage
 * event instead of starting with the attack. The constructor finds the victim or flags a misfire.
 * On its first call, Update subscribes OnVictimAttacked to the victim's DamageEventHandler, and
 * that handler creates the hit animation and impact effect. The element finishes once both
 * animations end, or at once on a misfire or a dead victim, and each path that returns true
 * unsubscribes.
 */
using UnityEngine;



public class SentryRangedReactSequenceElement : SequenceElement
{
	
	private BotState mSentryBot = null;
	private BotState mVictimBot = null;
	
	private AnimOneShot mAnimOneShot = null;
	private AnimOneShot mVictimAnimOneShot = null;
	
	private bool mIsSequenceInitialised = false;
	
	private DojoSequencer mDojoSequencer = null;
	
	private DamageEventHandler mDamageEventHandler = null;
	
	private bool bMissfire = false;


	public SentryRangedReactSequenceElement(BotState sentryBot)
	{
		mSentryBot = sentryBot;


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
		// The misfire test comes first, so mVictimBot, which is null on a misfire, is never read.
		if ( bMissfire || !mVictimBot.Alive)
		{
			UnsubscribeDamageEvent();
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
			
			
			DamageEventHandler damageEventHandler = mVictimBot.GetBotModel().GetComponent<DamageEventHandler>();
			// The handler is subscribed inside this element and removed when it finishes.
			damageEventHandler.Id = 0;
			// Kept so UnsubscribeDamageEvent can detach the handler later.
			mDamageEventHandler = damageEventHandler;
			damageEventHandler.EventAttacked += OnVictimAttacked;
			
			
			
			if(mSentryBot.Weapon.AttackEffects.Count > 0)
			{
				string effectName = mSentryBot.Weapon.AttackEffects[0];
				
				// Activate the bot weapon effect
				BotEffectHandler botWeaponEffectHandler = mSentryBot.GetBotModel().GetComponent<BotEffectHandler>();
				botWeaponEffectHandler.ActivateEffect(effectName, 0);
			}
			

			
			mIsSequenceInitialised = true;
			

			
			return false;
		}
			
		// Only the sentry animation is faded in here; the victim's starts from the damage event.
		if(!mAnimOneShot.HasStarted())
		{		
			if(DojoManager.Get.TurnStage == TurnStage.PlayerMoves)
			{
				DojoCameraManager.Get().ActivateModeHeelCam(mVictimBot, (int)BotState.ReturnHitReactAnimationIndex(mSentryBot, mVictimBot));
			}
			
			mAnimOneShot.FadeIn();
			
			return false;
		}
			
		// A null victim one-shot means the damage event has not fired yet, so the element keeps
		// waiting.
		if(mAnimOneShot.IsFinished() && mVictimAnimOneShot != null && mVictimAnimOneShot.IsFinished())
		{
			
			mSentryBot.Weapon.CalculateSentryDamageResults(mVictimBot);
		
			mSentryBot.ClearSentryMode();
			
			mSentryBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
			mVictimBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
			DojoCameraManager.Get().ActivateModeHeelCam(mVictimBot, 0);
			
			UnsubscribeDamageEvent();
			return true;
		}
		
		return false;
	}	
	
	/// <summary>
	/// Each raised event builds a fresh victim one-shot, replacing any earlier one, and fades it in
	/// straight away.
	/// </summary>
	private void OnVictimAttacked(object sender, DamageEventHandler.AttackedEventArgs args)
	{
		int id = (int)BotState.ReturnHitReactAnimationIndex(mSentryBot, mVictimBot);
		mVictimAnimOneShot = new AnimOneShot(mVictimBot.GetBotModel().animation, mSentryBot.Weapon.HitAnimations[id]);
		mVictimAnimOneShot.FadeIn();
		
		// activate the bot damage effect
		BotEffectHandler victimEffectHandler = mVictimBot.GetBotModel().GetComponent<BotEffectHandler>();
		victimEffectHandler.ActivateEffect(mSentryBot.Weapon.ImpactEffects[0], id);
	}
	
	private void UnsubscribeDamageEvent()
	{
		// Nulling the reference makes repeated calls harmless.
		if(mDamageEventHandler != null)
		{
			mDamageEventHandler.EventAttacked -= OnVictimAttacked;
			mDamageEventHandler = null;
		}
	}
}
