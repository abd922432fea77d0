// Stands in for the Play Games plug-in's platform: Activate makes Social's local platform the Play Games one.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate()
        {
            UnityEngine.Social.platformName = "Play Games";
        }
    }
}
