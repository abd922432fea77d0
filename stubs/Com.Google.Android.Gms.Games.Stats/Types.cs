// Empty stand-ins for Google Play services types that the copied plug-in files name.
namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }

    public interface PlayerStats
    {
    }
}
