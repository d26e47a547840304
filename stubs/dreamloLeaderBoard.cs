// Stand-in for the leaderboard web service (dreamloLeaderBoard), a game's server that is not
// rebuilt: one board in memory that every scene shares, keeping each player's best score.
using System.Collections.Generic;
using System.Linq;

public class dreamloLeaderBoard
{
	public class Score
	{
		public string playerName;
		public int score;
		public int seconds;
		public string shortText;
	}

	static readonly dreamloLeaderBoard board = new dreamloLeaderBoard();
	readonly List<Score> scores = new List<Score>();

	public static dreamloLeaderBoard GetSceneDreamloLeaderboard() => board;

	public void AddScore(string playerName, int totalScore) => AddScore(playerName, totalScore, 0, "");

	public void AddScore(string playerName, int totalScore, int totalSeconds, string shortText)
	{
		Score entry = scores.Find(s => s.playerName == playerName);
		if (entry == null) scores.Add(entry = new Score { playerName = playerName, score = int.MinValue });
		if (totalScore < entry.score) return;
		entry.score = totalScore;
		entry.seconds = totalSeconds;
		entry.shortText = shortText;
	}

	/// <summary>Best first; equal scores keep the order they came in.</summary>
	public List<Score> ToListHighToLow() => scores.OrderByDescending(s => s.score).ToList();

	internal static void Reset() => board.scores.Clear();
}
