// Stand-in for the online side of the mobile game-services plugin (Google Play Games sign-in,
// leaderboards and achievements behind UM_GameServiceManager / GooglePlayManager). Nothing is sent
// anywhere: the "service" is this in-memory store, and its replies (sign-in, score loads, picture
// downloads) arrive at the start of the next frame (UnityEngine.Host.FrameStarted), but never before
// the first frame's Start pass has run (a real service answers over the network, after the scene has
// started), so a sign-in with a score load takes two UnityEngine.Host.Step calls, three from a new scene.
//
// Host calls (start, tests):
//   public static void Reset()
//       signs out, drops every board, friend, achievement, listener, pending reply and the
//       OnPlayerConnected/OnPlayerDisconnected handlers; the local player is back to the default
//       ("local-player", "Player", no picture). Call between tests.
//   public static void SetLocalPlayer(string playerId, string name, UnityEngine.Texture2D picture = null)
//       who Connect signs in (takes effect at the next sign-in).
//   public static bool SignInRefused { get; set; }
//       while true, a sign-in fails (OnPlayerDisconnected is raised instead).
//   public static void AddFriendScore(string playerId, string name, long score, UnityEngine.Texture2D picture = null)
//       a friend of the local player with that best on the "Top Hop Score" board (a lower score
//       for the same friend keeps the best); the picture is what GooglePlayerTemplate.LoadImage fetches.
//   public static long? BestScore(string playerId = null)
//       best on "Top Hop Score" for that player (the local player when null), null when none.
//   public static IList<string> Achievements(string playerId = null)
//       achievement ids unlocked for that player (the local player when null), first unlock first.
//   public static IList<string> OpenedUIs { get; }
//       the native screens opened so far: "leaderboard:<board id>" or "achievements".
using System.Collections.Generic;
using UnityEngine;

public static class GameServicesHost
{
	class Entry
	{
		public long score;
		public int order;
	}

	class Profile
	{
		public string name;
		public string pictureUrl;
	}

	const string topHopScore = "Top Hop Score";
	const string defaultPlayerId = "local-player";
	const string defaultPlayerName = "Player";

	static string localPlayerId = defaultPlayerId;
	static readonly Dictionary<string, Dictionary<string, Entry>> boards = new Dictionary<string, Dictionary<string, Entry>>();
	static readonly Dictionary<string, Profile> profiles = new Dictionary<string, Profile>();
	static readonly Dictionary<string, Texture2D> pictures = new Dictionary<string, Texture2D>();
	static readonly HashSet<string> friends = new HashSet<string>();
	static readonly Dictionary<string, List<string>> achievements = new Dictionary<string, List<string>>();
	static readonly List<string> openedUIs = new List<string>();
	static List<System.Action> replies = new List<System.Action>();
	static int submitCount;

	static GameServicesHost()
	{
		SetProfile(defaultPlayerId, defaultPlayerName, null);
	}

	public static bool SignInRefused { get; set; }

	public static IList<string> OpenedUIs
	{
		get { return openedUIs.AsReadOnly(); }
	}

	public static void Reset()
	{
		Host.FrameStarted -= DeliverReplies;
		replies = new List<System.Action>();
		boards.Clear();
		profiles.Clear();
		pictures.Clear();
		friends.Clear();
		achievements.Clear();
		openedUIs.Clear();
		submitCount = 0;
		SignInRefused = false;
		SetLocalPlayer(defaultPlayerId, defaultPlayerName);
		GooglePlayConnection.Reset();
		UM_GameServiceManager.Reset();
		GooglePlayManager.Reset();
	}

	public static void SetLocalPlayer(string playerId, string name, Texture2D picture = null)
	{
		localPlayerId = playerId;
		SetProfile(playerId, name, picture);
	}

	public static void AddFriendScore(string playerId, string name, long score, Texture2D picture = null)
	{
		SetProfile(playerId, name, picture);
		friends.Add(playerId);
		Submit(BoardId(topHopScore), playerId, score);
	}

	public static long? BestScore(string playerId = null)
	{
		Dictionary<string, Entry> board;
		Entry entry;
		if (boards.TryGetValue(BoardId(topHopScore), out board) && board.TryGetValue(playerId ?? localPlayerId, out entry)) {
			return entry.score;
		}
		return null;
	}

	public static IList<string> Achievements(string playerId = null)
	{
		List<string> ids;
		if (achievements.TryGetValue(playerId ?? localPlayerId, out ids)) {
			return ids.AsReadOnly();
		}
		return new List<string>().AsReadOnly();
	}

	static string BoardId(string umId)
	{
		return UltimateMobileSettings.Instance.GetLeaderboardById(umId).AndroidId;
	}

	static void SetProfile(string playerId, string name, Texture2D picture)
	{
		Profile profile = new Profile();
		profile.name = name;
		if (picture != null) {
			profile.pictureUrl = "picture/" + playerId;
			pictures[profile.pictureUrl] = picture;
		}
		profiles[playerId] = profile;
	}

	// ---- the service side, used by the plugin classes ----

	internal static string LocalPlayerId
	{
		get { return localPlayerId; }
	}

	// Runs reply at the start of the next frame after the first; replies queued while replies run wait
	// one more frame.
	internal static void Later(System.Action reply)
	{
		replies.Add(reply);
		Host.FrameStarted -= DeliverReplies;
		Host.FrameStarted += DeliverReplies;
	}

	static void DeliverReplies()
	{
		if (replies.Count == 0 || Time.frameCount == 0) {
			return;
		}
		List<System.Action> due = replies;
		replies = new List<System.Action>();
		foreach (System.Action reply in due) {
			reply();
		}
	}

	// A fresh profile object for a player the service knows, or null.
	internal static GooglePlayerTemplate PlayerProfile(string playerId)
	{
		Profile profile;
		if (!profiles.TryGetValue(playerId, out profile)) {
			return null;
		}
		bool hasPicture = profile.pictureUrl != null;
		string url = hasPicture ? profile.pictureUrl : string.Empty;
		string flag = hasPicture ? "1" : "0";
		return new GooglePlayerTemplate(playerId, profile.name, url, url, flag, flag);
	}

	internal static Texture2D Download(string url)
	{
		Texture2D picture;
		return (url != null && pictures.TryGetValue(url, out picture)) ? picture : null;
	}

	internal static bool HasBoard(string boardId)
	{
		foreach (UM_Leaderboard leaderboard in UltimateMobileSettings.Instance.Leaderboards) {
			if (leaderboard.AndroidId == boardId) {
				return true;
			}
		}
		return false;
	}

	// Keeps the best score per player; a new best ranks after others who reached that score earlier.
	internal static void Submit(string boardId, string playerId, long score)
	{
		Dictionary<string, Entry> board;
		if (!boards.TryGetValue(boardId, out board)) {
			board = new Dictionary<string, Entry>();
			boards[boardId] = board;
		}
		Entry entry;
		if (board.TryGetValue(playerId, out entry) && entry.score >= score) {
			return;
		}
		entry = new Entry();
		entry.score = score;
		entry.order = ++submitCount;
		board[playerId] = entry;
	}

	// The viewer's and the viewer's friends' bests, best first (rank = index + 1).
	internal static List<KeyValuePair<string, long>> FriendsRanking(string boardId, string viewerId)
	{
		List<KeyValuePair<string, Entry>> entries = new List<KeyValuePair<string, Entry>>();
		Dictionary<string, Entry> board;
		if (boards.TryGetValue(boardId, out board)) {
			foreach (KeyValuePair<string, Entry> pair in board) {
				if (pair.Key == viewerId || friends.Contains(pair.Key)) {
					entries.Add(pair);
				}
			}
		}
		entries.Sort(delegate(KeyValuePair<string, Entry> a, KeyValuePair<string, Entry> b) {
			int byScore = b.Value.score.CompareTo(a.Value.score);
			return byScore != 0 ? byScore : a.Value.order.CompareTo(b.Value.order);
		});
		List<KeyValuePair<string, long>> ranking = new List<KeyValuePair<string, long>>();
		foreach (KeyValuePair<string, Entry> pair in entries) {
			ranking.Add(new KeyValuePair<string, long>(pair.Key, pair.Value.score));
		}
		return ranking;
	}

	internal static void Unlock(string playerId, string achievementId)
	{
		List<string> ids;
		if (!achievements.TryGetValue(playerId, out ids)) {
			ids = new List<string>();
			achievements[playerId] = ids;
		}
		if (!ids.Contains(achievementId)) {
			ids.Add(achievementId);
		}
	}

	internal static void Opened(string screen)
	{
		openedUIs.Add(screen);
	}
}
