/*
 * Starts the phone and checks that the app opens on a BottomBarPage whose five tabs show Home as
 * selected. It also checks that every platform service interface listed resolves through the
 * Xamarin.Forms DependencyService.
 */
using DraveRix.Interface;
using DraveRix.Interface.Device;
using DraveRix.Interface.Media;
using DraveRix.Controls;
using DraveRix.Pages;
using Xamarin.Forms;
using Xunit;

namespace DraveRix.Tests
{
    public class LauncherTests
    {
        [Fact]
        public void TheLauncherStartsTheAppOnItsTabsWithThePlatformServicesRegistered()
        {
            var lvPhone = Phone.Start();

            Assert.IsType<BottomBarPage>(Application.Current.MainPage);
            // The brackets mark the selected tab.
            Assert.Contains("tabs: [1 Home] | 2 Markets | 3 Competitions | 4 Orders | 5 More", lvPhone.Screen);
            Assert.NotNull(DependencyService.Get<ICrossPlatformServices>());
            Assert.NotNull(DependencyService.Get<IThemeServices>());
            Assert.NotNull(DependencyService.Get<ILocalize>());
            Assert.NotNull(DependencyService.Get<ITextMeter>());
            Assert.NotNull(DependencyService.Get<IDevice>());
            Assert.NotNull(DependencyService.Get<IPhoneService>());
            Assert.NotNull(DependencyService.Get<IMediaPicker>());
        }
    }
}
