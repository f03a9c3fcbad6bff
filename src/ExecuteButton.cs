/*
 * Controls the execute button. Awake finds the Background and Highlight child sprites. Each frame
 * Update pulses the highlight and sets the button to its normal or error state from the action
 * points, the editor errors and the bots' code errors. The error state also disables the collider.
 * OnPress handles a release over the button during code customisation: it either opens the no-code
 * context menu or tells DojoManager and ChallengeManager that execution was requested.
 * Enable(false) greys the button and stops both Update and OnPress from acting.
 */
using UnityEngine;

public class ExecuteButton : CalletorBehaviour 
{
	 UISprite mButtonSprite;

    string mNormalButtonName = "executeButton";
	string mPressedButtonName = "executeButtonPressed";

    string mErrorButtonName = "executeButtonError";

    bool mEnabled;
	
	/// <summary>
	/// Pulsed by Update while enabled; Highlight and a successful press switch it on and off.
	/// </summary>
	UISprite mHighlightSprite;
    
    protected override void Awake()
    {
        base.Awake();
        
		mEnabled = true;
        mButtonSprite = transform.FindChild("Background").GetComponent<UISprite>();
		mHighlightSprite = transform.FindChild("Highlight").GetComponent<UISprite>();
    }

	public void Highlight(bool active)
	{
		mHighlightSprite.enabled = active;
	}

    public void Enable(bool enabled)
    {
        mEnabled = enabled;
        if (mEnabled)
        {
            mButtonSprite.color = Color.white;
        }
        else
        {
            mButtonSprite.color = Color.grey;
        }
    }
	// Update is called once per frame
	void Update () 
    {
		// While disabled, the highlight stops pulsing and the sprite and collider stay as they
		// were last set.
		if(!mEnabled)
			return;

		if(mHighlightSprite.enabled)
		{
			// Alpha is |cos(3t)|, so the highlight fades from 1 to 0 and back about every 1.05
			// seconds (π/3).
			Color color = new Color(1f,1f,1f,Mathf.Abs(Mathf.Cos(3.0f * Time.time)));
			mHighlightSprite.color = color;
		}
		
		
		if (CodeEditor.MainCodeEditor == null)
			return;

		if (CodeEditor.MainCodeEditor.CodeEditorInterface == null)
			return;

        // While held down, Update leaves the sprite alone so the pressed look lasts until release.
        if (mButtonSprite.spriteName == mPressedButtonName)
            return;

        // Execute is allowed only when action points are not overspent and the editor reports no
        // errors.
        if (!DojoManager.Get.ActionPointsOverspent() &&
			CodeEditor.MainCodeEditor.CodeEditorInterface.GetEditorSettings().CurrentErrorList.Count == 0)
        {
            foreach (BotState xBotState in DojoManager.Get.GetMatchState().CurrentBots)
            {
                // Any single bot with a code error is enough to block execution, even when the
                // editor list is empty.
                if (xBotState.HasCodeError)
                {
                    mButtonSprite.spriteName = mErrorButtonName;
                    gameObject.collider.enabled = false;
                    return;
                }
            }


			mButtonSprite.spriteName = mNormalButtonName;
			gameObject.collider.enabled = true;
        }
        else
        {
			mButtonSprite.spriteName = mErrorButtonName;
			gameObject.collider.enabled = false;
        }

	}

    private void OnPress(bool isPressed)
    {
        if (!mEnabled)
            return;

        if (DojoManager.Get.TurnStage != TurnStage.CodeCustomisation)
            return;


        if (isPressed)
        {
            mButtonSprite.spriteName = mPressedButtonName;
        }
        else
        {
            mButtonSprite.spriteName = mNormalButtonName;

            if (UICamera.lastHit.collider == this.collider)
            {

                // Execution needs at least one alive player bot with a non-empty move list.
                bool xNoCodeFound = true;

                foreach (var xBot in DojoManager.Get.GetAlivePlayerBots())
                {
                    if (xBot.GetBotMoves().Count == 0) { continue; }
                    xNoCodeFound = false;
                    break;
                }

                if (xNoCodeFound)
                {
                    ContextMenuManager.Get().OpenMenu(ContextMenuManager.ContextState.ExecutingNoCode);
                    return;
                }

				// The highlight is cleared before the managers are notified, so it is already off
				// whatever they do next.
				mHighlightSprite.enabled = false;
                DojoManager.Get.ExecuteButtonClicked();
                
                ChallengeManager.Get.ExecutePressed();
            }
        }
    }
}
