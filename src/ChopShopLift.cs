/*
 * Plays the up-animation clips of one chop shop lift as coroutines and forwards lift and vocal
 * calls to ChopShop3DSceneHandler under this lift's LiftId.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// Indivudal chopshop lifts
/// </summary>
public class ChopShopLift : CalletorBehaviour
{
    //* Lift id and animation names.
    public int LiftId;

    private string LiftUpFromBasement = "CS_Lift_UP_From_Basment";
    private string LiftUpFromGround = "CS_Lift_UP_From_Current";
    
    
    /// <summary>
    ///  Extends Unity awake call.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Plays the basement clip and yields each frame until the Animation component stops, so the
    /// coroutine ends when the clip has finished.
    /// </summary>
    public IEnumerator PlayLiftUpFromBasement()
    {        
        this.animation.Play(LiftUpFromBasement);
        do
        {
            yield return 1; 
        }
        while (this.animation.isPlaying);
        
        yield return true;
    }

    public IEnumerator PlayLiftUpFromGround()
    { 
        this.animation.Play(LiftUpFromGround);
        do
        {
            yield return 1; 
        }
        while (this.animation.isPlaying);
        
        yield return true;
    }

    /// <summary>
    /// LiftId must equal this lift's index in ChopShop3DSceneHandler.Lifts, because SetActiveLift
    /// looks the lift up by it.
    /// </summary>
    public void SetMeAsActiveLift()
    {
        ChopShop3DSceneHandler.Get.SetActiveLift(this.LiftId);
    }
    
    public void PlayBotVocals()
    { 
        ChopShop3DSceneHandler.Get.PlayBotVocal();
    }
}
