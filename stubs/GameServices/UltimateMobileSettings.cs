// Stand-in for the game-services plugin's UltimateMobileSettings (the leaderboards configured for
// the game) and UM_Leaderboard (one board with its Google Play id). The game has one board,
// "Top Hop Score".
using System.Collections.Generic;

public class UltimateMobileSettings
{
	static readonly UltimateMobileSettings settings = new UltimateMobileSettings();

	readonly List<UM_Leaderboard> leaderboards = new List<UM_Leaderboard>();

	UltimateMobileSettings()
	{
		leaderboards.Add(new UM_Leaderboard("Top Hop Score", "top_hop_score"));
	}

	public static UltimateMobileSettings Instance
	{
		get { return settings; }
	}

	internal List<UM_Leaderboard> Leaderboards
	{
		get { return leaderboards; }
	}

	// The board configured under that id, or null.
	public UM_Leaderboard GetLeaderboardById(string id)
	{
		foreach (UM_Leaderboard leaderboard in leaderboards) {
			if (leaderboard.Id == id) {
				return leaderboard;
			}
		}
		return null;
	}
}

public class UM_Leaderboard
{
	readonly string id;
	readonly string androidId;

	internal UM_Leaderboard(string id, string androidId)
	{
		this.id = id;
		this.androidId = androidId;
	}

	internal string Id
	{
		get { return id; }
	}

	public string AndroidId
	{
		get { return androidId; }
	}
}
