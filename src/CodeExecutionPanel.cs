/*
 * Shows a code panel beside a selected bot, follows that bot with a camera rig, and fills the code
 * editor's rows with the bot's source near a given line. StartCem stores the bot, finds an anchor
 * child on its model, points SelectedBotTracker at it and sets Opening; the next Update switches
 * to Active, which shows Panel, loads the source and initialises MyCodeEditor. While an anchor is
 * set, each Update moves the camera parent toward the tracker's LastPos and turns the panel toward
 * the anchor. StopCem resets the tracker and hides the panel. Disable blocks every entry point
 * except camera following.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CodeExecutionPanel : MonoBehaviour
{
	public GameObject Panel = null;
	public bool Disable = false;

	/// <summary>
	/// Assigned in Start, so Get returns null until this component has started.
	/// </summary>
	private static CodeExecutionPanel mInstance = null;
	private enum CemState{
		Inactive,
		Opening,
		Active,
		Closing,
	};

	private CemState state = CemState.Inactive;
	private BotState mBot;
	private GameObject mAnchor;
	public CodeEditor MyCodeEditor = null;
	public Camera CemCamera = null;
	private CemCodeEditorInterface mIce = null;
	public GameObject CemCamParent = null;
	/// <summary>
	/// Counts camera updates since StartCem; below 3 the camera snaps to the target instead of
	/// easing.
	/// </summary>
	private int frameNum = 0;
	/// <summary>
	/// Set after an easing step, and from then on it blocks the snap even if frameNum is still
	/// below 3.
	/// </summary>
	private bool friggedLastTime = false;
	/// <summary>
	/// Set after a frame that replayed lastDelta, so the next frame always eases; large moves
	/// alternate between replay and easing.
	/// </summary>
	private bool jumpedLastTime = false;
	private Vector3 lastDelta = new Vector3(0,0,0);

	public static CodeExecutionPanel Get()
	{
		return mInstance;
	}

	private void Start()
	{
		mInstance = this;
		Panel.SetActive(false);
		mIce = new CemCodeEditorInterface();
		SetupCemCamera();
	}

	private void SetupCemCamera()
	{
		if (CemCamera == null) {
			return;
		}
		DojoCamera cam = CemCamera.GetComponent<DojoCamera> ();
		cam.AddToCameraManager ();
		cam.gameObject.SetActive (false);
	}

	private void Update()
	{
		// Runs before the Disable check, so the camera keeps following a set anchor while
		// disabled.
		UpdateCemCam (true);

		if (Disable == true) {
			return;
		}

		UpdateState ();
		UpdateCodeWindowPosition ();
		
	}

	private void UpdateCodeWindowPosition()
	{
		// Stop crash
		if (mAnchor == null)
		{
			return;
		}
		
		Vector3 rot = mAnchor.transform.rotation.eulerAngles;
		// Target is the anchor's yaw plus 155 degrees at a fixed 20 degree pitch; anchor yaw 10
		// gives (20, 165). Each frame closes 25% of the remaining angle.
		rot.y += 155.0f;
		rot.x = 20.0f;
		transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(rot),0.25f);
	}

	private void UpdateCemCam(bool lerp)
	{
		// No current bot - do not do anything
		if (mAnchor == null)
		{
			return;
		}

		Vector3 currentPos = CemCamParent.transform.position;
		Vector3 aimToPos = SelectedBotTracker.Get.LastPos;
		Vector3 deltaPos = aimToPos - currentPos;

		//Strange effect when teleport -- use a copy of the last movement instead for smoothness
		if (jumpedLastTime || (deltaPos.magnitude < 1.0f) || frameNum < 3)
		{
			jumpedLastTime = false;

			//Snap into place with a few initial position updates 
			//	method call relies on correct LastPos from GridPositionLerp
			if (frameNum < 3 && friggedLastTime == false)
			{
				CemCamParent.transform.position = aimToPos;
				friggedLastTime = false;
			} 
			else
			{
				//Normal behaviour: lerp towards the position
				CemCamParent.transform.position = Vector3.Lerp(currentPos,aimToPos, 0.5f);
				friggedLastTime = true;
			}
		}
		//Lag compensation - teleport recently moved - use a copy of last movement
		else
		{
			CemCamParent.transform.position = CemCamParent.transform.position + lastDelta;
			jumpedLastTime = true;
		}
		// Saves the gap measured before this frame's move, for the replay branch.
		lastDelta = deltaPos;

		if (lerp) {
				
			//assign the rotation
			CemCamParent.transform.rotation = Quaternion.Lerp(
				CemCamParent.transform.rotation,
				mAnchor.transform.rotation, 0.5f
				);
		} else {
			CemCamParent.transform.rotation = mAnchor.transform.rotation;
		}
		transform.position = CemCamParent.transform.position;
		frameNum++;
	}

	private void LateUpdate()
	{
	}

	public void StartCem(BotState bot)
	{
		if (Disable == true) {
			return;
		}

		// Gives the new target three snapping updates; SetCemCameraTarget's call uses the first.
		frameNum = 0;
		friggedLastTime = false;

		mBot = bot;
		GameObject lastShownBot = bot.GetBotModel();
		SetCemCameraTarget(lastShownBot);
		SetStateOpening();
	}

	public void SetCemCameraTarget(GameObject target)
	{
		// The model must have this child, otherwise reading gameObject throws.
		mAnchor = target.transform.FindChild("code_floor/SelectionIconNew").gameObject;
        
		// The tracker must hold the new bot before UpdateCemCam reads its LastPos.
		SelectedBotTracker.Get.SetCurrentBot(target);
		UpdateCemCam (false);
	}

	public void UpdateState()
	{
		switch (state) 
		{
		case CemState.Inactive:
			break;
		// Opening lasts a single Update before becoming Active.
		case CemState.Opening:
			UpdateStateOpening();
			break;
		case CemState.Active:
			UpdateStateActive();
			break;
		case CemState.Closing:
			UpdateStateClosing();
			break;
		default:
			break;
		}
	}
	
	public void SetStateOpening()
	{
		state = CemState.Opening;
	}
	
	public void UpdateStateOpening()
	{
		SetStateActive();
	}

	private void SetStateActive()
	{
		state = CemState.Active;
		Panel.SetActive(true);
		// Starts at the anchor's rotation; UpdateCodeWindowPosition then eases to the offset.
		transform.rotation = mAnchor.transform.rotation;
		mIce.SetStringContents(mBot.GetSourceCode());
		MyCodeEditor.Initialise(mIce);
	}
	
	private void UpdateStateActive()
	{
	}

	private void SetStateClosing()
	{
		state = CemState.Closing;
		Panel.SetActive(false);
		// Closing passes straight to Inactive, so UpdateState never handles Closing.
		SetStateInactive();
	}
	
	private void UpdateStateClosing ()
	{
	}

	private void SetStateInactive()
	{
		state = CemState.Inactive;
	}

	public void StopCem()
	{
		if (Disable == true) {
			return;
		}

		SelectedBotTracker.Get.Reset();
		SetStateClosing();
	}

	public void UpdateCem(int ln)
	{
		if (Disable == true) {
			return;
		}

		SetupCemHighlight (ln);

		if (MyCodeEditor == null) {
			return;
		}

		int zeroBasedFunctionIndex = ln-1;
		// Lines whose index is within the row count leave the rows untouched.
		if (zeroBasedFunctionIndex < MyCodeEditor.CodeLineList.Count) {
			return;
		}

		int count = 0;
		for (int i = MyCodeEditor.CodeLineList.Count; i > 1/*hack: first list item is out of bounds*/; i--) {


			MyCodeEditor.CodeLineList [i - 1].LineNumberText.text = (ln - count).ToString ();
			
			MyCodeEditor.CodeLineList [i - 1].CodeText.text = mIce.GetEditorText()[zeroBasedFunctionIndex - count];

			// Stripes follow the displayed line number: even gives NormalLow, odd NormalHigh.
			if (((ln - count) % 2) == 0) {
				MyCodeEditor.CodeLineList [i - 1].SetColourLineType (CodeLine.ColourLineType.NormalLow);
			} else {
				MyCodeEditor.CodeLineList [i - 1].SetColourLineType (CodeLine.ColourLineType.NormalHigh);
			}

			MyCodeEditor.CodeLineList [i - 1].ChangeColor ();
			count++;
		}
		
	}

	private void SetupCemHighlight(int lineNumber)
	{
		// Cleared first, so a negative line leaves nothing highlighted.
		mIce.GetEditorSettings().CurrentHighlightList.Clear();

		if (lineNumber < 0) {
			return;
		}

		if (lineNumber > MyCodeEditor.CodeLineList.Count) {
			mIce.GetEditorSettings().CurrentHighlightList.Add (MyCodeEditor.CodeLineList.Count);
		} else {
			mIce.GetEditorSettings().CurrentHighlightList.Add (lineNumber);
		}
	}
}
