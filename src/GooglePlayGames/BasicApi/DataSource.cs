namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Type of data access a consumer is requesting.
    /// </summary>
    public enum DataSource
    {
            /// <summary>
            /// Indicates the consumer is willing to accept information coming
            /// from the local cache. This can offer better performance in exchange
            /// for stale data.
            /// </summary>
            ReadCacheOrNetwork = 0,

            /// <summary>
            /// Indicates the consumer wants to force the game services client to
            /// go to the network. Not recommended except for specific corner cases
            /// as this can cause high battery consumption from the radio.
            /// </summary>
            ReadNetworkOnly = 1,
    }
}
