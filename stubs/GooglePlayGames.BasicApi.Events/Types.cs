// Empty stand-in for a Play Games plug-in type that the copied plug-in files name.
namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}
