using UnityEngine;

//bot attacks with their right hand pounder
public class PounderSequenceElement : SequenceElement
{
    private BotState        mBot;
    private AnimOneShot     mAnimOneShot;
    
    private BotState        mVictim;
    private AnimOneShot     mVictimsAnim;
    private bool            mIsInit;

    //constructor
    public PounderSequenceElement( BotState bot )
    {
        mBot = bot;
        mIsInit = false;
    }

    //Update this sequence element
    override public bool Update()
    {
        // The first Update only builds the clips and picks the target, and starting playback waits
        // for the next frame.
        if( mIsInit == false)
        {
            InitSequence();
            return false;
        }

        if( mAnimOneShot.HasStarted() == false )
        {
            //kick off the bot animation
            mAnimOneShot.FadeIn();
            // During the player's own move the camera follows the attacker; during the opponent's
            // move it follows the victim instead.
            if( DojoManager.Get.TurnStage == TurnStage.PlayerMoves )
            {
                DojoCameraManager.Get( ).ActivateModeHeelCam( mBot, (int)PowerGauntletSequenceElement.PunchType.StrongPunch );
            }

            //kick off the victim animation, if there was a victim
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
        if( mAnimOneShot.IsFinished() == true )
        {
            //ensure the bot is back to idle
            mBot.GetBotModel().animation.Play( ANIM_NAME_IDLE );

            // With no victim the element ends as soon as the attacker's clip does.
            if( mVictim == null )
            {
                //move on
                return true;
            }
            else if( mVictimsAnim.IsFinished() == true )
            {
				// Do base damage on Victim Bot, doing basic damage with no Display Effects.
				mBot.RightHandWeapon.DoBaseDamage( mVictim, null );

                // A bot killed by the damage is left in whatever state the damage left it in,
                // rather than forced back to idle.
                if( mVictim.Alive == true )
                {
                    //ensure the bot is back to idle
                    mVictim.GetBotModel().animation.Play( ANIM_NAME_IDLE );
                }

                return true;
            }
        }

        return false;
    }

    // Sets up the variables needed to start the process of attacking with the right hand weapon
    private void InitSequence( )
    {
        //cache the main animation
        mAnimOneShot = new AnimOneShot( mBot.GetBotModel().animation, mBot.RightHandWeapon.Animations[0] );

        //fetch the target
        mVictim = mBot.RightHandWeapon.FetchEffectingBot( mBot.GridPosition.ToUnityVector2(), mBot.FacingDirection, DojoManager.Get.CurrentMatchState );
        // Impact effects and the attacking weapon are registered on the victim here, before any
        // clip plays, so display effects know the hit's direction.
        if( mVictim != null )
        {
            //which hit react do we need? look over bot starting position again...
            int reactAnim = (int)BotState.ReturnHitReactAnimationIndex( mBot, mVictim );

            //now hook the hit react up
            mVictimsAnim = new AnimOneShot( mVictim.GetBotModel().animation, mBot.RightHandWeapon.HitAnimations[reactAnim] );

            //now tell the damage controler where this is coming from so it can create display effects
            DamageEventHandler eventHandler = mVictim.GetBotModel().GetComponent<DamageEventHandler>();
            eventHandler.AttackerWeapon = mBot.RightHandWeapon;
            
            //prep up the impact effect now we know where its coming from
            BotEffectHandler effectHandler = mVictim.GetBotModel().GetComponent<BotEffectHandler>( );
			effectHandler.ActivateEffect( mBot.RightHandWeapon.ImpactEffects[0], reactAnim );
        }
        else
        {
            // Cleared explicitly so a null victim also means a null victim clip, which Update
            // relies on.
            mVictim = null;
            mVictimsAnim = null;
        }

        mIsInit = true;
    }
}
