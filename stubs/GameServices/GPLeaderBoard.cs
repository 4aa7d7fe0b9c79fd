// Stand-in for the game-services plugin's GPLeaderBoard, GPScore and their enums (a Google Play
// Games leaderboard as last loaded by GooglePlayManager.LoadPlayerCenteredScores). Ranks are 1..
// by score; a player with no score has rank -1.
using System.Collections.Generic;

public enum GPBoardTimeSpan
{
	ALL_TIME
}

public enum GPCollectionType
{
	FRIENDS
}

public class GPLeaderBoard
{
	readonly GPBoardTimeSpan timeSpan;
	readonly GPCollectionType collection;
	readonly GPScore currentPlayerScore;
	readonly List<GPScore> scores;

	internal GPLeaderBoard(GPBoardTimeSpan timeSpan, GPCollectionType collection, GPScore currentPlayerScore, List<GPScore> scores)
	{
		this.timeSpan = timeSpan;
		this.collection = collection;
		this.currentPlayerScore = currentPlayerScore;
		this.scores = scores;
	}

	// The signed-in player's entry, or null when that time span and collection were not loaded.
	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection)
	{
		return Loaded(timeSpan, collection) ? currentPlayerScore : null;
	}

	// The loaded entry at that rank, or null.
	public GPScore GetScore(int rank, GPBoardTimeSpan timeSpan, GPCollectionType collection)
	{
		if (!Loaded(timeSpan, collection)) {
			return null;
		}
		foreach (GPScore score in scores) {
			if (score.rank == rank) {
				return score;
			}
		}
		return null;
	}

	bool Loaded(GPBoardTimeSpan timeSpan, GPCollectionType collection)
	{
		return this.timeSpan == timeSpan && this.collection == collection;
	}
}

public class GPScore
{
	readonly int scoreRank;
	readonly long value;
	readonly string id;

	internal GPScore(int rank, long score, string playerId)
	{
		scoreRank = rank;
		value = score;
		id = playerId;
	}

	public int rank
	{
		get { return scoreRank; }
	}

	public long score
	{
		get { return value; }
	}

	public string playerId
	{
		get { return id; }
	}
}
