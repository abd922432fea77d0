namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The appropriate leaderboard collection for Leaderboards.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Represents a leaderboard show all users in the game.
        /// </summary>
        Public = 1,

        /// <summary>
        /// Represents a leaderboard sorted only based on social circles.
        /// </summary>
        Social = 2,
    }
}
