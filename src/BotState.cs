/*
 * Holds one bot's match data: identity and owner, weapons, facing, health, respawn and sentry
 * data, and its script of moves. It also holds links to the bot's scene model and selection icon.
 * Grid logic reads board size, tile states, other bots and cores from DojoManager, and queues
 * death sequences there. Move changes the position and raises BotMoved. SetSentryMode precomputes
 * the watched tiles that CheckSentryLocation tests, and RecomputeFinalPosAndDir simulates the
 * script to build a preview path. SetBotModel must run before anything that uses the model or
 * icon. The file also holds Callout, a popup that shows whose turn it is and hides itself after a
 * set time.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BotState
{
	/// <summary>
	/// Also reached through the HasError property, which reads and writes this same field.
	/// </summary>
	public bool HasCodeError = false;
	public string ErrorCode = string.Empty;
	
	public string BotName = "NoName";
	public string Player = "NoPlayer";
	
	public BotType BotType;
	
	public string BotPoolName = "NoPoolName";
	
	/// <summary>
	/// Its Range limits the sentry tiles, and Clone copies it without a null check, so it must be
	/// set. RightHandWeapon may be null.
	/// </summary>
	public Weapon Weapon;
	public Weapon RightHandWeapon;
	
	public FacingDir FacingDirection;						// the direction the bot is facing
	
	/// <summary>
	/// The constructor overwrites the 1000 default with its maxHealth argument.
	/// </summary>
	public int MaxHealth = 1000;
	public int CurrentHealth;												// The current health for this bot
	public bool Alive = true;
	
	public FacingDir RespawnDirection;
	/// <summary>
	/// Set to 3 by CheckKill when the bot dies.
	/// </summary>
	public int RespawnCounter;
	public bool mBotReactionTriggered;
	
	// for sentry mode
	public List<Vector2Serializable> SentryCoveredGridPositions = new List<Vector2Serializable>();
	
	/// <summary>
	/// Keeps both the parsed move functions and the source text they came from.
	/// </summary>
	public BotScript BotMoves = new BotScript();

	public delegate void BotMovedHandler(object sender, BotSelectedArgs e);

	/// <summary>
	/// Raised only by Move, with the moved state as sender.
	/// </summary>
	public event BotMovedHandler BotMoved;

	/// <summary>
	/// GridPosition stays null here, so Move, SetSentryMode and RespawnBot's search need it
	/// assigned first.
	/// </summary>
	public BotState ()
	{
		
	}

	/// <summary>
	/// Health starts full because maxHealth sets both CurrentHealth and MaxHealth. Alive comes from
	/// its field initializer as true.
	/// </summary>
	public BotState (string playerId, BotConfig config, string poolName, Vector2Serializable pos, FacingDir dir, int maxHealth, Vector2Serializable respawnPos, FacingDir respawnDir)	
	{
		BotName = config.Name;
		BotType = config.TheBotLoadOutConfigs.BotRigType;
		Player = playerId;
		Weapon = config.WeaponAttached;
		RightHandWeapon = config.WeaponAttachedRightHand;
		GridPosition = pos;
		BotPoolName = poolName;
		FacingDirection = dir;
		CurrentHealth = maxHealth;
		MaxHealth = maxHealth;
		RespawnDirection = respawnDir;
	}

	private GameObject mBotModel;
	private SelectionIcon mSelectionIcon;

	private Vector2Serializable mGridPosition;

	/// <summary>
	/// mFinalPos, mFinalDir and mPath are written only by RecomputeFinalPosAndDir and read through
	/// the properties below.
	/// </summary>
	private Vector2 mFinalPos;

	private FacingDir mFinalDir;

	private List<KeyValuePair<Vector2, BoardGridTile.TileColor>> mPath = new List<KeyValuePair<Vector2, BoardGridTile.TileColor>>();

	private bool mRecompute = false;

	private void OnBotMoved(BotSelectedArgs args)
	{
		if (BotMoved != null) {
			BotMoved(this, args);	
		}
	}

	public bool HasError {
		get { return HasCodeError; }
		set { HasCodeError = value; }
	}

	/// <summary>
	/// The position's x and y are changed through this property, so it holds a reference type.
	/// Anyone holding the same instance sees the change.
	/// </summary>
	public Vector2Serializable GridPosition { get; set; }
	
	public Vector2 FinalPosition {
		get { return mFinalPos; }
	}

	public FacingDir FinalDir {
		get { return mFinalDir; }	
	}

	public List<KeyValuePair<Vector2, BoardGridTile.TileColor>> Path {
		get { return mPath; }
	}

	/// <summary>
	/// The position is updated in place, for example (2,3) plus (1,0) gives (3,3). Listeners are
	/// notified afterwards.
	/// </summary>
	public void Move(Vector2 moveVector)
	{
		GridPosition.x += moveVector.x;
		GridPosition.y += moveVector.y;
		
		OnBotMoved(new BotSelectedArgs(this));
	}
	
	
	public void ClearSentryMode()
	{
		SentryCoveredGridPositions = new List<Vector2Serializable>();
	}

	/// <summary>
	/// Starts on the bot's own tile and steps along the facing axis while inside the board and
	/// within weapon range. Example: facing (1,0) at x=2 with range 3 on an 8-wide board adds
	/// x=2,3,4,5 and stops at 6, because 6-2 is more than 3. Facing (-1,0) at x=1 adds 1 and 0,
	/// then stops at -1. A new list is made each time, so a Clone sharing the old list keeps it.
	/// </summary>
	public void SetSentryMode()
	{
		SentryCoveredGridPositions = new List<Vector2Serializable>();
		
		Vector2 checkDir = ConvertFacingDirectionToMoveVector(this);
		
		if (checkDir.x != 0) { // check left and right
			int checkX = (int)GridPosition.x;
			while (checkX >= 0 && checkX < DojoManager.sBoardWidth && Mathf.Abs(checkX - GridPosition.x) <= this.Weapon.Range) {
				SentryCoveredGridPositions.Add(new Vector2Serializable(checkX, GridPosition.y));
				
				checkX += (int)checkDir.x;
			}
			
		} else {
			int checkY = (int)GridPosition.y;
			while (checkY >= 0 && checkY < DojoManager.sBoardHeight && Mathf.Abs(checkY - GridPosition.y) <= this.Weapon.Range) {
				SentryCoveredGridPositions.Add(new Vector2Serializable(GridPosition.x, checkY));
				
				checkY += (int)checkDir.y;
			}
		}
		
	}
	
	// passed in the location of the current player
	public bool CheckSentryLocation(Vector2 checkPosition) 
	{
		// Equals compares exact floats, which works because covered tiles are built from
		// whole-number coordinates.
		foreach (Vector2Serializable v2s in SentryCoveredGridPositions) {
			Vector2 v2 = v2s.ToUnityVector2();
			if (v2.Equals(checkPosition)) {
				return true;
			}	
		}
	
		return false;
	}

	public List<BaseFunction> GetBotMoves()
	{
		return BotMoves.Functions;
	}
	
	public void SetBotMoves(List<BaseFunction> moves)
	{
        // If a Verify call throws, the exception leaves before the assignment, so the previous
        // moves stay in place.
        foreach (var func in moves)
        {
            func.Verify();
        }
        BotMoves.Functions = moves;
	}

    public void SetSourceCode(string strSourceCode)
    {
        BotMoves.SourceCode = strSourceCode;
    }

    public string GetSourceCode()
    {
        return BotMoves.SourceCode;
    }

    public BotState Clone()
    {
        // MemberwiseClone copies shallowly. The lines below give the clone its own pool name,
        // moves, position and weapons. Other reference fields stay shared with the original,
        // including the sentry list, the model, the selection icon, the path list and BotMoved
        // subscribers.
        BotState clone = (BotState)MemberwiseClone();
		clone.BotPoolName = BotPoolName.Clone().ToString();
        clone.BotMoves = this.BotMoves.Clone();
        clone.GridPosition = GridPosition.Clone();
		clone.SentryCoveredGridPositions = SentryCoveredGridPositions;
		
		// Source code is copied again explicitly after the moves are cloned.
		clone.SetSourceCode(GetSourceCode());
		clone.Weapon = this.Weapon.Clone ();
        if (RightHandWeapon != null)
        {
            clone.RightHandWeapon = RightHandWeapon.Clone();
        }
		return clone;
    }
    
	public  BotDojoHelper FetchBotDojoHelper()
	{
		return mBotModel.GetComponent<BotDojoHelper>();	
	}


    public GameObject GetBotModel()
    {
        return mBotModel;
    }

	/// <summary>
	/// The model must have a child at "code_floor/SelectionIconNew" with a SelectionIcon, which is
	/// linked back to this state.
	/// </summary>
	public void SetBotModel(GameObject model)
	{
		mBotModel = model;
		GameObject selectionObject = model.transform.FindChild("code_floor/SelectionIconNew").gameObject;
		mSelectionIcon = selectionObject.GetComponent<SelectionIcon>();
		mSelectionIcon.SetBotModel(this);
	}
	
	/// <summary>
	/// Health can go below zero here, for example 100 minus 150 gives -50, and CheckKill then
	/// clamps it to 0.
	/// </summary>
	public void TakeDamage(int damageAmount)
	{
		CurrentHealth -= damageAmount;
		CheckKill();
	}
	
	public void SetSelected(bool isCurrPlayer)
	{
		mSelectionIcon.SetSelected(this, isCurrPlayer);	
	}
	
	/// <summary>
	/// The death steps run only on the first drop to zero or below while still alive, so repeated
	/// damage to a dead bot does nothing. A hit that leaves health above zero plays idle instead.
	/// </summary>
	public void CheckKill()
	{
		if (CurrentHealth <= 0) {
			if (Alive == true) {
				CurrentHealth = 0;
				Alive = false;
				RespawnCounter = 3;
				SentryCoveredGridPositions = new List<Vector2Serializable>();
				
				mBotModel.collider.enabled = false;
				
				SimpleSequenceElement killSequence = new SimpleSequenceElement( this, "death", false );
					
				// Sequences tagged with this bot's pool name are removed before the death sequence
				// is inserted, so none of them are left queued around the death.
				DojoManager.Get.RemoveSequencesWithTag( BotPoolName );
				DojoManager.Get.InsertSequence(killSequence);
				
				// A kill is reported only when the dead bot does not belong to the current player
				// and the match is not in challenge mode.
				if (DojoManager.Get.CurrentPlayerId != this.Player && DojoManager.Get.IsChallengeMode() == false) {
					AchievementsManager.Get.ReportKill();
				}
			}
		} else {
			mBotModel.animation.Play("idle");			
		}
	}
	
	/// <summary>
	/// Restores health and facing, then places the bot in column 0 of its own core's row, so that
	/// core must exist in CurrentCores. Only the first living enemy bot found decides the side. An
	/// enemy just left of the core sends the bot to the right edge, one just right of it sends it
	/// to column 0, and otherwise the side is chosen at random.
	/// </summary>
	public void RespawnBot()
	{
		CurrentHealth = MaxHealth;
		FacingDirection = RespawnDirection;
		Alive = true;
		
		PlayerCore core = null;
		foreach (PlayerCore c in DojoManager.Get.CurrentMatchState.CurrentCores) {
			if (c.Player == Player) {
				core = c;
				break;
			}
		}
		
		GridPosition = new Vector2Serializable(0, core.GridPosition.y);
		
		foreach (BotState state in DojoManager.Get.CurrentMatchState.CurrentBots)
		{
			if (state.Player != Player) 
			{
				if (state.Alive == true) 
				{
                    if (state.GridPosition.y == core.GridPosition.y && state.GridPosition.x == (core.GridPosition.x - 1))
					{ 
						GridPosition.x = DojoManager.sBoardWidth - 1;
					}
					else if (state.GridPosition.y == core.GridPosition.y && state.GridPosition.x == (core.GridPosition.x + 1))
					{
						GridPosition.x = 0;
					}
					else
					{
						System.Random start_index_rand = new System.Random();
						bool randoside = (start_index_rand.Next(0, 2) == 0) ? true : false;
						if(randoside)
							GridPosition.x = DojoManager.sBoardWidth-1;
						else
							GridPosition.x = 0;
					}
					break;
				}
			}
		}
	
		// If neither search finds a clear tile, GridPosition stays at the chosen edge tile.
		if (FindRespawnPos(0, 1, GridPosition) == false) { // check wide first
			FindRespawnPos(2, 2, GridPosition);
		}

		mBotModel.transform.localPosition = DojoGraphicsManager.Get.GridToWorldSpace(GridPosition.ToUnityVector2());
		mBotModel.transform.localEulerAngles = ConvertFacingToRotation(FacingDirection);
	}

	/// <summary>
	/// Offsets point inward from the board edge: x grows at column 0 and shrinks elsewhere, and y
	/// does the same against row 0. The found tile is written into gridPos, which is GridPosition
	/// itself. Example at (7,0): (0,1) tries (7,0), (7,1), (6,0), (6,1). (2,2) skips offsets where
	/// both are under 2 and tries the five others.
	/// </summary>
	private bool FindRespawnPos(int start, int stop, Vector2Serializable gridPos) 
	{
		bool isSafe = false;
		
		for (int i = 0; i <= stop; i++) {
			for (int j = 0; j <= stop; j++) {
				if (i < start && j < start) {
					continue;	
				}
				
				Vector2Serializable posToCheck = gridPos.Clone();
				posToCheck.x += (gridPos.x == 0) ? i : -i;
				posToCheck.y += (gridPos.y == 0) ? j : -j;
				
				if (CheckGridPositionIsClear((int)posToCheck.x, (int)posToCheck.y) == true) {
					gridPos.x = posToCheck.x;
					gridPos.y = posToCheck.y;
					isSafe = true;
					break;
				}
			}
		
			if(isSafe == true) {
				break;	
			}
		}
		
		return isSafe;
	}

	/// <summary>
	/// Gives a yaw in degrees around Y: YPositive 0, XPositive 90, YNegative 180, XNegative 270.
	/// Any other value gives zero.
	/// </summary>
	public static Vector3 ConvertFacingToRotation(FacingDir entityFacingDirection)
	{
		switch (entityFacingDirection) {
		
		case FacingDir.YPositive:
			return new Vector3(0, 0, 0);
		
		case FacingDir.XNegative:
			return new Vector3(0, 270, 0);
		
		case FacingDir.YNegative:
			return new Vector3(0, 180, 0);
		
		case FacingDir.XPositive:
			return new Vector3(0, 90, 0);
		
		default:
			return Vector3.zero;
		}
	}
	
	/// <summary>
	/// Each hack method finds the target core again. With no enemy core ahead, they return false or
	/// do nothing.
	/// </summary>
	public bool IsFinalHack( int hackAmount )
	{
		PlayerCore core = ReturnCoreToHack();
		if( core != null ) {	
			return core.IsHackWillDestroyCore(hackAmount);	
		}
		
		return false;
	}
	
	public void DestroyCoreIfItsLastHack( int hackAmount )
	{
		PlayerCore core = ReturnCoreToHack();
		if( core != null && core.IsHackWillDestroyCore(hackAmount) ) {
			core.BlastOnFinalHack();	
		}
	}
	
	public void AttemptHackCore( int hackAmount )
	{
		PlayerCore core = ReturnCoreToHack();
		if( core != null ) {	
			core.Hack(hackAmount);	
		}
	}
	
	/// <summary>
	/// Looks only at the one tile ahead. For example, facing (1,0) at (2,3) checks (3,3). The bot's
	/// own cores are ignored.
	/// </summary>
	public PlayerCore ReturnCoreToHack( )
	{
		Vector2 dirVect = ConvertFacingDirectionToMoveVector(this);
		Vector2 posToAttack = GridPosition.ToUnityVector2() + dirVect;
		
		foreach (PlayerCore c in DojoManager.Get.GetCurrentCores()) {
			if (c.Player != this.Player && c.GridPosition.ToUnityVector2() == posToAttack) {
				return c;
			}	
		}
		
		return null;
	}
	
	public static Vector2 ConvertFacingDirectionToMoveVector(BotState bot) 
	{
		return ConvertFacingDirectionToMoveVector(bot.FacingDirection);
	}
	
	/// <summary>
	/// Returns a unit step along the facing axis, or zero for an unlisted value.
	/// </summary>
	public static Vector2 ConvertFacingDirectionToMoveVector(FacingDir facingdir)
	{
		switch (facingdir) {
		case FacingDir.YPositive:
			return new Vector2(0.0f, 1.0f);
		
		case FacingDir.XPositive:
			return new Vector2(1.0f, 0.0f);
		
		case FacingDir.YNegative:
			return new Vector2(0.0f, -1.0f);
		
		case FacingDir.XNegative:
			return new Vector2(-1.0f, 0.0f);
		
		default:
			return Vector2.zero;
		}
	}
	
	public static FacingDir ReturnHitReactAnimationIndex(BotState attacker, BotState victim)
	{	
		// Works on the raw enum integers and wraps into 0 to 3. Example: attacker 1 and victim 3
		// give 2+1-3 = 0, and equal facings always give 2.
		int animationIndex = 2 + (int)attacker.FacingDirection - (int)victim.FacingDirection;

		if (animationIndex < 0) {
			animationIndex += 4;
		} else if (animationIndex > 3) {
			animationIndex -= 4;
		}

		return (FacingDir)animationIndex;
	}

	/// <summary>
	/// A tile state of 1, a living bot other than this one, or any core makes the tile not clear.
	/// Dead bots do not block.
	/// </summary>
	private bool CheckGridPositionIsClear(int xIndex, int yIndex)
	{
        Debug.Log("Checking: " + xIndex + "," + yIndex);
		if (DojoManager.Get.CurrentMatchState.GetTileState(xIndex, yIndex) == 1) {
			return false;
		}
		
		foreach (BotState otherState in DojoManager.Get.CurrentMatchState.CurrentBots)
		{
			if (otherState != this && otherState.Alive == true && otherState.GridPosition.ToUnityVector2() == new Vector2(xIndex, yIndex))
			{
				return false;
			}
		}
		
		foreach (PlayerCore core in DojoManager.Get.CurrentMatchState.CurrentCores)
		{
			if (core.GridPosition.ToUnityVector2() == new Vector2(xIndex, yIndex))
			{
				return false;
			}
		}
		
		return true;	
	}

	/// <summary>
	/// Adds the raw enum values and wraps them, for example 3 plus 2 gives 5, and 5 mod 4 is 1.
	/// </summary>
	private FacingDir GetFacingDir(FacingDir botDir, FacingDir moveDir) 
	{
		int result = ((int)botDir + (int)moveDir) % 4;
		return (FacingDir)result;
	}

	/// <summary>
	/// Simulates the move script from the current position and facing without moving the bot, and
	/// fills mPath for preview tiles.
	/// </summary>
	public void RecomputeFinalPosAndDir()
	{
		mPath.Clear();

		Vector2 newPos = GridPosition.ToUnityVector2();
		FacingDir newDir = FacingDirection;

		List<BaseFunction> functions = new List<BaseFunction>();
		functions.AddRange(BotMoves.Functions);

		foreach (BaseFunction function in functions) {
			if (function is MoveCode) {
				MoveCode move = (MoveCode)function;

				FacingDir tempDir = FacingDir.YPositive;
				// Move directions are relative to the simulated facing. Each step adds one
				// MoveColor entry, so a 3-step move adds 3 tiles.
				if (MoveCode.MoveForwardStrings.Contains(move.Direction) && move.NumSteps > 0) {
					tempDir = GetFacingDir(newDir, FacingDir.YPositive);
				} else if (MoveCode.MoveBackwardStrings.Contains(move.Direction) && move.NumSteps > 0) {
					tempDir = GetFacingDir(newDir, FacingDir.YNegative);
				} else if (MoveCode.MoveSidewaysStrings.Contains(move.Direction) && move.NumSteps > 0) {
					if (move.Direction == "left") {
						tempDir = GetFacingDir(newDir, FacingDir.XNegative);
					} else {
						tempDir = GetFacingDir(newDir, FacingDir.XPositive);
					}
				}

				Vector2 moveDir = BotDojoHelper.ConvertFacingToVector2(tempDir);
				for (int i = 1; i <= move.NumSteps; ++i) {
					newPos += moveDir;
					mPath.Add(new KeyValuePair<Vector2, BoardGridTile.TileColor>(newPos, BoardGridTile.TileColor.MoveColor));
				}
			} else if (function is TurnCode) {
				TurnCode turn = (TurnCode)function;
				// Each left step adds 1 mod 4, and each right step adds 3, which is one step back.
				// Example: two lefts from 3 give 0, then 1.
				for (int i = 0; i < turn.NumSteps; ++i) {
					if (turn.Direction == "left") {
						newDir = (FacingDir)(((int)newDir + 1) % 4);
					} else {
						newDir = (FacingDir)(((int)newDir + 3) % 4);
					}
				}
			} else if (function is AttackCode) {
				// An attack replaces the previous path entry with an AttackColor entry at the
				// current position.
				if (mPath.Count > 0) {
					mPath.RemoveAt(mPath.Count - 1);
				}
				mPath.Add(new KeyValuePair<Vector2, BoardGridTile.TileColor>(newPos, BoardGridTile.TileColor.AttackColor));
			} else if (function is HackCode) {
				if (mPath.Count > 0) {
					mPath.RemoveAt(mPath.Count - 1);
				}
				mPath.Add(new KeyValuePair<Vector2, BoardGridTile.TileColor>(newPos, BoardGridTile.TileColor.AttackColor));
			}
		}

		// The last entry is always dropped. A lone 3-step move therefore shows 2 tiles, and a
		// 3-step move followed by an attack also shows 2 move tiles.
		if (mPath.Count > 0) {
			mPath.RemoveAt(mPath.Count - 1);
		}

		mFinalDir = newDir;
		mFinalPos = newPos;
	}
}

/// <summary>
/// Needs children named BotSprite, TurnLabel and NameLabel. UpdateText restarts the timer but does
/// not reactivate the object.
/// </summary>
public class Callout : MonoBehaviour {
	public float TimeToDisplay = 0.0f;

	private UISprite mBotSprite;
	private UILabel mTurnLabel;
	private UILabel mNameLabel;

	private float mTimeLeft;

	void Awake () {
		mBotSprite = transform.FindChild("BotSprite").GetComponent<UISprite>();
		mTurnLabel = transform.FindChild("TurnLabel").GetComponent<UILabel>();
		mNameLabel = transform.FindChild("NameLabel").GetComponent<UILabel>();
	}

	public void UpdateText(string botName, bool myTurn) 
	{
		// With the default TimeToDisplay of 0, the first Update with a positive frame time takes
		// the timer below zero and hides the popup.
		mTimeLeft = TimeToDisplay;

		if (myTurn) {
			mBotSprite.color = Color.cyan;
			mTurnLabel.color = Color.cyan;
			mTurnLabel.text = TextManager.Get.RequestText("MATCH_YOURTURN");
		} else {
			mBotSprite.color = Color.red;
			mTurnLabel.color = Color.red;
			mTurnLabel.text = TextManager.Get.RequestText("MATCH_OPPONENTTURN");
		}

		mNameLabel.text = botName;
	}

	void Update () 
	{
		mTimeLeft -= Time.deltaTime;
		// The check is strictly below zero, so the popup hides on the first frame its time goes
		// negative.
		if (mTimeLeft < 0) {
			gameObject.SetActive(false);
		}
	}
}
