// Empty stand-in for a Play Games plug-in type that the copied plug-in files name.
namespace GooglePlayGames.BasicApi.Nearby
{
    public struct EndpointDetails
    {
    }
}
