namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Determines which scores are displayed in response to ShowLeaderboardUI.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Show the scores leading the leaderboard. Useful for showing the scores
        /// that are the target to beat.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Show the scores centered around the player's score. Useful for
        /// increasing the numbers of scores seen by the player.
        /// </summary>
        PlayerCentered = 2,
    }
}
