// Empty stand-ins for Play Games plug-in types that the copied plug-in files name.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
    }

    public enum CommonStatusCodes
    {
    }

    public enum ResponseStatus
    {
    }

    public class PlayerStats
    {
    }
}
