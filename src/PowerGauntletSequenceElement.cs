using UnityEngine;

public class PowerGauntletSequenceElement : SequenceElement
{
    BotState        mBot;
    AnimOneShot     mAnimOneShot;

    BotState        mVictim;
    AnimOneShot     mVictimsAnim;
    bool            mIsInit;

    public enum PunchType
    {
        StrongPunch,
        LightPunch,
    }

    //constructor
    public PowerGauntletSequenceElement( BotState bot )
    {
        mBot            = bot;
        mIsInit         = false;
    }

    /**
    * Update the sequence element
    */
    override public bool Update()
    {
        if( mIsInit == false)
        {
            InitSequence();
            return false;
        }

        if ((mAnimOneShot.HasStarted() == false))
		{
			if( DojoManager.Get.TurnStage == TurnStage.PlayerMoves )
			{
				// Always StrongPunch for the attacker camera even though the clip played is the
				// light punch.
				DojoCameraManager.Get( ).ActivateModeHeelCam( mBot, (int)PowerGauntletSequenceElement.PunchType.StrongPunch );
			}

			mAnimOneShot.FadeIn();
			
            if( mVictimsAnim != null )
			{
                if( DojoManager.Get.TurnStage == TurnStage.OpponentMoves )
                {
                    DojoCameraManager.Get( ).ActivateModeHeelCam( mVictim, (int)BotState.ReturnHitReactAnimationIndex( mBot, mVictim ) );
                }

				mVictimsAnim.FadeIn();
			}
			
			return false;
        }

        //are we finished playing the anims?
        if (mAnimOneShot.IsFinished() == true)
        {
            //ensure the bot is back to idle
            mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);

            // Unlike the other weapons, this checks the victim clip for null, which is equivalent
            // because both are set together in InitSequence.
            if (mVictimsAnim == null)
            {
                //move on
                return true;
            }
            else if (mVictimsAnim.IsFinished() == true)
            {
				// Do base damage on Victim Bot, doing basic damage with no Display Effects.
				mBot.RightHandWeapon.DoBaseDamage( mVictim, null );

                if (mVictim.Alive == true)
                {
                    //ensure the bot is back to idle
                    mVictim.GetBotModel().animation.Play(ANIM_NAME_IDLE);
                }

                return true;
            }
            // The attacker has finished but the victim's reaction is still playing; keep waiting.
            return false;
        }
        return false;
    }

    private void InitSequence()
    {
		// activate power gauntlet punch ( the weapons have animation sets )
        int punchType = (int)PunchType.LightPunch;
        // The punch type doubles as an index into both the weapon's Animations and its
        // ImpactEffects.
        mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, mBot.RightHandWeapon.Animations[punchType]);

        mVictim = mBot.RightHandWeapon.FetchEffectingBot(mBot.GridPosition.ToUnityVector2(), mBot.FacingDirection, DojoManager.Get.CurrentMatchState);
        if (mVictim != null)
        {

            // Fixed at 4 rather than derived from the bots' relative positions, so the victim
            // always plays the same hit reaction whatever side it is struck from.
            int reactAnim = 4;
                
            // hit animation index is offset by 4 to take it out of the "Miss" animations.
            mVictimsAnim = new AnimOneShot(mVictim.GetBotModel().animation, mBot.RightHandWeapon.HitAnimations[reactAnim]);

			// now tell the damage controler where this is coming from so it can create display effects
			DamageEventHandler eventHandler = mVictim.GetBotModel().GetComponent<DamageEventHandler>();
			eventHandler.AttackerWeapon = mBot.RightHandWeapon;
			
			// prep up the impact effect now we know where its coming from
			BotEffectHandler effectHandler = mVictim.GetBotModel().GetComponent<BotEffectHandler>( );
            int dothingindex = 0;
            // Effect index is the react index minus 4; with reactAnim fixed at 4 this is always 0.
            if (reactAnim >= 4)
            {
                dothingindex = reactAnim - 4;
            }
            effectHandler.ActivateEffect(mBot.RightHandWeapon.ImpactEffects[punchType], dothingindex); 
        }
        else
        {
            mVictimsAnim = null;
        }
        mIsInit = true;
    }
}
