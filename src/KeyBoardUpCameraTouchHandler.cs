/*
 * Turns screen input into pinch and drag events for subscribers, counting only input that lands on
 * objects in the GUI_2 layer. Each frame, Update advances a drag state machine and then a pinch
 * state machine. The drag machine follows the mouse in the editor and a single touch on device,
 * and the pinch machine follows two touches. Both move from Ready to InProgress and emit start,
 * progress and end events, and FetchDragSpeed reads the last two drag positions that UpdateDrag
 * stores.
 */
using UnityEngine;
using System;

public class KeyBoardUpCameraTouchHandler : CalletorBehaviour {
	public delegate void PinchStartHandler(object sender, System.EventArgs e);
	public event PinchStartHandler PinchStart;

	public delegate void PinchProgressHandler(object sender, PinchEventArgs e);
	public event PinchProgressHandler PinchProgress;

	public delegate void PinchEndHandler(object sender, System.EventArgs e);
	public event PinchEndHandler PinchEnd;

	enum PinchGestureState {
		Ready = 0,
		InProgress = 1,
		Ended = 2
	};

	private PinchGestureState mPinchState;
	public GameObject AreaOfTouch; // Area of screen checked for touch events
	public Camera RayCastCam;

	public int PinchSpeed = 4;
	private float touchDelta;
	private int Finger01Index; // Index for finger #1
	public float minPinchSpeed = 5.0F;
	public float varianceInDistances = 5.0F;


	#region Drag Declaration
	public delegate void DragStartHandler(object sender, GestureEventArgs e);
	public event DragStartHandler DragStart;

	public delegate void DragProgressHandler(object sender, GestureEventArgs e);
	public event DragProgressHandler DragProgress;

	public delegate void DragEndHandler(object sender, GestureEventArgs e);
	public event DragEndHandler DragEnd;

	enum DragGestureState {
		Ready = 0,
		InProgress = 1,
		Ended = 2
	};

	private Vector2 prevDist = new Vector2(0,0);
	private Vector2 curDist  = new Vector2(0,0);
	private int Finger02Index = 1; // Index for finger #2
	private DragGestureState mDragState;
	#endregion

	/// <summary>
	/// The drag position from the previous progress frame; CurrentMousePos holds the latest.
	/// </summary>
	private Vector2 LastMousePos;
	private Vector2 CurrentMousePos;

	#region Pich Method
	protected virtual void OnPinchStart(System.EventArgs e) {
		if (PinchStart != null)
			PinchStart(this, e);
	}

	protected virtual void OnPinchProgress(PinchEventArgs e) {
		if (PinchProgress != null)
			PinchProgress(this, e);
	}

	protected virtual void OnPinchEnd(System.EventArgs e) {
		if (PinchEnd != null)
			PinchEnd(this, e);
	}

	private bool ValidatePinchTouches() {
		// A frame where neither finger moved yields no progress event but does not by itself end
		// the pinch.
		if (Input.GetTouch(0).phase != TouchPhase.Moved && Input.GetTouch(1).phase != TouchPhase.Moved)
			return false;

		// Finger01Index and Finger02Index hold positions in the touch array, which is what
		// GetTouch takes.
		if (!IsPointOnValidTouchArea(Input.GetTouch(Finger01Index).position))
			return false;

		if (!IsPointOnValidTouchArea(Input.GetTouch(Finger02Index).position))
			return false;

		return true;
	}

	private bool IsPinchEnd() {
		// Ends when the finger count is no longer two, when either finger lifts or is cancelled,
		// or when either finger leaves the valid area.
		if(Input.touchCount != 2)
			return true;

		if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
			return true;
		if (Input.GetTouch(1).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Canceled)
			return true;

		if (!IsPointOnValidTouchArea(Input.GetTouch(Finger01Index).position))
			return true;

		if (!IsPointOnValidTouchArea(Input.GetTouch(Finger02Index).position))
			return true;

		return false;
	}

	private void UpdatePinchV2()	
	{
		if (mPinchState == PinchGestureState.InProgress)
	    {
			if (Input.touchCount == 2 && ValidatePinchTouches())
			{
				// touchDelta is the change in finger separation since the last frame. Fingers at
				// (0,0) and (100,0) with deltas (-5,0) and (5,0) were 90 apart and are now 100
				// apart, giving +10, so spreading is positive and pinching is negative.
				curDist = Input.GetTouch(Finger01Index).position  - Input.GetTouch(Finger02Index).position;
				prevDist = ( Input.GetTouch(Finger01Index).position - Input.GetTouch(Finger01Index).deltaPosition) - 
								(Input.GetTouch(Finger02Index).position - Input.GetTouch(Finger02Index).deltaPosition);
				touchDelta = curDist.magnitude - prevDist.magnitude;
				OnPinchProgress(new PinchEventArgs(touchDelta));
			}
			else if (IsPinchEnd())
			{
				Debug.Log("PinchV2 End");
				mPinchState = PinchGestureState.Ended;
				OnPinchEnd(System.EventArgs.Empty);
			}
		}
		else if (mPinchState == PinchGestureState.Ready)
		{
			if (Input.touchCount == 2)
			{
				Debug.Log("PinchV2 Start");
				Finger01Index = 0;
				Finger02Index = 1;
				Debug.Log("Pass Pinch - yas");
				OnPinchStart(System.EventArgs.Empty);
				mPinchState = PinchGestureState.InProgress;
			}
		}
		else if (mPinchState == PinchGestureState.Ended)
		{
			// Waits for every finger to lift, so a lingering finger cannot restart a pinch; Ready
			// reassigns both indices before they are used again.
			if (Input.touchCount == 0)
			{
				Finger01Index = Finger02Index = -1;
				mPinchState = PinchGestureState.Ready;
			}
		}
	}
	#endregion

	#region Drag Method
	protected virtual void OnDragStart(GestureEventArgs e) {
		if (DragStart != null)
			DragStart(this, e);
	}

	protected virtual void OnDragProgress(GestureEventArgs e) {
		if (DragProgress != null)
			DragProgress(this, e);
	}

	protected virtual void OnDragEnd(GestureEventArgs e) {
		if (DragEnd != null)
			DragEnd(this, e);
	}

	public Vector2 FetchDragSpeed()
	{
		// Scales the last step by frame time: a move from (100,200) to (110,200) at 0.02 s per
		// frame gives (0.2,0).
		return (CurrentMousePos - LastMousePos) * Time.deltaTime;
	}

	private void UpdateDrag() {
		// In the editor the left mouse button stands in for a touch.
		if (Application.isEditor) {

		switch (mDragState) {
			case DragGestureState.Ready: {
				if (Input.GetMouseButtonDown(0) && IsPointOnValidTouchArea(Input.mousePosition)) {
					GestureEventArgs e = new GestureEventArgs(Input.mousePosition);
					OnDragStart(e);
					mDragState = DragGestureState.InProgress;
					CurrentMousePos = Input.mousePosition;
				}
			} break;
			case DragGestureState.InProgress: {
				Vector3 CurrentPos = Input.mousePosition;
				if (Input.GetMouseButton(0) && IsPointOnValidTouchArea(CurrentPos)) {
					LastMousePos = CurrentMousePos;
					CurrentMousePos = CurrentPos;
					GestureEventArgs e = new GestureEventArgs(CurrentMousePos);
					OnDragProgress(e);
				} else {
					GestureEventArgs e = new GestureEventArgs(CurrentPos);
					OnDragEnd(e);
					mDragState = DragGestureState.Ready;
				}
			} break;
		}
		} else {
		
		int touches = Input.touches.Length;
		
		// The Ended state blocks drag handling until no touches remain, then returns to Ready.
		if (mDragState == DragGestureState.Ended) {
			if (touches == 0) { mDragState = DragGestureState.Ready; }
			return;
		}
		
		// Frames with more or fewer than one touch leave the drag state as it is, so a drag stays
		// in progress through a pinch.
		if (touches == 1) {
			Touch touch = Input.touches [0];

			switch (mDragState) {
			case DragGestureState.Ready: {
				// A drag begins on the first moved frame rather than on touch down, so a tap with
				// no movement never starts one.
				if(touch.phase == TouchPhase.Moved && IsPointOnValidTouchArea(touch.position))
				{
					GestureEventArgs e = new GestureEventArgs(touch.position);
					OnDragStart(e);
					mDragState = DragGestureState.InProgress;
					CurrentMousePos = touch.position;
				}
			} break;
			case DragGestureState.InProgress: {
				Vector3 CurrentPos = touch.position;
				// Stationary frames keep the drag alive; a lifted, cancelled or off-area touch
				// ends it and returns to Ready.
				if((touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) && IsPointOnValidTouchArea(CurrentPos))
				{
					LastMousePos = CurrentMousePos;
					CurrentMousePos = CurrentPos;
					GestureEventArgs e = new GestureEventArgs(CurrentMousePos);
					OnDragProgress(e);
				}
				else
				{
					GestureEventArgs e = new GestureEventArgs(CurrentPos);
					OnDragEnd (e);
					mDragState = DragGestureState.Ready;
				}
			} break;
			}
		}
		}
	}
	#endregion
	
	protected override void Awake()
	{
		base.Awake();
	}

 	/// <summary>
 	/// Runs every frame, so no short touch phase is missed.
 	/// </summary>
 	void Update ()
	{
		UpdateDrag();
		UpdatePinchV2();
	}

	#region Valid Touch Checker
	private bool IsPointOnValidTouchArea(Vector3 pos) {
		Ray ray = DojoMenuManager.Get.UiCam.ScreenPointToRay(pos);

		// NameToLayer gives the layer index, and shifting 1 by it builds the one-bit mask that
		// Physics.Raycast expects.
		int GUI_2Mask = 1 << LayerMask.NameToLayer("GUI_2");

		RaycastHit hit;
		// A hit within 100 units of the UI camera counts as a valid area; DojoMenuManager.Get must
		// be set when this runs.
		if (Physics.Raycast(ray, out hit, 100.0f, GUI_2Mask))
			return true;

		return false;
	}
	#endregion
}
