using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Turn stage introduction.
/// </summary>
public class TurnStageIntroduction : TurnStageBase
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public TurnStageIntroduction()
    {
        // Challenge mode does an initial setup so that command order is correct.
        // Challenge mode may also skip the introduction altogether.
        if (SkipChallengeIntro())
        {
            // Skipping leaves the sequencer null; Update takes the same skip path first, so it is
            // never used.
            return;
        }

        GameObject introCam = GameObject.Find("intro_cam");

        List<SequenceElement> sequenceElementList = new List<SequenceElement>();
        IntroductionSequenceElement introSeq = new IntroductionSequenceElement(introCam);
        sequenceElementList.Add(introSeq);
        LogoSequenceElement logoSeq = new LogoSequenceElement(true);
        sequenceElementList.Add(logoSeq);
        mDojoSequencer = new DojoSequencer(sequenceElementList);
    }

    private bool SkipChallengeIntro()
    {
        if ( DojoManager.Get.IsChallengeMode() && !ChallengeManager.Get.PlayIntro())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    override public bool Update()
    {
        // Challenge mode does an initial setup so that command order is correct.
        // Challenge mode may also skip the introduction altogether.
        if (SkipChallengeIntro())
        {
            return true;
        }

        if (mDojoSequencer.Update())
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Ends the stage.
    /// </summary>
    override public void EndStage()
    {}
}
