// Stand-in for FFImageLoading.Cache.CacheType (package Xamarin.FFImageLoading, not served here).
namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        All
    }
}
