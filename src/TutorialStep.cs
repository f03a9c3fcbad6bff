/*
 * Describes one tutorial step: its text id, destination, turn stage, functions to highlight and
 * completion condition, plus the popup's position, size and anchor. The constructor applies the
 * DefaultTop preset, so every new step has popup values. SetPopupSetting can later overwrite those
 * three fields from one of four fixed presets.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialStep
{
	public enum PopupSetting
	{           
		DefaultTop = 0,
		DefaultBottom,
		Center,
		Codefinger            
	}            

	public string textId;
	/// <summary>
	/// Defaults to (-1, -1) until assigned.
	/// </summary>
	public Vector2 destination = new Vector2(-1, -1);
	public bool highlightExecute;
	public TurnStage turn = TurnStage.CodeCustomisation;
	public List<InfoPanelManager.InfoPanelType> functionsToHighlight = new List<InfoPanelManager.InfoPanelType>();
	public ChallengeHelper.Conditions condition;

	public bool initialised;                         

	public Vector3 PopupPosition;
	public Vector2 PopupSize;
	public MessageBox.Anchor Anchor;
	public string TextTyped;
	public int LineNumber;
	                            
	public TutorialStep()
	{
		// Gives position (96, 244), size 520 by 180 and a Left anchor unless a caller picks
		// another preset.
		SetPopupSetting(PopupSetting.DefaultTop);
	}

	public void SetPopupSetting(PopupSetting setting)
	{
		// Only PopupPosition, PopupSize and Anchor change here. A value outside the four cases
		// leaves them as they were.
		switch(setting)
		{
			// Same height, y and anchor as DefaultTop, but 40 further right (136 against 96) and
			// 80 narrower (440 against 520).
			case PopupSetting.Codefinger:
			{
				PopupPosition = new Vector3(136, 244, 0);
				PopupSize = new Vector2 (440, 180);
				Anchor = MessageBox.Anchor.Left;
				break;
			}
			case PopupSetting.DefaultTop:
			{
				PopupPosition = new Vector3(96, 244, 0);
				PopupSize = new Vector2 (520, 180);
				Anchor = MessageBox.Anchor.Left;
				break;
			}
			case PopupSetting.DefaultBottom:
			{
				// Uses Codefinger's x and size, placed lower at y -193.
				PopupPosition = new Vector3(136, -193, 0);
				PopupSize = new Vector2 (440, 180);
				Anchor = MessageBox.Anchor.Left;
				break;
			}
			case PopupSetting.Center:
			{
				// The only preset with a Center anchor. It sits at the origin and is the widest,
				// at 600.
				PopupPosition = new Vector3(0, 0, 0);
				PopupSize = new Vector2 (600, 180);
				Anchor = MessageBox.Anchor.Center;
				break;
			}
		}
	}
}
