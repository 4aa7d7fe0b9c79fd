// Stand-in for the game-services plugin's UM_GameServiceManager (cross-platform sign-in,
// leaderboards, achievements). Sign-in is local: Connect signs in the player set by
// GameServicesHost.SetLocalPlayer at the start of the next frame and raises OnPlayerConnected
// (or OnPlayerDisconnected when GameServicesHost.SignInRefused); Disconnect signs out at once.
// Scores and achievements go to GameServicesHost's in-memory service; the native screens are
// only logged and listed in GameServicesHost.OpenedUIs. Reset with GameServicesHost.Reset().
using UnityEngine;

public enum UM_ConnectionState
{
	CONNECTING,
	CONNECTED,
	DISCONNECTED
}

public class UM_GameServiceManager
{
	static UM_GameServiceManager current;
	int signInAttempt;

	public static event System.Action OnPlayerConnected;
	public static event System.Action OnPlayerDisconnected;

	public static UM_GameServiceManager instance
	{
		get
		{
			if (current == null) {
				current = new UM_GameServiceManager();
			}
			return current;
		}
	}

	public UM_ConnectionState ConnectionSate
	{
		get { return GooglePlayConnection.State; }
	}

	public void Connect()
	{
		if (GooglePlayConnection.State != UM_ConnectionState.DISCONNECTED) {
			Debug.Log("UM_GameServiceManager: Connect ignored, state " + GooglePlayConnection.State);
			return;
		}
		GooglePlayConnection.State = UM_ConnectionState.CONNECTING;
		int attempt = ++signInAttempt;
		GameServicesHost.Later(delegate { FinishSignIn(attempt); });
	}

	void FinishSignIn(int attempt)
	{
		// A Disconnect (or a newer Connect) since this sign-in started cancels it.
		if (attempt != signInAttempt || GooglePlayConnection.State != UM_ConnectionState.CONNECTING) {
			return;
		}
		GooglePlayerTemplate player = GameServicesHost.SignInRefused ? null : GameServicesHost.PlayerProfile(GameServicesHost.LocalPlayerId);
		if (player == null) {
			GooglePlayConnection.State = UM_ConnectionState.DISCONNECTED;
			Debug.Log("UM_GameServiceManager: sign-in failed");
			Raise(OnPlayerDisconnected);
			return;
		}
		GooglePlayConnection.State = UM_ConnectionState.CONNECTED;
		GooglePlayManager.instance.SignedIn(player);
		Debug.Log("UM_GameServiceManager: signed in as " + player.name);
		Raise(OnPlayerConnected);
	}

	public void Disconnect()
	{
		if (GooglePlayConnection.State == UM_ConnectionState.DISCONNECTED) {
			Debug.Log("UM_GameServiceManager: Disconnect ignored, not signed in");
			return;
		}
		signInAttempt++;
		GooglePlayConnection.State = UM_ConnectionState.DISCONNECTED;
		GooglePlayManager.instance.SignedOut();
		Debug.Log("UM_GameServiceManager: signed out");
		Raise(OnPlayerDisconnected);
	}

	public void SubmitScore(UM_Leaderboard leaderboard, long score)
	{
		if (!GooglePlayConnection.CheckState() || leaderboard == null) {
			Debug.Log("UM_GameServiceManager: SubmitScore dropped, not signed in or no leaderboard");
			return;
		}
		GameServicesHost.Submit(leaderboard.AndroidId, GooglePlayManager.instance.player.playerId, score);
		Debug.Log("UM_GameServiceManager: SubmitScore " + leaderboard.Id + " " + score);
	}

	public void UnlockAchievement(string achievementId)
	{
		if (!GooglePlayConnection.CheckState()) {
			Debug.Log("UM_GameServiceManager: UnlockAchievement dropped, not signed in: " + achievementId);
			return;
		}
		GameServicesHost.Unlock(GooglePlayManager.instance.player.playerId, achievementId);
		Debug.Log("UM_GameServiceManager: UnlockAchievement " + achievementId);
	}

	public void ShowLeaderBoardUI(UM_Leaderboard leaderboard)
	{
		if (!GooglePlayConnection.CheckState() || leaderboard == null) {
			Debug.Log("UM_GameServiceManager: leaderboard UI not opened, not signed in or no leaderboard");
			return;
		}
		GameServicesHost.Opened("leaderboard:" + leaderboard.Id);
		Debug.Log("UM_GameServiceManager: leaderboard UI opens for " + leaderboard.Id);
	}

	public void ShowAchievementsUI()
	{
		if (!GooglePlayConnection.CheckState()) {
			Debug.Log("UM_GameServiceManager: achievements UI not opened, not signed in");
			return;
		}
		GameServicesHost.Opened("achievements");
		Debug.Log("UM_GameServiceManager: achievements UI opens");
	}

	static void Raise(System.Action handlers)
	{
		if (handlers != null) {
			handlers();
		}
	}

	internal static void Reset()
	{
		current = null;
		OnPlayerConnected = null;
		OnPlayerDisconnected = null;
	}
}
