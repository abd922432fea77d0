namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Hidden means that the client should not display this event in its UI.
    /// Revealed means the client should display this event in its UI.
    /// </summary>
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2
    }
}
