// Stands in for Android.Support.V4.View.ViewPager (support library): the pager's touch hooks and
// page transformer; nothing is drawn.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
    public class ViewPager : ViewGroup
    {
        public ViewPager(Context pContext) : base(pContext)
        {
        }

        public ViewPager(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
        }

        internal IPageTransformer PageTransformer { get; private set; }

        /// <summary>
        /// The drawing-order flag is ignored here, unlike Android's ViewPager.
        /// </summary>
        public void SetPageTransformer(bool pReverseDrawingOrder, IPageTransformer pTransformer)
        {
            PageTransformer = pTransformer;
        }

        public interface IPageTransformer : Android.Runtime.IJavaObject
        {
            void TransformPage(Android.Views.View pPage, float pPosition);
        }

        public interface IOnPageChangeListener : Android.Runtime.IJavaObject
        {
        }
    }
}
