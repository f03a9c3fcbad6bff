using UnityEngine;

//bot attacks with their right hand weapon
public class PowerSawSequenceElement : SequenceElement
{
    BotState        mBot;
    AnimOneShot     mAnimOneShot;
    
    BotState        mVictim;
    AnimOneShot     mVictimsAnim;
    bool            mIsInit;

    //constructor
    public PowerSawSequenceElement( BotState bot )
    {
        mBot = bot;
        mIsInit = false;
    }
    
    /* Update the elements delivered in the sequence  */
    override public bool Update()
    {
        if (mIsInit == false)
        {
            InitSequence();
            return false;
        }

        if ((mAnimOneShot.HasStarted() == false))
		{
            //play blade animation
            BotVisualsConfig botConfig = mBot.GetBotModel().GetComponent<BotVisualsConfig>();
            // Both the config and the attached weapon are optional; without them the bot's body
            // clip still plays, just with no blade animation.
            if (botConfig != null)
            {
                if (botConfig.WeponAttachedRight != null)
                {
                    botConfig.WeponAttachedRight.animation.Play();
                }
            }
            
            //kick off the bot animation
            mAnimOneShot.FadeIn();
			if( DojoManager.Get.TurnStage == TurnStage.PlayerMoves )
			{
				DojoCameraManager.Get( ).ActivateModeHeelCam( mBot, (int)PowerGauntletSequenceElement.PunchType.StrongPunch );
			}

            //kick off the victim animation, if there was a victim
            if (mVictimsAnim != null)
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

            // With no victim the element ends when the attacker's clip does.
            if (mVictim == null)
            {
                //move on
                return true;
            }
            else if (mVictimsAnim.IsFinished() == true)
            {
				// Do base damage on Victim Bot, doing basic damage with no Display Effects.
				mBot.RightHandWeapon.DoBaseDamage( mVictim, null );

                // Only a surviving victim is put back to idle; a destroyed one keeps its
                // post-damage state.
                if (mVictim.Alive == true)
                {
                    //ensure the bot is back to idle
                    mVictim.GetBotModel().animation.Play(ANIM_NAME_IDLE);
                }

                return true;
            }
        }

        return false;
    }

    //Sets up the variables needed to start the process of firing the right hand weapon
    private void InitSequence()
    {
        //cache the main animation
        mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, mBot.RightHandWeapon.Animations[0]);

        //cache the victim's hit animation
        mVictim = mBot.RightHandWeapon.FetchEffectingBot(mBot.GridPosition.ToUnityVector2(), mBot.FacingDirection, DojoManager.Get.CurrentMatchState);
        if (mVictim != null)
        {
            // React index is picked from where the attacker stands relative to the victim and
            // selects both the hit clip and the impact effect.
            int reactAnim = (int)BotState.ReturnHitReactAnimationIndex(mBot, mVictim);

            //now hook the hit react up
            mVictimsAnim = new AnimOneShot(mVictim.GetBotModel().animation, mBot.RightHandWeapon.HitAnimations[reactAnim]);

			// now tell the damage controler where this is coming from so it can create display effects
			DamageEventHandler eventHandler = mVictim.GetBotModel().GetComponent<DamageEventHandler>();
			eventHandler.AttackerWeapon = mBot.RightHandWeapon;
			
			// prep up the impact effect now we know where its coming from
			BotEffectHandler effectHandler = mVictim.GetBotModel().GetComponent<BotEffectHandler>( );
			effectHandler.ActivateEffect( mBot.RightHandWeapon.ImpactEffects[0], reactAnim );
        }
        else
        {
            mVictimsAnim = null;
        }
        mIsInit = true;
    }
}
