/*
 * Plays a laser axe strike with the right-hand weapon against the bot FetchEffectingBot returns,
 * then applies base damage. InitSequence builds the attacker clip and, with a victim, its hit
 * clip, the weapon on its damage handler and its impact effect. The next call plays the weapon
 * model's own animation and starts the clips and the camera, and later calls wait for the attacker
 * clip and then the victim clip before dealing damage.
 */
using UnityEngine;

public class LaserAxeSequenceElement : SequenceElement
{
	private BotState mBot;
	private AnimOneShot mAnimOneShot;
	
	private BotState mVictim;
	private AnimOneShot mVictimsAnim;
	
	private AnimOneShot mWeaponAnim;
	
	private bool mIsInit;
	
	public LaserAxeSequenceElement(BotState bot)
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
		
		if(!mAnimOneShot.HasStarted())
		{
			// Play weapon animation
			BotVisualsConfig botVisualsConfig = mBot.GetBotModel().GetComponent<BotVisualsConfig>();
			// The weapon model's clip plays only when the bot has a visuals config with a
			// right-attached weapon.
			if(botVisualsConfig != null && botVisualsConfig.WeponAttachedRight != null)
			{
				botVisualsConfig.WeponAttachedRight.animation.Play();
			}
			
			// Play attacker's animation
			mAnimOneShot.FadeIn();
			
			// If opponent move, heel cam the attacker.
			if(DojoManager.Get.TurnStage == TurnStage.PlayerMoves)
			{
				DojoCameraManager.Get().ActivateModeHeelCam(mBot, 0);
			}
			
			// When opponent attacks, heel cam the victim when animations are active.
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
			
			// Without a victim the strike ends once the attacker clip finishes, with no damage
			// dealt.
			if(mVictim == null)
				return true;
			
			if(mVictimsAnim.IsFinished())
			{
				mBot.RightHandWeapon.DoBaseDamage(mVictim, null);
				
				// Set the victim's state to 'idle' only if it's still alive.
				if(mVictim.Alive)
					mVictim.GetBotModel().animation.Play(ANIM_NAME_IDLE);
				
				return true;
			}
		}
		
		return false;
	}
	
	private void InitSequence()
	{
		mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, mBot.RightHandWeapon.Animations[0]);
		mVictim = mBot.RightHandWeapon.FetchEffectingBot(mBot.GridPosition.ToUnityVector2(), 
			mBot.FacingDirection, DojoManager.Get.CurrentMatchState);
		
		if(mVictim != null)
		{
			// The index returned for this attacker and victim selects both the hit clip and the
			// impact effect variant.
			int index = (int)BotState.ReturnHitReactAnimationIndex(mBot, mVictim);
			mVictimsAnim = new AnimOneShot(mVictim.GetBotModel().animation, mBot.RightHandWeapon.HitAnimations[index]);
			
			// The weapon set as attacker here is the right-hand weapon, which also supplies
			// animations and effects.
			DamageEventHandler damEventHandler = mVictim.GetBotModel().GetComponent<DamageEventHandler>();
			damEventHandler.AttackerWeapon = mBot.RightHandWeapon;

			BotEffectHandler effectHandler = mVictim.GetBotModel().GetComponent<BotEffectHandler>();
			
			Debug.Log ("IMPACT EFFECT: "  + mBot.RightHandWeapon.ImpactEffects[0]);
			effectHandler.ActivateEffect(mBot.RightHandWeapon.ImpactEffects[0],index);
		}
		else
		{
			// A null victim clip also keeps Update from moving the camera to a victim or starting
			// a victim clip.
			mVictimsAnim = null;
		}
		
		mIsInit = true;
	}
}
