// Stand-in for FFImageLoading.Work.ITransformation (package Xamarin.FFImageLoading, not served
// here): the element type of CachedImage.Transformations.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}
