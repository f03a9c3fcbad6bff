using UnityEngine;
using System.Collections.Generic;

//used to control the victory/lose anims and celeberations after a match is over
public class LoseSequenceElement : SequenceElement
{
    //anim strings for the new anim system
    private const string VICTORY1_ANIM_STRING = "victoryTaunt_01";
    private const string LOSE1_ANIM_STRING = "loser";

    private BotState mBot;
    private bool mInitialised;
    private List<BotState> mWinningBots;
    private List<BotState> mLosingBots;

    //constructor
    public LoseSequenceElement( List<BotState> losingBots, List<BotState> winningBots )
    {
        mWinningBots = winningBots;
        mLosingBots = losingBots;
    }

    /**
    * Update this sequence element, particularly the animation on the main victory Bot.
    */
    override public bool Update()
    {
        //fetch that victory bot!
        if( !mInitialised )
        {
            //init all the victory or loser dance anims
           DojoAudioManager.Get.PlayMusic( MusicClips.LoseMusic );
        
            // Only the first two winners and the first two losers get an animation; any further
            // bots in either list are left as they are.
            if( mWinningBots.Count > 0 )
            {
                mWinningBots[0].GetBotModel().animation.Play( VICTORY1_ANIM_STRING );
            }
            if( mWinningBots.Count > 1 )
            {
                mWinningBots[1].GetBotModel().animation.Play( VICTORY1_ANIM_STRING );
            }
         
            if( mLosingBots.Count > 0 )
            {
                mLosingBots[0].GetBotModel().animation.Play( LOSE1_ANIM_STRING );
            }
            if( mLosingBots.Count > 1 )
            {
                mLosingBots[1].GetBotModel().animation.Play( LOSE1_ANIM_STRING ); 
            }
         
            mInitialised = true;
        }

        // Completion is keyed to the first winner's victory clip alone, so losers' clips and a
        // second winner's clip may still be playing when this returns true. With no winners it
        // finishes on the first frame.
        if( mWinningBots.Count == 0 || mWinningBots[0].GetBotModel().animation[VICTORY1_ANIM_STRING].normalizedTime > 1f )
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
