/// <summary>
/// One queued score. A leaderboardIndex left at its default of -1 is discarded when dequeued.
/// </summary>
public class LeaderboardScoreToSubmit {
    public int score;
    public int leaderboardIndex = -1;
}
