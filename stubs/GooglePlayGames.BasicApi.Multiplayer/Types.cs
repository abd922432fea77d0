// Empty stand-ins for Play Games plug-in types that the copied plug-in files name.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}
