// Stand-in for the game-services plugin's GooglePlayManager (Google Play Games leaderboard client):
// the signed-in player, named events with ISN_Result handlers, and player-centred score loads
// answered from GameServicesHost's in-memory board at the start of the next frame, then
// "score_request_received" is raised. Reset with GameServicesHost.Reset().
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayManager
{
	const string scoreRequestReceived = "score_request_received";

	static GooglePlayManager current;

	readonly Dictionary<string, List<System.Action<ISN_Result>>> listeners = new Dictionary<string, List<System.Action<ISN_Result>>>();
	readonly Dictionary<string, GPLeaderBoard> loadedBoards = new Dictionary<string, GPLeaderBoard>();
	readonly Dictionary<string, GooglePlayerTemplate> loadedPlayers = new Dictionary<string, GooglePlayerTemplate>();

	public static GooglePlayManager instance
	{
		get
		{
			if (current == null) {
				current = new GooglePlayManager();
			}
			return current;
		}
	}

	// The signed-in player, null while signed out.
	public GooglePlayerTemplate player { get; private set; }

	public void addEventListener(string eventName, System.Action<ISN_Result> handler)
	{
		List<System.Action<ISN_Result>> handlers;
		if (!listeners.TryGetValue(eventName, out handlers)) {
			handlers = new List<System.Action<ISN_Result>>();
			listeners[eventName] = handlers;
		}
		handlers.Add(handler);
	}

	public void removeEventListener(string eventName, System.Action<ISN_Result> handler)
	{
		List<System.Action<ISN_Result>> handlers;
		if (listeners.TryGetValue(eventName, out handlers)) {
			handlers.Remove(handler);
		}
	}

	// The reply holds at most maxResults scores of the collection centred on the player (the top
	// ones when the player has no score), with their true ranks.
	public void LoadPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan timeSpan, GPCollectionType collection, int maxResults)
	{
		GameServicesHost.Later(delegate { AnswerPlayerCenteredScores(leaderboardId, timeSpan, collection, maxResults); });
	}

	void AnswerPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan timeSpan, GPCollectionType collection, int maxResults)
	{
		if (player == null || !GameServicesHost.HasBoard(leaderboardId) || maxResults < 1) {
			Debug.Log("GooglePlayManager: score request for " + leaderboardId + " failed");
			Dispatch(scoreRequestReceived, new ISN_Result());
			return;
		}

		List<KeyValuePair<string, long>> ranking = GameServicesHost.FriendsRanking(leaderboardId, player.playerId);
		int myIndex = ranking.FindIndex(delegate(KeyValuePair<string, long> e) { return e.Key == player.playerId; });

		int first = 0;
		if (myIndex >= 0) {
			first = Mathf.Max(0, Mathf.Min(myIndex - (maxResults - 1) / 2, ranking.Count - maxResults));
		}
		int last = Mathf.Min(first + maxResults, ranking.Count);

		List<GPScore> scores = new List<GPScore>();
		for (int i = first; i < last; i++) {
			scores.Add(new GPScore(i + 1, ranking[i].Value, ranking[i].Key));
			CachePlayer(ranking[i].Key);
		}
		GPScore mine = myIndex >= 0
			? new GPScore(myIndex + 1, ranking[myIndex].Value, player.playerId)
			: new GPScore(-1, 0, player.playerId);

		loadedBoards[leaderboardId] = new GPLeaderBoard(timeSpan, collection, mine, scores);
		Debug.Log("GooglePlayManager: loaded " + scores.Count + " scores of " + leaderboardId);
		Dispatch(scoreRequestReceived, new ISN_Result());
	}

	// Keeps the profile object already handed out, so a picture it loaded stays with it.
	void CachePlayer(string playerId)
	{
		if (loadedPlayers.ContainsKey(playerId)) {
			return;
		}
		GooglePlayerTemplate profile = playerId == player.playerId ? player : GameServicesHost.PlayerProfile(playerId);
		if (profile != null) {
			loadedPlayers[playerId] = profile;
		}
	}

	// The board as last loaded, or null before any load.
	public GPLeaderBoard GetLeaderBoard(string leaderboardId)
	{
		GPLeaderBoard board;
		return loadedBoards.TryGetValue(leaderboardId, out board) ? board : null;
	}

	// A player met in the loaded scores, or null.
	public GooglePlayerTemplate GetPlayerById(string playerId)
	{
		GooglePlayerTemplate profile;
		return (playerId != null && loadedPlayers.TryGetValue(playerId, out profile)) ? profile : null;
	}

	void Dispatch(string eventName, ISN_Result result)
	{
		List<System.Action<ISN_Result>> handlers;
		if (!listeners.TryGetValue(eventName, out handlers)) {
			return;
		}
		// A copy, so handlers may remove themselves while being called.
		foreach (System.Action<ISN_Result> handler in handlers.ToArray()) {
			handler(result);
		}
	}

	internal void SignedIn(GooglePlayerTemplate signedInPlayer)
	{
		player = signedInPlayer;
	}

	internal void SignedOut()
	{
		player = null;
		loadedBoards.Clear();
		loadedPlayers.Clear();
	}

	internal static void Reset()
	{
		current = null;
	}
}

// Stand-in for the plugin's ISN_Result: the outcome handed to a service event's handlers.
public class ISN_Result
{
}
