using System;
using DraveRix.Interface.Device;

namespace DraveRix.Extensions
{
    public static class DisplayExtensions
    {
        /// <summary>
        /// Returns the size of the specified screen, in inches, as calculated using the diagonal
        /// resolution in pixels, and the average dots-per-inch for the device.
        /// </summary>
        /// <param name="screen">Screen.</param>
        public static double ScreenSizeInches(this IDisplay screen)
        {
            // This is the diagonal by Pythagoras. For example, 3 in by 4 in gives 5 in.
            return Math.Sqrt(Math.Pow(screen.ScreenWidthInches(), 2) + Math.Pow(screen.ScreenHeightInches(), 2));
        }

        /// <summary>
        /// Returns the width of the specified screen, in inches, calculated from
        /// the width resolution in pixels, and the average dots-per-inch for the device.
        /// </summary>
        /// <param name="screen">Screen.</param>
        public static double ScreenWidthInches(this IDisplay screen)
        {
            // For example, 1080 px at 540 dpi gives 2 in.
            return (screen.Width / screen.Xdpi);
        }

        /// <summary>
        /// Returns the height of the specified screen, in inches, as calculated using the
        /// height resolution in pixels, and the average dots-per-inch for the device.
        /// </summary>
        /// <param name="screen">Screen.</param>
        public static double ScreenHeightInches(this IDisplay screen)
        {
            // For example, 1920 px at 480 dpi gives 4 in.
            return (screen.Height / screen.Ydpi);
        }
    }
}
