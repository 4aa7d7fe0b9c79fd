/*
 * Wraps the mobile game-service plugin in one persistent object that handles the connection, the
 * Google Play friends leaderboard and five achievements. Awake restores the local best score and
 * the achievement states from PlayerPrefs, and reconnects if the last session was logged in.
 * Requests made while offline set a flag and start a connection; OnPlayerConnected then uploads
 * pending achievements, resubmits the score and runs the deferred actions. RefreshScores and its
 * callback refreshScores share a lock flag, and ScoresAtIndex reads the friend list they fill to
 * place rival scores at matching slice indices.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameServiceManager : MonoBehaviour {
	private const int maxFriendScores = 10;
	private const int scoreThreshold = 50;
	
	/// <summary>
	/// One leaderboard entry; relativeRank is the rank difference from the local player, so 0 for
	/// the player and +2 for a friend at rank 5 when the player is at rank 3.
	/// </summary>
	public class TopScore {
		public long 				score;
		public int					relativeRank;
		public GameServicePlayerTemplate	playerTemplate;
	
		public TopScore(long score, 
						int relativeRank,
						GameServicePlayerTemplate playerTemplate) {
			this.score = score;
			this.relativeRank = relativeRank;
			this.playerTemplate = playerTemplate;
		}
	}
	
	private List<TopScore> friendScores;
	private TopScore playerScore;
	private UM_Leaderboard UMLeaderboard = null;
	/// <summary>
	/// RefreshScores sets this and refreshScores clears it; while it is set, new refreshes are
	/// refused and ScoresAtIndex returns only the player's own entry.
	/// </summary>
	private bool refreshingScores = false; 

	private static GameServiceManager _instance;

	
	/// <summary>
	/// Lazy lookup in the scene; Awake does not assign _instance, so the first access searches for
	/// the object.
	/// </summary>
	public static GameServiceManager Instance { 
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<GameServiceManager>();
			}
			return _instance; 
		} 
	}
	
	private bool showTopScoresOnConnect = false;
	private bool showAchievementsOnConnect = false;
	private bool refreshScoresOnConnect = false;
	
	/// <summary>
	/// Achievement states, stored in PlayerPrefs under the same names: 0 not earned, 1 earned while
	/// offline and waiting, 2 sent to the service.
	/// </summary>
	private int sidekickAchievement = 0;
	private int heroAchievement = 0;
	private int berserkerAchievement = 0;
	private int smashAchievement = 0;
	private int shieldAchievement = 0;
	
	void Awake() {
		DontDestroyOnLoad(gameObject);
		
		LoadAchievementsState();
		
		// Starts with a placeholder identity "Me" and the locally saved best score;
		// UpdatePlayerInfo replaces the identity with the Google player once connected.
		playerScore = new TopScore((PlayerPrefs.HasKey("topScore") ? PlayerPrefs.GetInt("topScore") : 0),
								   0,
		                           new GameServicePlayerTemplate(
								       new GameCenterPlayerTemplate(string.Empty, "Me", "Me"),
		            				   new GooglePlayerTemplate(string.Empty, "Me", string.Empty, string.Empty, "0", "0")));
		
		friendScores = new List<TopScore>();
		
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
		
		// Only a previous successful login triggers an automatic connect at startup.
		if (PlayerPrefs.HasKey("hasLoggedIn") && PlayerPrefs.GetInt("hasLoggedIn") == 1) {
			refreshScoresOnConnect = true;
			UM_GameServiceManager.instance.Connect();
		}
		
		UMLeaderboard = UltimateMobileSettings.Instance.GetLeaderboardById("Top Hop Score");
	}
	
	private void OnPlayerConnected() {
		Debug.Log("GSM: OnPlayerConnected");
		
		PlayerPrefs.SetInt("hasLoggedIn", 1);
		
		UploadPendingAchievements();
		
		UpdatePlayerInfo();
		// Forced, so a score equal to the stored best is still sent to the service after every
		// connection.
		PostTopScore(GameData.GetTopScore(), true);
		
		if (refreshScoresOnConnect) {
			refreshScoresOnConnect = false;
			RefreshScores();
		}
		
		if (showTopScoresOnConnect) {
			showTopScoresOnConnect = false;
			ShowTopScores();
		}
		
		if (showAchievementsOnConnect) {
			showAchievementsOnConnect = false;
			ShowAchievements();
		}
	}
	
	private void OnPlayerDisconnected() {
		Debug.Log("GSM: OnPlayerDisconnected");
		
		// Clearing the flag stops Awake from reconnecting on the next launch.
		PlayerPrefs.SetInt("hasLoggedIn", 0);
		
		ClearScores();
		
		Debug.Log("GSM: OnPlayerDisconnected state=" + UM_GameServiceManager.instance.ConnectionSate);
	}
	
	private void ClearScores() {
		Debug.Log("GSM: ClearScores");
		
		friendScores.Clear();
	}
	
	public void Disconnect() {
		Debug.Log("GSM: Disconnect");
		
		UM_GameServiceManager.instance.Disconnect();
	}
	
	public void Connect() {
		Debug.Log("GSM: Connect");
		
		UM_GameServiceManager.instance.Connect();
	}
	
	private void UpdatePlayerInfo() {
		GooglePlayerTemplate gPlayer = GooglePlayManager.instance.player;
		
		if (gPlayer != null) {
			// Only the Google player is used here; the Game Center part is null.
			playerScore.playerTemplate = new GameServicePlayerTemplate(null, gPlayer);
			
			if (playerScore.playerTemplate.Avatar == null && gPlayer.hasHiResImage) {
				gPlayer.LoadImage();
			}
		}
		
		Debug.Log("GSM: UpdatePlayerInfo: " + playerScore.playerTemplate.Name
			+ ". " + (playerScore.playerTemplate.Avatar == null ? "Has no image." : "Has an image."));
	}
	
	public bool IsConnected() {
		// The connection state is judged from the Google Play connection alone.
		return GooglePlayConnection.CheckState();
	}
	
	public void ShowTopScores() {
		Debug.Log("GSM: ShowTopScores");
		
		if (!IsConnected()) {
			Debug.Log("GSM: ShowTopScores: not connected");
			// The flag makes OnPlayerConnected open the leaderboard once the connection started
			// here succeeds.
			showTopScoresOnConnect = true;
			Connect();
			return;
		}
		
		if (UMLeaderboard == null) {
			Debug.Log("GSM: ShowTopScores: not connected");
			return;
		}
		
		Debug.Log("GSM: ShowTopScores: showing leaderboard UI");
		
		UM_GameServiceManager.instance.ShowLeaderBoardUI(UMLeaderboard);
		
		RefreshScores();
	}
	
	public void ShowAchievements() {
		Debug.Log("GSM: ShowAchievements");
		
		if (!IsConnected()) {
			Debug.Log("GSM: ShowAchievements: not connected");
			showAchievementsOnConnect = true;
			Connect();
			return;
		}
		
		Debug.Log("GSM: ShowAchievements: showing achievement UI");
		
		UM_GameServiceManager.instance.ShowAchievementsUI();
		
		RefreshScores();
	}
	
	public void PostTopScore(long score, bool forceSubmit = false) {
		Debug.Log("GSM: PostTopScore: " + score);
		
		// Only submit higher scores (unless forced)
		if (score > playerScore.score || (score == playerScore.score && forceSubmit)) {
			// The local best is raised even when offline; without a connection or leaderboard the
			// score is not sent and not queued.
			playerScore.score = score;
			
			if (!IsConnected() || UMLeaderboard == null) {
				return;
			}
			
			UM_GameServiceManager.instance.SubmitScore(UMLeaderboard, score);
		}
	}
	
	private void RefreshScores() {
		Debug.Log("GSM: RefreshScores");
		
		if (UMLeaderboard == null) {
			Debug.Log("GSM: RefreshScores: NULL leaderboard!");
			return;
		}
		
		if (refreshingScores) {
			Debug.Log("GSM: RefreshScores: Already refreshing scores (LOCK); abort");
			return;
		}
		
		// The listener is added for each request and removed in the callback, so each load leads
		// to one refreshScores call.
		GooglePlayManager.instance.addEventListener("score_request_received", refreshScores);
		
		refreshingScores = true;
		Debug.Log("GSM: RefreshScores: LOCK");
		
		GooglePlayManager.instance.LoadPlayerCenteredScores(UMLeaderboard.AndroidId,
			GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS, maxFriendScores/2);
	}
	
	private void refreshScores(ISN_Result res = null) {
		Debug.Log("GSM: refreshScores");

		// The old friend list is dropped first, so an offline or failed refresh leaves it empty.
		ClearScores();
		
		GooglePlayManager.instance.removeEventListener("score_request_received", refreshScores);
		
		if (!IsConnected() || UMLeaderboard == null) {
			refreshingScores = false;
			Debug.Log("GSM: refreshScores: UNLOCK");
			return;
		}
		
		Debug.Log("GSM: refreshScores: GetLeaderBoard");
		GPLeaderBoard leaderboard = GooglePlayManager.instance.GetLeaderBoard(UMLeaderboard.AndroidId);
		if (leaderboard != null) {
			Debug.Log("GSM: refreshScores: GetCurrentPlayerScore");
			GPScore current = leaderboard.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS);
			// A rank of -1 counts as no valid entry and skips the whole friend list.
			if (current != null && current.rank != -1) {
				Debug.Log("GSM: refreshScores: score valid");
				
				// Keeps the higher of the server and local scores, then passes it to GameData.
				if (current.score > playerScore.score) {
					playerScore.score = current.score;
				}
				
				GameData.SubmitScore((int) playerScore.score);
	
				// Below 50 points no friends are listed, and friend scores under 50 are skipped
				// too.
				if (playerScore.score >= scoreThreshold) {
					int myRank = current.rank;
					
					Debug.Log("GSM: refreshScores: myScore="+playerScore.score+", myRank="+current.rank);
					
					List<GPScore> relevantScores = new List<GPScore>();
					// Scans ranks within 5 of the player, clipped to 1..100; for example, myRank 3
					// scans ranks 1 to 8 and skips 3.
					for (int i = Mathf.Max(1, myRank-(maxFriendScores/2)); i <= Mathf.Min(myRank+(maxFriendScores/2), 100); i++) {
						if (i != myRank) {
							GPScore friendScore = leaderboard.GetScore(i, GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS);
							if (friendScore != null && friendScore.score >= scoreThreshold) {
								Debug.Log("GSM: refreshScores: Adding score " + friendScore.playerId + ", " + friendScore.score);
								relevantScores.Add(friendScore);
							}
						}
					}
	
					foreach (GPScore score in relevantScores) {
						// Friends whose player record is not loaded are dropped.
						GooglePlayerTemplate gPlayer = GooglePlayManager.instance.GetPlayerById(score.playerId);
						if (gPlayer != null) {
							Debug.Log("GSM: refreshScores: Player: " + gPlayer.name + ", " + score.score + ", " + (score.rank-myRank) + ": " + (gPlayer.icon != null));
							
							TopScore topScore = new TopScore(score.score, 
															 score.rank-myRank,
															 new GameServicePlayerTemplate(null, gPlayer));
							if (topScore.playerTemplate.Avatar == null && gPlayer.hasHiResImage) {
								gPlayer.LoadImage();
							}
	
							friendScores.Add(topScore);
						}
					}
				}
			}
		}
		
		refreshingScores = false;
		Debug.Log("GSM: refreshScores: UNLOCK");
	}
	
	public List<TopScore> ScoresAtIndex(int index) {
		List<TopScore> result = new List<TopScore>();
		
		// Scores are matched against slice indices, so a score of 120 lands on slice 120. The
		// player's entry is returned even while locked, but friend entries are held back until the
		// lock clears.
		if (playerScore.score == index) {
			result.Add(playerScore);
		}
		
		if (refreshingScores) {
			Debug.Log("GSM: ScoresAtIndex: LOCKED; aborting");
			return result;
		}
		
		foreach (var friendScore in friendScores) {
			if (friendScore.score == index) {
				result.Add(friendScore);
			}
		}
		
		return result;
	}
	
	public TopScore PlayerScore() {
		return playerScore;
	}
	
	public void UnlockAchievement(AchievementType achievement) {
		// The same string is both the service achievement id and the PlayerPrefs key; an unknown
		// type returns before anything is stored.
		string achievementStringName = string.Empty;
		switch (achievement) {
		case AchievementType.SIDEKICK:
			achievementStringName = "sidekickAchievement";
			break;
		case AchievementType.HERO:
			achievementStringName = "heroAchievement";
			break;
		case AchievementType.BERSERKER:
			achievementStringName = "berserkerAchievement";
			break;
		case AchievementType.SMASH:
			achievementStringName = "smashAchievement";
			break;
		case AchievementType.SHIELD:
			achievementStringName = "shieldAchievement";
			break;
		default:
			return;
		}
		
		int result = 0;
		
		if (!IsConnected()) {
			// Claim pending
			result = 1;
		} else {
			UM_GameServiceManager.instance.UnlockAchievement(achievementStringName);
			
			// Claimed
			result = 2;
		}
		
		switch (achievement) {
		case AchievementType.SIDEKICK:
			sidekickAchievement = result;
			break;
		case AchievementType.HERO:
			heroAchievement = result;
			break;
		case AchievementType.BERSERKER:
			berserkerAchievement = result;
			break;
		case AchievementType.SMASH:
			smashAchievement = result;
			break;
		case AchievementType.SHIELD:
			shieldAchievement = result;
			break;
		default:
			return;
		}
		
		PlayerPrefs.SetInt(achievementStringName, result);
		
		Debug.Log("********** Unlocked " + achievementStringName + "(" + result + ") **********");
	}
	
	private void UploadPendingAchievements() {
		// Any nonzero state is sent again, including 2, so already claimed achievements are
		// unlocked again on every connect.
		if (sidekickAchievement != 0) {
			UnlockAchievement(AchievementType.SIDEKICK);
		}
		if (heroAchievement != 0) {
			UnlockAchievement(AchievementType.HERO);
		}
		if (berserkerAchievement != 0) {
			UnlockAchievement(AchievementType.BERSERKER);
		}
		if (smashAchievement != 0) {
			UnlockAchievement(AchievementType.SMASH);
		}
		if (shieldAchievement != 0) {
			UnlockAchievement(AchievementType.SHIELD);
		}
	}
	
	public void ClearChallengeStates() {
	}
	
	public void RecordKill() {
		GameData.IncrementKills();
	}

	private void LoadAchievementsState() {
		if (PlayerPrefs.HasKey("sidekickAchievement")) {
			sidekickAchievement = PlayerPrefs.GetInt("sidekickAchievement");
		}
		if (PlayerPrefs.HasKey("heroAchievement")) {
			heroAchievement = PlayerPrefs.GetInt("heroAchievement");
		}
		if (PlayerPrefs.HasKey("berserkerAchievement")) {
			berserkerAchievement = PlayerPrefs.GetInt("berserkerAchievement");
		}
		if (PlayerPrefs.HasKey("smashAchievement")) {
			smashAchievement = PlayerPrefs.GetInt("smashAchievement");
		}
		if (PlayerPrefs.HasKey("shieldAchievement")) {
			shieldAchievement = PlayerPrefs.GetInt("shieldAchievement");
		}
	}
}
