// Stand-in for FFImageLoading.Transformations.CircleTransformation (package
// Xamarin.FFImageLoading.Transformations, not served here): marks an image to be drawn as a circle.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }
}
