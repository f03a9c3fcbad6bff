/*
 * Plays a bot hacking a core, or a failed "doh" clip when ReturnCoreToHack gives no core. The
 * first call sets the camera, effects and clips and, for a real hack, calls
 * DestroyCoreIfItsLastHack and turns on the core's hack effect. Later calls wait for the bot clip
 * and the camera clip, then turn the effect off, apply AttemptHackCore and return the bot to idle.
 */
using UnityEngine;

public class HackSequenceElement : SequenceElement
{
	private string cFinalHackCamAnim = "hackCamRotate";
	private string cNormalHackCamAnim = "hackCamRotateNormal";
	
	
	private PlayerCore mCore;
	private BotState mBot;
	private AnimOneShot mAnimOneShot;
	private AnimOneShot mCameraAnimOneShot;
	private bool mIsSequenceInitialised;
	
	private int mHackAmount;
	
	public HackSequenceElement(BotState bot,int hackAmount)
	{
		mBot = bot;
		mHackAmount = hackAmount;
	}
	
	public override bool Update()
	{
		if(!mIsSequenceInitialised)
		{
			// Have to init core from bot, as hackable core,
			// the player core or the moveable core
			mCore = mBot.ReturnCoreToHack();
			
			DojoCameraManager.Get().ActivateModeHeelCam(mBot, 0);
			
			if(mCore != null)
			{
				mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, "hack");
				
				Animation camAnim;
				BotEffectHandler effectHandler = mBot.GetBotModel().GetComponent<BotEffectHandler>();
				
				// The current player's bots get the blue effect and the opponent core camera;
				// other bots get the red effect and the player core camera.
				if(mBot.Player == DojoManager.Get.CurrentPlayerId)
				{
					effectHandler.ActivateEffectAttachOnRoot("Hack_effects_blue");
					camAnim = DojoCameraManager.Get().ActivateCoreHackCamera(DojoCameraManager.CoreCameraType.Opponent);
				}
				else
				{
					effectHandler.ActivateEffectAttachOnRoot("Hack_effects_red");
					camAnim = DojoCameraManager.Get().ActivateCoreHackCamera(DojoCameraManager.CoreCameraType.Player);
				}
				
				mCameraAnimOneShot = new AnimOneShot(camAnim, cNormalHackCamAnim);
			}
			else
			{
				mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, "doh");
				mCameraAnimOneShot = null;
			}
			
			mAnimOneShot.FadeIn();
			
			
			// If the core is available to hack, then process the particles, else it is a fail.
			if(mCore != null)
			{
				// A final hack plays the hackCamRotate camera clip instead of the normal one.
				if(mBot.IsFinalHack(mHackAmount))
				{
					mCameraAnimOneShot.FadeIn(cFinalHackCamAnim);
				}
				else
				{
					mCameraAnimOneShot.FadeIn();
				}
				
				mBot.DestroyCoreIfItsLastHack(mHackAmount);
				
				mCore.ToggleHackEffect(true);
			}
			
			mIsSequenceInitialised = true;
			return false;
		}
		
		if(mAnimOneShot.IsFinished())
		{
			if(mCameraAnimOneShot != null && !mCameraAnimOneShot.IsFinished())
				return false;
			
			if(mCore != null)
			{
				mCore.ToggleHackEffect(false);
				mBot.AttemptHackCore(mHackAmount);
				
				// Only the authenticated player's own hacks outside challenge mode are reported
				// for achievements.
				if(mBot.Player == AuthenticationManager.Get.PlayerId && !DojoManager.Get.IsChallengeMode())
					AchievementsManager.Get.ReportHack();
			}

			mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
			
			return true;
		}
		
		return false;
	}
}
