/*
 * Page-control members: the container area and whether it is ignored, the child elements, and
 * raising appearing and disappearing.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace DraveRix.Droid.Utils
{
    public interface IPageController
    {
        Rectangle ContainerArea { get; set; }

        bool IgnoresContainerArea { get; set; }

        ObservableCollection<Element> InternalChildren { get; }

        void SendAppearing();
        
        void SendDisappearing();
    }
}
