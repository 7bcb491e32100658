// Stand-in for Plugin.Media.Abstractions.VideoQuality (package Xam.Plugin.Media, not served here):
// the quality a video is recorded at.
namespace Plugin.Media.Abstractions
{
    public enum VideoQuality
    {
        Low,
        Medium,
        High
    }
}
