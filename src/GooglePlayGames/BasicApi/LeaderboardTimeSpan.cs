namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Defines the Timespan for which a leaderboard covers.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Represents the last 24 hours.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Represents the last 1 week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Represents an indefinite range of time; realistically,
        /// the last 99 years.
        /// </summary>
        AllTime = 3,
    }
}
