// Stand-in for Plugin.Media.Abstractions.CameraDevice (package Xam.Plugin.Media, not served here):
// which camera takes the picture.
namespace Plugin.Media.Abstractions
{
    public enum CameraDevice
    {
        Rear,
        Front
    }
}
