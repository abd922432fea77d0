// Empty stand-ins for Google Play services types that the copied plug-in files name.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}
