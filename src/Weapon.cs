/*
 * Holds serializable weapon data and the grid logic that settles an attack. FetchEffectingBot
 * steps from the attacker's cell along its facing for up to Range cells and stops at the board
 * edge, at the first live bot, or at the first cell blocked by a core or a non-empty tile. When
 * splash damage is set, it gathers nearby bots through FetchSplashBots and records blocked cells
 * in a list the caller can read. DoBaseDamage, DoSplashDamage and CalculateSentryDamageResults
 * then apply damage through BotState.TakeDamage. Most list properties create an empty list the
 * first time they are read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public sealed class Weapon
{
	private const int mSentryDamage = 400;
	private const float mSentryReduction = 0.2f;
	
	/// <summary>
	/// With the default of -1 the scan loop in FetchEffectingBot runs zero times.
	/// </summary>
	public int Range = -1;
	/// <summary>
	/// The getter creates the list on first read, so callers never receive null from it.
	/// </summary>
	public List<WeaponFunction> WeaponFunctions
	{
		set
		{
			mWeaponFunctions = value;
		}
		get
		{
			if (mWeaponFunctions == null)
			{
				mWeaponFunctions = new List<WeaponFunction>();
			}
			
			return mWeaponFunctions;
		}
	}
	
	
	public	WeaponAttached							AttachedTo{set; get;}
	
	public enum WeaponAttached
	{
		LeftHand,
		RightHand,
	}
	
	public TypeOfWeapon							WeaponType;
	public string								ModelName;
	public string								WeaponTextId;
	public int									BaseDamage;
	public int									SplashDamage;
	public int									DamageDropOff;
	public string 								PurchaseId;
	public bool						RangedWeaponWithoutProjectile;
	
	public string								WeaponName
	{
		set; get;
	}
	
	public BotType								AttachableChassisType
	{
		set; get;
	}
	
	public BotSubClass							SubClass
	{
		set;get;
	}
	/// <summary>
	/// Unlike the other list properties, this one returns null until a list is assigned.
	/// </summary>
	public List<string> HitAnimations
	{
		set{mHitAnimations =  value;}
		get
		{
			return mHitAnimations;
		}
	}
	public List<String> ImpactEffects
	{
		
		set{mImpactEffects = value;}
		get
		{
			if(mImpactEffects == null)
			{
				mImpactEffects = new List<string>();
			}
			return mImpactEffects;
		}
	}

	public List<string> AttackEffects
	{
		set{mAttackEffects = value;}
		get
		{
			if(mAttackEffects == null)
				mAttackEffects = new List<string>();
			return mAttackEffects;
		}
		
	}
	
	public List<string>							Animations
	{
		set
		{
			mAnimations = value;
		}
		get
		{
			if (mAnimations == null)
			{
				mAnimations = new List<string>();
			}
			
			return mAnimations;
		}
	}
	
	private List<WeaponFunction>					mWeaponFunctions = null;	
	private List<string>							mAnimations = null;
	private List<string>							mHitAnimations;
	private List<string>							mAttackEffects;
	private List<string>							mImpactEffects;
	
	public void CalculateSentryDamageResults(BotState targetBot)
	{
		// Deals 20% of BaseDamage, truncated by the int cast: a BaseDamage of 57 gives 11.4, so 11
		// damage.
		targetBot.TakeDamage((int)(BaseDamage * mSentryReduction));
		
	}
	
	public Weapon Clone()
	{
		// MemberwiseClone is shallow, so the clone and the original share the same list instances.
		Weapon returnWeapon = (Weapon)this.MemberwiseClone();
		
		return returnWeapon;
	}
	
	public Vector2 ConvertFacingToVector2(FacingDir facingDirection)
	{
		switch (facingDirection)
		{
		case FacingDir.YPositive:
			return new Vector2(0.0f, 1.0f);
		case FacingDir.XNegative:
			return new Vector2(-1.0f, 0.0f);
		case FacingDir.YNegative:
			return new Vector2(0.0f, -1.0f);
		case FacingDir.XPositive:
			return new Vector2(1.0f, 0.0f);
		// Any other facing yields a zero vector, so positions built from it stay on the starting
		// cell.
		default:
			return Vector2.zero;
		}
	}	
	
	/// <summary>
	/// Checks only the single adjacent cell, with no bounds or blocker test; oBot is changed only
	/// when a live bot is found there.
	/// </summary>
	public bool PeekFrontOneBlock(ref BotState oBot
	    , Vector2 myPos
	    , FacingDir myFacing
	    , MatchState matchState)
	{
		// position is a position index in the grid... should be
		Vector2 moveVector = ConvertFacingToVector2(myFacing);
		Vector2 checkPos = moveVector + myPos;
		
		foreach (BotState bot in matchState.CurrentBots)
		{
			if (bot.Alive && (bot.GridPosition.ToUnityVector2() == new Vector2(checkPos.x, checkPos.y)))
			{
				oBot = bot;
				return true;
			}
		}
		
		return false;
	}
	
	public bool IsRangedWeaponWithoutProjectile()
	{
		return ((this.RangedWeaponWithoutProjectile));
	}
	
	public void DoBaseDamage(BotState bot, BotState attacker = null)
	{
		// A drop-off of zero needs no attacker; any other value reads attacker's position, so an
		// attacker must be passed.
		if (DamageDropOff == 0)
		{
			bot.TakeDamage(BaseDamage);
		}
		else
		{
			// Get distance between pos and attacker.
			Vector2 agentPosition = bot.GridPosition.ToUnityVector2();
			Vector2 attackerPos = attacker.GridPosition.ToUnityVector2();

			Vector2 relativePosition = agentPosition - attackerPos;
			
			// We subtract 1 because of base (full) damage.  
			int distanceToAttacker = Math.Abs(1 - (int)(relativePosition.magnitude));
			int effectiveDamage = BaseDamage - (DamageDropOff * distanceToAttacker);
			
			Debug.Log ("--- len " + distanceToAttacker);

			bot.TakeDamage(effectiveDamage);
		}
	}
	
	public void DoSplashDamage(BotState bot)
	{
		bot.TakeDamage(SplashDamage);
	}
	
	/// <summary>
	/// Fetches the effecting bot given the data after the swipe.
	/// </summary>
	/// <returns>
	/// The effecting bot.
	/// </returns>
	/// <param name='matchState'>
	/// Match state.
	/// </param>
	public BotState FetchEffectingBot(Vector2 myPos
	    , FacingDir myFacing
	    , MatchState matchState)
	{
		// Convenience overload that discards the splash and blocker outputs.
		List<BotState> dummy;
		List<Vector2> dummy2;
		
		return(FetchEffectingBot (myPos, myFacing, matchState, out dummy, out dummy2));
	}


	public BotState FetchEffectingBot(Vector2 myPos
	    , FacingDir myFacing
	    , MatchState matchState
	    	, out List<BotState> splashBots)
	{
		List<Vector2> dummy;
			
		return (FetchEffectingBot (myPos, myFacing, matchState, out splashBots, out dummy));
	}	
	
	public BotState FetchEffectingBot(Vector2 myPos
	    , FacingDir myFacing
	    , MatchState matchState
	    , out List<BotState> splashBots
	    , out List<Vector2> blockrPos)
	{
		// position is a position index in the grid... should be
		Vector2 moveVector = ConvertFacingToVector2(myFacing);
		// Both outputs are assigned before any early return, as out parameters require.
		splashBots = new List<BotState>();
		blockrPos = new List<Vector2>();
		
		for (int i = 0; i < Range; ++i)
		{
			// Step i checks the cell i + 1 ahead; from (2,3) facing XPositive, i = 0 checks (3,3).
			Vector2 checkPos = (moveVector * (i + 1)) + myPos;
			
            bool yOutOfBounds = checkPos.y >= DojoManager.sBoardHeight || checkPos.y < 0;
            bool xOutOfBounds = checkPos.x >= DojoManager.sBoardWidth || checkPos.x < 0;
			
            // Leaving the board ends the scan without a hit, but control still reaches the stopper
            // code below.
            if (xOutOfBounds || yOutOfBounds)
            {
                break;
            }
			
			// Bots are tested before blockers, and the first live bot in CurrentBots order at this
			// cell is returned.
			foreach (BotState bot in matchState.CurrentBots)
			{
				if (bot.Alive && (bot.GridPosition.ToUnityVector2() == new Vector2(checkPos.x, checkPos.y)))
				{
					if (SplashDamage > 0)
					{
						// FetchSplashBots also adds blocked neighbour cells to blockrPos.
						splashBots = FetchSplashBots(checkPos, moveVector, matchState, blockrPos);
					}
					
					// Bot
					return bot;
				}
			}
			
			// A core or non-empty tile ends the scan with no target after its cell is recorded.
			if (CheckForBlockr((int)checkPos.x, (int)checkPos.y, matchState))
			{
				// Un-passable blockr. return null 
				blockrPos.Add(new Vector2((int)checkPos.x, (int)checkPos.y));
				
				if (SplashDamage > 0)
				{
					splashBots = FetchSplashBots(checkPos, moveVector, matchState, blockrPos);
				}
				
				return null;
			}
		}
		
		// Reached only when no bot or blocker was hit; for ranges from 2 up to the board width
		// minus 2, a stopper is placed at the full-range cell, e.g. Range 3 from (2,3) facing
		// XPositive gives (5,3), even if the scan stopped earlier at the edge.
		if (this.Range > 1 && this.Range < DojoManager.sBoardWidth - 1)
		{
			GameObject stopper = (GameObject) GameObject.Instantiate(Resources.Load("RocketStopper"), Vector3.zero, Quaternion.identity);
			
			Vector2 checkPos = (moveVector * this.Range) + myPos;		
			//Empty object to stop Rockets at battlefield boundry
			stopper.transform.localPosition = DojoGraphicsManager.Get.GridToWorldSpace(checkPos);
		}
		
		return null;
	}
	
	/// <summary>
	/// Cores are read from the manager's current match state, while tiles are read from the
	/// matchState argument.
	/// </summary>
	private bool CheckForBlockr(int xIndex, int yIndex, MatchState matchState)
	{		
		foreach (PlayerCore core in DojoManager.Get.CurrentMatchState.CurrentCores)
		{
			if (core.GridPosition.ToUnityVector2() == new Vector2((float)xIndex, (float)yIndex))
			{
				return true;
			}
		}
		
		if (matchState.GetTileState(xIndex, yIndex) != TileState.EMPTY)
		{
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Fetchs the splash bots.
	/// </summary>
	/// <returns>
	/// The splash bots.
	/// </returns>
	List<BotState> FetchSplashBots (Vector2 pointOfImpact, Vector2 firingVec, MatchState matchState, List<Vector2> blockrPos)
	{	

		// Callers call this only when SplashDamage is above 0, so they never get this null result.
		if (SplashDamage < 1)
		{
			return null;
		}

		// The three cells lie one step back toward the shooter from the impact: the middle cell
		// and its two sideways neighbours, found by swapping x and y. Firing (1,0) with impact
		// (5,3) gives (4,2), (4,3) and (4,4); the impact cell itself is not included.
		Vector2 reverseFiringVec = -1.0f * firingVec;
		
		Vector2[] baseCheckPositions = new Vector2[3];
		
		// first try to get indexes in front of character
		Vector2 basePos = pointOfImpact + reverseFiringVec; 

		baseCheckPositions[0] = (basePos + new Vector2(reverseFiringVec.y, reverseFiringVec.x));
		baseCheckPositions[1] = basePos;
		baseCheckPositions[2] = (basePos + new Vector2(firingVec.y, firingVec.x));

		List<BotState> splashBots = new List<BotState>();
		
		// No bounds test is needed here, because an off-board position simply matches no bot.
		foreach (Vector2 v in baseCheckPositions)
		{
			foreach (BotState bot in matchState.CurrentBots)
			{
				if (bot.Alive && (bot.GridPosition.ToUnityVector2() == v))
				{
					splashBots.Add(bot);
				}
			}
		}
		
		foreach (Vector2 v in baseCheckPositions)
		{	
			// The bounds test comes first, so CheckForBlockr only receives indices inside the
			// board.
			bool xOutOfBounds = (int)v.x < 0 || ((int)v.x) >= DojoManager.sBoardWidth;
			bool yOutOfBounds = (int)v.y < 0 || ((int)v.y) >= DojoManager.sBoardHeight;
			
			if (!xOutOfBounds && !yOutOfBounds && CheckForBlockr((int)v.x, (int)v.y, matchState))
			{ 
				blockrPos.Add(new Vector2((int)v.x, (int)v.y));
			}
		}
		
		return splashBots;
	}
}
