using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks the player through a bootcamp challenge one TutorialStep at a time. The steps are read
/// from Resources, from the challenge's own file name plus "_tutorial" (e.g.
/// "Challenges/ChallengeConfig_bootcamp_00_tutorial"); a challenge without that file has no steps.
/// Steps run in file order. A step starts when the turn reaches its stage: it shows its text and
/// highlights, and it ends once its condition is met. OpponentPrep, ShowChallengeGoal and Tutorial
/// hold until their steps are done; CodeCustomisation steps move on with the player's actions.
/// </summary>
public class ChallengeHelper
{
    /// <summary>
    /// What ends a step.
    /// </summary>
    public enum Conditions
    {
        MessageDismissed,       // the step's message has been tapped away (a step without text ends at once)
        FunctionSelected,       // one of functionsToHighlight (any function if the list is empty) is selected
        BotAtDestination,       // the selected bot's orders end on destination
        BotFacingDestination,   // the selected bot's orders leave it facing toward destination
        LineTyped,              // code line LineNumber holds TextTyped (spaces aside)
        ExecutePressed          // the execute button has been pressed
    }

    const string cStepsFileSuffix = "_tutorial";

    List<TutorialStep> mSteps;
    int mCurrentStep;
    bool mExecutePressed;
    DojoCodeEditor mListenedEditor;

    public ChallengeHelper(int number)
    {
        // The steps go with the challenge file the player gets, which has a "b" for the coding
        // styles other than CodeFinger (as ChallengeManager loads it).
        string fileName = ChallengeConfig.MakeLoadFileName(ChallengeManager.BOOTCAMP_COLLECTION_NAME, number);
        if (ChallengeManager.Get.CodingStyle != CodingStyle.CodeFinger)
        {
            fileName += "b";
        }

        TextAsset stepsFile = (TextAsset)Resources.Load(fileName + cStepsFileSuffix, typeof(TextAsset));
        if (stepsFile == null)
        {
            mSteps = new List<TutorialStep>();
        }
        else
        {
            mSteps = Serialization.DeserialiseFromTextAsset<List<TutorialStep>>(stepsFile);
        }
    }

    TutorialStep CurrentStep
    {
        get { return mCurrentStep < mSteps.Count ? mSteps[mCurrentStep] : null; }
    }

    /// <summary>
    /// Back to the first step; called when the match starts.
    /// </summary>
    public void Initialise()
    {
        StopListening();
        mCurrentStep = 0;
        mExecutePressed = false;
        foreach (TutorialStep step in mSteps)
        {
            step.initialised = false;
        }
    }

    public bool HasRemainingSteps(TurnStage stage)
    {
        TutorialStep step = CurrentStep;
        return step != null && step.turn == stage;
    }

    /// <summary>
    /// pos and dir are where the selected bot's orders leave it. Starts the current step if the turn
    /// is at its stage, and ends steps for as long as their conditions are met.
    /// </summary>
    public void Update(Vector2 pos, FacingDir dir)
    {
        TutorialStep step = CurrentStep;
        while (step != null)
        {
            if (!step.initialised)
            {
                if (step.turn != DojoManager.Get.TurnStage)
                {
                    return;
                }
                BeginStep(step);
            }

            if (!IsConditionMet(step, pos, dir))
            {
                return;
            }

            EndStep(step);
            mCurrentStep++;
            step = CurrentStep;
        }
    }

    public void ExecutePressed()
    {
        mExecutePressed = true;
        UpdateFromSelectedBot();
    }

    /// <summary>
    /// While the current step has a destination, only that tile can be given as an order.
    /// </summary>
    public bool IsTileAllowed(Vector2 pos)
    {
        TutorialStep step = CurrentStep;
        if (step == null || !step.initialised || !HasDestination(step))
        {
            return true;
        }
        return pos == step.destination;
    }

    #region Steps

    void BeginStep(TutorialStep step)
    {
        step.initialised = true;

        if (!string.IsNullOrEmpty(step.textId))
        {
            string text = TextManager.Get.RequestText(step.textId);
            int width = (int)step.PopupSize.x;
            int height = (int)step.PopupSize.y;
            if (step.condition == Conditions.MessageDismissed)
            {
                MessageBox.ClosedPopup += HandleClosedPopup;
                MessageBox.Show(text, true, false, step.PopupPosition, step.Anchor, width, height);
            }
            else
            {
                // The player has to reach the buttons and tiles behind it.
                MessageBox.ShowNotBlocking(text, step.PopupPosition, step.Anchor, width, height);
            }
        }

        if (step.condition == Conditions.LineTyped)
        {
            mListenedEditor = DojoManager.Get.DojoCodeEditor;
            if (mListenedEditor != null)
            {
                mListenedEditor.LineEdited += HandleLineEdited;
            }
        }

        ShowHighlights(step, true);
    }

    void EndStep(TutorialStep step)
    {
        StopListening();
        ShowHighlights(step, false);

        // A dismissed message has already gone.
        if (!string.IsNullOrEmpty(step.textId) && step.condition != Conditions.MessageDismissed)
        {
            MessageBox.Hide();
        }
    }

    bool IsConditionMet(TutorialStep step, Vector2 pos, FacingDir dir)
    {
        switch (step.condition)
        {
            case Conditions.MessageDismissed:
                return string.IsNullOrEmpty(step.textId) || !MessageBox.IsVisible();
            case Conditions.FunctionSelected:
                return IsFunctionSelected(step);
            case Conditions.BotAtDestination:
                return HasDestination(step) && pos == step.destination;
            case Conditions.BotFacingDestination:
                return HasDestination(step) && IsFacing(pos, dir, step.destination);
            case Conditions.LineTyped:
                return IsLineTyped(step);
            case Conditions.ExecutePressed:
                return mExecutePressed;
            default:
                return false;
        }
    }

    static bool HasDestination(TutorialStep step)
    {
        return step.destination.x >= 0 && step.destination.y >= 0;
    }

    static bool IsFunctionSelected(TutorialStep step)
    {
        if (InfoPanelManager.Get == null)
        {
            return false;
        }

        foreach (InfoPanelButton button in InfoPanelManager.Get.FunctionsButtons)
        {
            if (button != null && button.IsSelected() &&
                (step.functionsToHighlight.Count == 0 || step.functionsToHighlight.Contains(button.infoPanelType)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when target lies straight ahead of a bot at pos facing dir.
    /// </summary>
    static bool IsFacing(Vector2 pos, FacingDir dir, Vector2 target)
    {
        Vector2 offset = target - pos;
        switch (dir)
        {
            case FacingDir.YPositive:
                return offset.x == 0 && offset.y > 0;
            case FacingDir.YNegative:
                return offset.x == 0 && offset.y < 0;
            case FacingDir.XPositive:
                return offset.y == 0 && offset.x > 0;
            case FacingDir.XNegative:
                return offset.y == 0 && offset.x < 0;
            default:
                return false;
        }
    }

    static bool IsLineTyped(TutorialStep step)
    {
        CodeLine line = FindCodeLine(step.LineNumber);
        if (line == null || step.TextTyped == null)
        {
            return false;
        }
        return line.CodeText.text.Replace(" ", string.Empty) == step.TextTyped.Replace(" ", string.Empty);
    }

    static CodeLine FindCodeLine(int lineNumber)
    {
        foreach (CodeLine line in CodeEditor.MainCodeEditor.CodeLineList)
        {
            if (line.NumberLine == lineNumber)
            {
                return line;
            }
        }
        return null;
    }

    /// <summary>
    /// The execute button, the listed function buttons, the destination tile and the line to type
    /// on. The board tile is not cleared here: CodeFingerManager redraws the board after each order.
    /// </summary>
    static void ShowHighlights(TutorialStep step, bool show)
    {
        if (InfoPanelManager.Get != null)
        {
            if (step.highlightExecute && InfoPanelManager.Get.ExecuteButton != null)
            {
                InfoPanelManager.Get.ExecuteButton.GetComponent<ExecuteButton>().Highlight(show);
            }

            foreach (InfoPanelButton button in InfoPanelManager.Get.FunctionsButtons)
            {
                if (button != null && step.functionsToHighlight.Contains(button.infoPanelType))
                {
                    button.Highlight(show);
                }
            }
        }

        if (show && HasDestination(step) && BoardGridManager.Get != null &&
            MatchState.ValidTileCoords((int)step.destination.x, (int)step.destination.y))
        {
            BoardGridManager.Get.DrawTile((int)step.destination.x, (int)step.destination.y, BoardGridTile.TileColor.Green, 0, true);
        }

        if (step.condition == Conditions.LineTyped)
        {
            CodeLine line = FindCodeLine(step.LineNumber);
            if (line == null)
            {
                return;
            }

            if (show)
            {
                line.Highlight();
            }
            else
            {
                line.SetColourLineType(line.NumberLine % 2 == 0 ? CodeLine.ColourLineType.NormalHigh : CodeLine.ColourLineType.NormalLow);
                line.ChangeColor();
            }
        }
    }

    #endregion

    #region Listeners

    // A message tapped away or a line submitted moves the steps on at once, without waiting for the
    // next button the player presses.

    void HandleClosedPopup(object sender, EventArgs e)
    {
        MessageBox.ClosedPopup -= HandleClosedPopup;
        UpdateFromSelectedBot();
    }

    void HandleLineEdited(object sender, EventArgs e)
    {
        UpdateFromSelectedBot();
    }

    void StopListening()
    {
        MessageBox.ClosedPopup -= HandleClosedPopup;
        if (mListenedEditor != null)
        {
            mListenedEditor.LineEdited -= HandleLineEdited;
            mListenedEditor = null;
        }
    }

    /// <summary>
    /// Does nothing once ChallengeManager has let this helper go (the challenge was left).
    /// </summary>
    void UpdateFromSelectedBot()
    {
        if (ChallengeManager.Get == null || ChallengeManager.Get.ChallengeHelper != this)
        {
            StopListening();
            return;
        }

        BotState bot = DojoManager.Get.SelectedBotState;
        if (bot != null && bot.Player == DojoManager.Get.CurrentPlayerId)
        {
            Update(bot.FinalPosition, bot.FinalDir);
        }
        else
        {
            Update(new Vector2(-1, -1), FacingDir.YPositive);
        }
    }

    #endregion
}
