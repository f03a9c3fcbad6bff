using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns taps on board tiles into Move or Turn orders for the selected bot and highlights the tiles
/// that can be chosen.
/// </summary>
public class CodeFingerManager : CalletorBehaviour
{
	public AudioClip validFX;
	public AudioClip invalidFX;

	private ArenaClick mArenaClick;
	private List<Vector2> mAllowedTiles;
	private InfoPanelManager.InfoPanelType mCurrentFunction;
	private bool mAttachedToEvents = false;
	private bool mDetach = false;
    
	private static CodeFingerManager mInstance = null;
	public static CodeFingerManager Get
	{
		get { return mInstance; }
	}
	
	/// <summary>
	/// True from BeginFunction until the deferred detach runs in Update.
	/// </summary>
	public bool WaitingForTileSelection
	{
		get { return mAttachedToEvents; }
	}
	
	protected override void Awake ()
	{
		mInstance = this;
		base.Awake ();
	}
	
	private void Start()
	{
		mArenaClick = GameObject.Find ("K_SceneSpecifics/ArenaHolder").GetComponent<ArenaClick> ();
		
		DojoManager.Get.BotSelected +=  HandleBotSelected;
		DojoManager.Get.BotUnselected += HandleBotUnselected;
		mAllowedTiles = new List<Vector2> ();
	}

	private void HandleBotSelected (object sender, BotSelectedArgs e)
	{
		if(!DojoManager.Get.CodeFinger)
		{
			return;
		}
		
		UpdateHighlightedTiles();
	}

	private void HandleBotUnselected (object sender, BotSelectedArgs e)
	{
		if(!DojoManager.Get.CodeFinger)
		{
			return;
		}
		
		DetachFromEvents();
		ClearHighlightedTiles();
	}
	
	private void Update ()
	{
		if(!DojoManager.Get.CodeFinger)
		{
			return;
		}
		
		// Detach from drag event, but process finger up event first
		if (mDetach == true)
			if (HakitsuManager.RunningOnDevice == false || Input.touchCount == 0 || Input.GetTouch(0).phase == TouchPhase.Ended)
		{
			mArenaClick.TileClick -= OnTileClicked;
			mAttachedToEvents = false;
			mDetach = false;
			
			UpdateHighlightedTiles();
		}
	}
	
	public void BeginFunction(InfoPanelManager.InfoPanelType functionType)
	{
		if(!DojoManager.Get.CodeFinger)
		{
			return;
		}
		
		// Attaching before the highlight update sends UpdateHighlightedTiles down the allowed-tile
		// branch instead of drawing the bot's path.
		AttachToEvents();
		
		mCurrentFunction = functionType;
		UpdateHighlightedTiles();
		
		switch(mCurrentFunction)
		{
			case InfoPanelManager.InfoPanelType.Move:
			case InfoPanelManager.InfoPanelType.Turn:
				ChallengeManager.Get.UpdateChallengeHelper();
				NGUITools.PlaySound(validFX, 1.0f, 1.0f);
				break;
			// Functions other than Move and Turn need no tile, so they are created and committed
			// at once.
			default:
				StringInfo inf = new StringInfo();
				if (mCurrentFunction == InfoPanelManager.InfoPanelType.AttackRanged)
				{
					inf.actionName = DojoManager.Get.SelectedBotState.Weapon.WeaponFunctions[0].FunctionName;
				}
				else if (mCurrentFunction == InfoPanelManager.InfoPanelType.AttackMelee)
				{
					inf.actionName = DojoManager.Get.SelectedBotState.RightHandWeapon.WeaponFunctions[0].FunctionName;
				}
				else
				{
					inf.actionName = mCurrentFunction.ToString();
				}
				BaseFunction func = MoveFactory.Get.Create(inf);
				DojoManager.Get.AddFunctionToCurrentSelectedBot(func);
				OnValidOrder(DojoManager.Get.SelectedBotState.FinalPosition);
				break;
		}
	}
	
	public void EndFunction()
	{
		if(!DojoManager.Get.CodeFinger)
		{
			return;
		}
		
		InfoPanelManager.Get.UnselectFunctionsButtons();
		ChallengeManager.Get.UpdateChallengeHelper();
		DetachFromEvents();
		UpdateHighlightedTiles();
	}
	
	private void AttachToEvents()
	{
		if (mAttachedToEvents == false)
		{
			mArenaClick.TileClick += OnTileClicked;
			mAttachedToEvents = true;			
		}
	}
	
	private void DetachFromEvents()
	{
		// Removes the handler now but leaves mAttachedToEvents true; Update clears it later, so
		// WaitingForTileSelection stays true until then.
		if (mAttachedToEvents == true)
		{
			mDetach = true;
			mArenaClick.TileClick -= OnTileClicked;
		}
	}
	
	private void OnValidOrder(Vector2 pos)
	{
		NGUITools.PlaySound(validFX, 1.0f, 1.0f);
		EndFunction ();
		
	}
	
	private void OnInvalidOrder(Vector2 pos)
	{
		NGUITools.PlaySound(invalidFX, 1.0f, 1.0f);		
		EndFunction ();
	}
	
	public void OnTileClicked (object sender, ArenaClick.TileClickEventArgs e)
	{
		// No tile clicking allowed for some challenges
		if (ChallengeManager.Get.ChallengeHelper != null)
		{
			// Tiles the challenge helper rejects are ignored without the invalid sound, and the
			// order stays open.
			if (ChallengeManager.Get.ChallengeHelper.IsTileAllowed(e.mPos) == false)
			{
				return;
			}
		}
	
		// Ignore all other tiles
		if (mAllowedTiles.Contains(e.mPos) == false)
		{
			OnInvalidOrder(e.mPos);
			return;
		}

		// In order to convert the clicked position and currently selected bot position
		// into a bot order the following steps are performed:
		// 1. Need to calculate the distance and merge axis into signed number
		//    so that only forward and right can be used
		// 2. Need to calculate which direction the order is pointing at with absolute
		//    frame of reference (that is, an arrow pointing right on the board is
		//    facing East, regardless of direction a bot is facing) 
		// 3. Convert the absolute direction into relative
		//    the bot is facing the top of the board, find where East is relative to 
		//    that - that will become East = Right
		// 4. Fill in the blanks and try to create a function
				
		BotState botState = DojoManager.Get.SelectedBotState;
		
		Vector2 distance = e.mPos - botState.FinalPosition;
		// Only one axis is non-zero on a straight-line tile, so adding x and y gives the signed
		// distance on that axis. For example, (0,-3) gives 3.
		int tileDist = (int)Mathf.Abs(distance.x + distance.y);
		
		string param1 = "forward";
		
		FacingDir arrowDir = FacingDir.YPositive;
		if(distance.x > 0)
		{
			arrowDir = FacingDir.XPositive;
		}
		else if(distance.x < 0)
		{
			arrowDir = FacingDir.XNegative;
		}
		else if(distance.y < 0)
		{
			arrowDir = FacingDir.YNegative;
		}
		
		// Turns the absolute direction into one relative to the bot, counting in quarter turns.
		// Adding 4 keeps the value non-negative before the modulo, so relative XPositive means
		// right.
		FacingDir relSelectedBotDir = (FacingDir)((4 + (int)arrowDir - (int)botState.FinalDir) % 4);
		switch(relSelectedBotDir)
		{
		case FacingDir.XPositive:
				param1 = "right";
				break;
		case FacingDir.XNegative:
				param1 = "left";
				break;
		case FacingDir.YNegative:
				// Move can always move 1 square backwards
				if(mCurrentFunction == InfoPanelManager.InfoPanelType.Move)
				{
					param1 = "backward";
				}
				else
				{
					param1 = "right";
					// A turn to face backwards is made as a right turn with a distance of 2.
					tileDist = 2;
				}
				break;
		case FacingDir.YPositive:
				// A Turn toward the way the bot already faces creates nothing but still counts as
				// valid and closes the order.
				if(mCurrentFunction != InfoPanelManager.InfoPanelType.Move)
				{
					OnValidOrder(e.mPos);
					return;
				}
				break;
		default:
			break;
		}
		
		
		StringInfo inf = new StringInfo();
		inf.parameters = new List<string>();
		inf.actionName = mCurrentFunction.ToString();
		
		switch(mCurrentFunction)
		{
			case InfoPanelManager.InfoPanelType.Move:
				inf.numberParameters = 2;
				inf.parameters.Add(param1);
				inf.parameters.Add(tileDist.ToString());
				break;
			case InfoPanelManager.InfoPanelType.Turn:
				inf.numberParameters = 2;
				inf.parameters.Add(param1);
				inf.parameters.Add(tileDist.ToString());
				break;
			default:
				// Bad value or not implemented
				return;
		}

		BaseFunction func = MoveFactory.Get.Create(inf);
		DojoManager.Get.AddFunctionToCurrentSelectedBot(func);
		OnValidOrder(e.mPos);
	}
	
	/// <summary>
	/// A tile is blocked if it is off the board, its tile state is not Empty, or a core stands on
	/// it.
	/// </summary>
	private bool IsTileBlocked(Vector2 checkPosition)
	{
		// Not allowed to move or fire outside of arena
		if (MatchState.ValidTileCoords((int)checkPosition.x, (int)checkPosition.y) == false)
		{
			return true;
		}
		
		// Not allowed to fire on a platform or lifter
		if (DojoManager.Get.CurrentMatchState.GetTileState((int)checkPosition.x, (int)checkPosition.y) != TileState.Empty)
		{
			return true;
		}
			
		// Is a core positioned there
		foreach(PlayerCore core in DojoManager.Get.GetCurrentCores())
		{
			if (core.GridPosition.ToUnityVector2() == checkPosition)
			{
				return true;
			}
		}
		
		return false;
	}

	public void UpdateHighlightedTiles()
	{
		// Highlight any allowed tiles
		ClearHighlightedTiles();
		if(mAttachedToEvents == false)
		{
			// Not currently processing an order - display the order path for the selected bot
			HighlightSelectedBotPath();
		}
		else
		{
			Vector2 pos = DojoManager.Get.SelectedBotState.FinalPosition;
		
			switch(mCurrentFunction)
			{
				case InfoPanelManager.InfoPanelType.Move:
					// Move allows all tiles in a straight line in each direction until a block
					HighLightAllowedTiles(pos, true);
					break;
				case InfoPanelManager.InfoPanelType.Turn:
					HighLightAllowedTiles(pos, false);
					break;
				default:
					break;
			}		
		}
	}

	private void ClearHighlightedTiles()
	{
		mAllowedTiles.Clear();
		BoardGridManager.Get.Clear();
	}
	
	// Visual feedback of allowable move by highlighting the resulting tiles
	private void HighLightAllowedTiles(Vector2 pos, bool wholeLine)
	{
		FacingDir selectedBotDir = DojoManager.Get.SelectedBotState.FinalDir;

		List<Vector2> board_coordinates	= new List<Vector2>();
		List<Vector2> heading_offset	= new List<Vector2>();
		
		{
			// Shorthand for making addition and subtraction of vectors easier to read and write
			Vector2 north = new Vector2(0,1);	// in the board's frame of reference, north is up
			Vector2 east = new Vector2(1,0);	// east is right
			
			// Map all four cardinal directions relative to the tile the bot is currently located on
			heading_offset.Add( east );		// East
			heading_offset.Add( north );	// North
			heading_offset.Add( -east );	// West
			heading_offset.Add( -north );	// South
		}
		
		// Turning allows every direction except the one the bot is already facing
		if (!wholeLine)
		{
			// Removes the heading the bot faces and rotates the rest so the list runs from its
			// right side round to its left.
			switch (selectedBotDir)
			{
			case FacingDir.XPositive:
					heading_offset.RemoveAt( 0 );
					break;
			case FacingDir.XNegative:
					heading_offset.Insert( 0, heading_offset[3] );
					heading_offset.RemoveAt( 4 );
					heading_offset.RemoveAt( 3 );
					break;
			case FacingDir.YPositive:
					heading_offset.Add( heading_offset[0] );
					heading_offset.RemoveAt( 1 );
					heading_offset.RemoveAt( 0 );
					break;
			case FacingDir.YNegative:
					heading_offset.RemoveAt( 3 );
					break;
			}
		}
		
		// Iterate forwards for each direction from the currently selected bot's position
		// until obstacle is found (when wholeLine=true)
		foreach (Vector2 direction in heading_offset)
		{
			int step = 0;
			// With wholeLine false the loop body runs once, so only the adjacent tile is added and
			// blocked tiles are not checked.
			do // once for adjacent tiles (when wholeLine=false)
			{
				++step;

				// Add direction vector as many times as step index tells us, to allow a straight line
				// starting from 1, since we are iterating over a group of individual positions
				// regardles of whether we only keep them or also move on in straight line in the same
				// direction (when wholeLine=true) do the same of position for both cases.
				Vector2 board_position = pos + (step * direction);
				
				// Stop running forwards when we hit a block
				if (wholeLine && IsTileBlocked(board_position)) break;

				// Save the check we have done
				board_coordinates.Add(board_position);
				mAllowedTiles.Add( board_position );
				
			} while (wholeLine == true);
			
			// Highlight the line of tiles in one direction with one command

			// Need at least 1 tile highlighted to draw a line between two tiles
			if (wholeLine && step > 1)
			{
				Vector2 pos_from = pos + direction;
				Vector2 pos_to   = pos + ((step - 1) * direction);

				BoardGridManager.Get.DrawLine((int)pos_from.x, (int)pos_from.y, (int)pos_to.x, (int)pos_to.y , BoardGridTile.TileColor.OrderColor);
			}
		}
		
		// If only drawing 1 tile in a direction, just draw the tile highlight
		if (!wholeLine)
		{
			BoardGridManager.Get.DrawList(board_coordinates, BoardGridTile.TileColor.OrderColor, true);
		}
	}

	// Visual feedback of action by highlighting the path of the selected bot
	private void HighlightSelectedBotPath()
	{
		// The path is drawn only for bots that belong to the current player.
		if(DojoManager.Get.SelectedBotState != null && DojoManager.Get.SelectedBotState.Player == DojoManager.Get.CurrentPlayerId)
		{
			BoardGridManager.Get.DrawPath(DojoManager.Get.SelectedBotState.Path);
		}
	}
	
	// Remove the line that the last move addition was created
	public void DeleteLine()
	{
		// If there is no queued function to pop, deletes the line above the last editor row
		// instead. This needs more than two rows.
		if(!DojoManager.Get.PopFunctionFromCurrentSelectedBot())
		{
			if(CodeEditor.MainCodeEditor.CodeLineList.Count > 2)
			{
				CodeLine line = CodeEditor.MainCodeEditor.CodeLineList[CodeEditor.MainCodeEditor.CodeLineList.Count-2];
				if(line)
				{
					CodeEditor.MainCodeEditor.DeleteLine(line); 
				}
			}
		}
	}
}
