/*
 * Plays a bot's respawn. The first Update loads and spawns the respawn effect at the model's
 * position, aims a heel camera at the bot and starts the respawn animation. Later calls wait for
 * that animation, then return the bot to idle.
 */
using UnityEngine;

public class RespawnSequenceElement : SequenceElement
{
    private const string RESPAWN_ANIM_STRING = "respawn";
    BotState mBot;
    AnimOneShot mAnimOneShot;
    bool mIsSequenceInitialised = false;
    GameObject respawnEffect;

    //constructor
    public RespawnSequenceElement(BotState bot)
    {
        mBot = bot;

    }

    /* Update the elements delivered in the sequence  */
    override public bool Update()
    {
        if (mIsSequenceInitialised == false)
        {
            GameObject respawnEffectPrefab = (GameObject)(Resources.Load("Effects/Effect_respawn"));

			DojoCameraManager.Get( ).ActivateModeHeelCam( mBot, 0 );
			
			respawnEffect = (GameObject)GameObject.Instantiate(respawnEffectPrefab, mBot.GetBotModel().transform.position, Quaternion.identity);

			BotEffect respawnEffectComponent = respawnEffect.GetComponent<BotEffect>();
			respawnEffectComponent.ActiveEffect();

            mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, RESPAWN_ANIM_STRING);
            mAnimOneShot.FadeIn();
            
			// Health stays at 0 for the length of the animation and is set to MaxHealth only when
			// it finishes.
			mBot.CurrentHealth = 0;

			mIsSequenceInitialised = true;
        
			return false;
        }

        if (mAnimOneShot.IsFinished() == true)
        {
            mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
            mBot.CurrentHealth = mBot.MaxHealth;
            return true;
        }
        return false;
    }
}
