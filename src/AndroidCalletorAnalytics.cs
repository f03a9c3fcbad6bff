/*
 * Reports the game's analytics events to Flurry on Android through the FlurryAndroid plugin,
 * implementing IXPlatformCalletorAnalytics. Each method either opens a timed event, closes one by
 * name, or logs a single event, optionally with a fresh string-to-string parameter dictionary
 * keyed by the constants below. Event names are CalletorAnalytics.KEvent values turned into
 * strings, except for challenges, which use the caller's challenge id. Initialise starts the
 * Flurry session with the app key, and each Start or Enter call pairs with the End or Exit call
 * that closes the timed event of the same name.
 */
using System.Collections.Generic;


public class AndroidCalletorAnalytics: IXPlatformCalletorAnalytics {

	private const string sSceneId = "SceneId";
	private const string sPurchaseId = "PurchaseId";
	private const string sNumTurnsInMatch = "NumTurnsInMatch";
	private const string sArenaName = "ArenaName";
	private const string sWeaponId = "WeaponId";
	private const string sWeaponId1 = "WeaponId1";
	private const string sWeaponId2 = "WeaponId2";
	private const string sWeaponId3 = "WeaponId3";
	private const string sWeaponId4 = "WeaponId4";
	private const string sSuitId = "SuitId";
	private const string sSuitId1 = "SuitId1";
	private const string sSuitId2 = "SuitId2";
	private const string sChassisName = "ChassisName";
	private const string sChassisName1 = "ChassisName1";
	private const string sChassisName2 = "ChassisName2";
	private const string sChallengeResult = "ChallengeResult";
	private const string sAchievementGained = "AchievementGained";
	
		
	private const string sHakitsuAppKey = "YOUR_FLURRY_APP_KEY";
	private const string sHakitzuDevKey = "YOUR_FLURRY_DEV_KEY";

	
	#region IXPlatformCalletorAnalytics

	public void Initialise() {
		FlurryAndroid.onStartSession(sHakitsuAppKey, false, false);
	}
	public void SetUserId(string id, bool isUnderage) {
		FlurryAndroid.setUserID(id);
		// Age is sent only for players not marked underage, and then always as 18; for underage
		// players no age is sent at all.
		if (isUnderage == false) FlurryAndroid.setAge(18);
	}
	public void SceneEnter(string sceneIdentifier) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sSceneId, sceneIdentifier);
		// Logged as timed because the last argument is true; SceneExit closes it by the same event
		// name alone, so the scene identifier is carried only by this entry event.
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.Scene.ToString(), parameters, true);
	}
	public void SceneExit(string sceneIdentifier) {
		FlurryAndroid.endTimedEvent(CalletorAnalytics.KEvent.Scene.ToString());
	}
	public void CodingStart() {
		// Coding and Typing are timed events without parameters, each closed by its End method
		// using the same KEvent name.
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.Coding.ToString(), true);
	}
	public void CodingEnd() {
		FlurryAndroid.endTimedEvent(CalletorAnalytics.KEvent.Coding.ToString());
	}
	public void TypingStart() {
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.Typing.ToString(), true);
	}
	public void TypingEnd() {
		FlurryAndroid.endTimedEvent(CalletorAnalytics.KEvent.Typing.ToString());
	}
	
	public void MatchStart() {
		// Match start, loss and both timeout outcomes are untimed events with no parameters.
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.MatchStart.ToString(), false);
	}
	public void MatchWon(int numTurns) {
		var parameters = new Dictionary<string, string>();
		// The turn count goes in as its decimal string, e.g. 12 becomes "12", because every
		// parameter value here is a string.
		parameters.Add (sNumTurnsInMatch, numTurns.ToString());
		// Unlike the other match outcomes, a win is logged with the timed flag set, as Resign is.
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.MatchWin.ToString(), parameters, true);
	}
	public void MatchLost() {
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.MatchLose.ToString(), false);
	}
	public void MatchWonTimeout() {
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.MatchWinTimeout.ToString(), false);
	}
	public void MatchLostTimeout() {
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.MatchLoseTimeout.ToString(), false);
	}
	public void Resign(int numTurns) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sNumTurnsInMatch, numTurns.ToString());
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.Resign.ToString(), parameters, true);		
	}
	public void BuyWithCC(string kPurchaseId) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sPurchaseId, kPurchaseId);
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.BuyWithCC.ToString(), parameters, false);		
	}	
	public void BuyWithBytes(string kPurchaseId) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sPurchaseId, kPurchaseId);
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.BuyWithBytes.ToString(), parameters, false);		
	}
	public void ChooseArena(string arenaName) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sArenaName, arenaName);
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.Arena.ToString(), parameters, false);		
	}

	/// <summary>
	/// All four weapon choices go into one event under WeaponId1 to WeaponId4, in the order walker
	/// 1 melee, walker 1 ranged, walker 2 melee, walker 2 ranged; the single melee and ranged
	/// events reuse the plain WeaponId key and differ only by event name.
	/// </summary>
	public void ChooseWeaponCombo(string walker1Melee, string walker1Ranged, string walker2Melee, string walker2Ranged) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sWeaponId1, walker1Melee);
		parameters.Add (sWeaponId2, walker1Ranged);
		parameters.Add (sWeaponId3, walker2Melee);
		parameters.Add (sWeaponId4, walker2Ranged);
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.WeaponCombo.ToString(), parameters, false);		
	}
	public void ChooseMeleeWeapon(string meleeWeapon) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sWeaponId, meleeWeapon);
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.MeleeWeapon.ToString(), parameters, false);		
	}
	public void ChooseRangedWeapon(string rangedWeapon) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sWeaponId, rangedWeapon);
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.RangedWeapon.ToString(), parameters, false);		
	}

	/// <summary>
	/// Paint jobs and chassis follow the weapon pattern: a combo event with numbered keys for both
	/// walkers and a single event with the unnumbered key.
	/// </summary>
	public void ChoosePaintJobCombo(string suit1, string suit2) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sSuitId1, suit1);
		parameters.Add (sSuitId2, suit2);
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.PaintJobCombo.ToString(), parameters, false);		
	}
	public void ChoosePaintJob(string suit) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sSuitId, suit);
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.PaintJob.ToString(), parameters, false);		
	}

	public void ChooseChassisCombo(string chassis1, string chassis2) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sChassisName1, chassis1);
		parameters.Add (sChassisName2, chassis2);
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.ChassisCombo.ToString(), parameters, false);		
	}
	public void ChooseChassis(string chassis) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sChassisName, chassis);
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.Chassis.ToString(), parameters, false);		
	}
	
	public void ChallengeStart(string challengeId) {
		// The challenge id itself is the Flurry event name, so timing is kept per challenge and
		// ChallengeEnd must pass the identical id to close it.
		FlurryAndroid.logEvent(challengeId, true);
	}
	public void ChallengeEnd(string challengeId) {
		FlurryAndroid.endTimedEvent(challengeId);
	}
	public void ChallengeScore (string challengeId, CalletorAnalytics.ChallengeResult result) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sChallengeResult, result.ToString());
		// The result is logged under a separate name, e.g. id "c3" logs "c3_result" with
		// ChallengeResult set to the enum value's name, so it never touches the timed challenge
		// event.
		var eventName = string.Format("{0}_result", challengeId);
		FlurryAndroid.logEvent(eventName, parameters, false);		
	}	
	public void AchievementGained(string achievementId) {
		var parameters = new Dictionary<string, string>();
		parameters.Add (sAchievementGained, achievementId);		
		// The achievement id is sent under the AchievementGained key of the single Achievement
		// event, so all achievements share one event name.
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.Achievement.ToString(), parameters, false);		
	}
	
	public void FacebookPost() {
		FlurryAndroid.logEvent(CalletorAnalytics.KEvent.FacebookPost.ToString(), false);		
	}
	
	#endregion
}
