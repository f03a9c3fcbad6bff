/*
 * Singleton component that keeps a cache of players keyed by player id and raises events when
 * participant data loads or fails to load. LoadParticipants gathers the ids that still need data
 * and marks a load in progress. HandlePlayerDataLoaded fills the cache and reports the loaded ids,
 * HandleLoadPlayerDataFailed reports failure, and both clear the in-progress flag. The photo
 * callbacks feed AssignPhoto, which takes the player id and the photo folder from each file path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GcPlayerLoader : CalletorBehaviour {
	#region Events handlers
	public delegate void EventHandler(object sender, EventArgs e);
	public delegate void ListPlayersEventHandler(object sender, ListPlayersEventArgs e);
	
	public event ListPlayersEventHandler ParticipantsLoaded;
	public event EventHandler ParticipantsFailedToLoad;
	#endregion
	
	#region Private statics
	private static GcPlayerLoader mInstance = null;
	#endregion
	
	#region External access
	public static GcPlayerLoader Get {
		get { return mInstance; }
	}
	#endregion
	
	#region Monobehaviour overrides
	/// <summary>
	/// Keeps the first instance; a later copy destroys its whole GameObject immediately and returns
	/// before touching mInstance.
	/// </summary>
	protected override void Awake() {
		
		base.Awake();
		
		// Singleton code
		if( mInstance != null && mInstance != this )
		{
			Debug.Log("GcPlayerLoader - we were instantiating a second copy of GcPlayerLoader, so destroying this instance");
			DestroyImmediate( this.gameObject, true );
			return;
		}
		
		// Set Singleton static attribute
		mInstance = this;
	}
	
	void Start() {
		AttachToEvents();
	}
	 
	void OnDisable() {
		DetachFromEvents();
	}
	#endregion

	#region Implementation
	private bool mAttachedToEvents;
	
	// is a player load currently in progress?
	private bool mLoadingInProgress = false;

	// folder holding the cached profile photos
	private string mPathToPhotos = null;
	
	// Cache of players that have been loaded
	private Dictionary<string, GcPlayer> mPlayers = new Dictionary<string, GcPlayer>();

	public Dictionary<string,GcPlayer> Players {
		get { return mPlayers; }
	}
	#endregion
	
	#region Event methods
	private void OnParticipantsLoaded(ListPlayersEventArgs e) {
		if (ParticipantsLoaded != null)
			ParticipantsLoaded(this, e);
	}
	
	private void OnParticipantsFailedToLoad(EventArgs e) {
		if (ParticipantsFailedToLoad != null)
			ParticipantsFailedToLoad(this, e);
	}
	#endregion
	
	#region Load & Cache methods
	public void LoadParticipants(IList<GKTurnBasedMatch> matches) {
		// A second request while one is pending is turned away by raising the failure event rather
		// than being queued.
		if (mLoadingInProgress) {
			OnParticipantsFailedToLoad(EventArgs.Empty);
			return;
		}
		string me = AuthenticationManager.Get.PlayerId;
		
		List<string> PlayerIds = new List<string>();
		foreach (GKTurnBasedMatch match in matches)
			foreach (GKTurnBasedParticipant p in match.participants)
				if (p.playerId != me) // I can't fetch my own details, so remove this
					if (!string.IsNullOrEmpty(p.playerId))
						PlayerIds.Add(p.playerId);

		// Drops repeats and ids already cached with a photo; for example, participants A, B, A
		// where A has a cached photo leave only B.
		List<string> PlayerIdsNoDuplicates = new List<string>();
		foreach(string s in PlayerIds)
		{
			if(PlayerIdsNoDuplicates.Contains(s))
				continue;

			if(mPlayers.ContainsKey(s) && mPlayers[s].ProfilePhoto != null)
				continue;

			PlayerIdsNoDuplicates.Add(s);
		}
		
		// With nothing left to fetch, the flag stays clear and no event is raised.
		if (PlayerIdsNoDuplicates.Count > 0) {
			mLoadingInProgress = true;
		}
	}
	
	public GcPlayer GetParticipant(string gcId) {
		// Off device this returns null even when the cache holds the id.
		if(!HakitsuManager.RunningOnDevice) {
			return null;
		}
		
		GcPlayer player = null;
		mPlayers.TryGetValue(gcId, out player);
		
		return player;
	}
	#endregion
	
	#region Attach/Detach
	private void AttachToEvents() {
		if (!mAttachedToEvents) {
			mAttachedToEvents = true;
		}
	}
	
	private void DetachFromEvents() {
		if (mAttachedToEvents) {
			mAttachedToEvents = false;
		}
	}
	#endregion
	
	#region Handle PlayerDataLoaded
	private void HandlePlayerDataLoaded(List<GameCenterPlayer> players) {
		List<string> FriendIds = new List<string>();
		foreach (GameCenterPlayer c in players) {
			if (string.IsNullOrEmpty(c.playerId))
				continue;
			GcPlayer p = new GcPlayer (c, mPathToPhotos);
			// Indexer assignment replaces an existing entry, so a reload refreshes a cached player
			// instead of throwing on a duplicate key.
			mPlayers[c.playerId] = p;
			FriendIds.Add (c.playerId);
		}
		
		// Cleared before the event is raised, so a handler may start another load straight away.
		mLoadingInProgress = false;
		
		// Notify we are done
		ListPlayersEventArgs e = new ListPlayersEventArgs(FriendIds);
		OnParticipantsLoaded(e);
	}
	
	private void HandleLoadPlayerDataFailed(string obj) {
		mLoadingInProgress = false;
		OnParticipantsFailedToLoad(EventArgs.Empty);
	}
	
	private void HandleProfilePhotoFailed(string obj) {
	}
	#endregion
	
	#region Handle PhotoLoaded
	private void HandleProfilePhotoLoaded(string obj) {
		AssignPhoto(obj);
	}
	
	private void AssignPhoto(string path) {
		// The file name is the player id: for example, /photos/A1.png gives id A1 and, on the
		// first photo only, the folder /photos.
		string playerid = Path.GetFileNameWithoutExtension(path);
		
		// Assign the images folder from this photo, if we haven't already
		if (string.IsNullOrEmpty(mPathToPhotos))
			mPathToPhotos = Path.GetDirectoryName(path);

		// An id not yet cached gets a fresh entry so the photo has somewhere to go.
		if (!mPlayers.ContainsKey(playerid)) {
			Dictionary<string, object> playerDictionary = new Dictionary<string, object>();
			foreach (KeyValuePair<string, GcPlayer> pair in mPlayers) {
				playerDictionary.Add(pair.Key, pair.Value);
			}
			GameCenterPlayer p = new GameCenterPlayer(playerDictionary);
			p.playerId = playerid;
			GcPlayer player = new GcPlayer(p, mPathToPhotos);
			mPlayers[playerid] = player;
		}
		
		// SetPathToProfilePhoto loads the file only if this player has no photo yet.
		GcPlayer registeredPlayer = mPlayers [playerid];
		registeredPlayer.SetPathToProfilePhoto (path);
	}
	#endregion
}
