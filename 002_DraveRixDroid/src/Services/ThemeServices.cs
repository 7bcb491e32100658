/*
 * Thin adapter from IThemeServices to the SkinEngineManager singleton; the language and theme IDs
 * live on that manager, so a change is seen by every user of the same instance. Colour, image and
 * raw value lookups all resolve a resource ID through GetValueByRscId first.
 */
using Xamarin.Forms;
using DraveRix.Droid.Theme;
using DraveRix.Interface;
using System.Collections.Generic;
using DraveRix.Droid.Utils;

namespace DraveRix.Droid.Services
{
    public class ThemeServices : IThemeServices
    {
        /// <summary>
        /// Fetched once when the service is constructed and used by every method.
        /// </summary>
        SkinEngineManager mvSkinManager = SkinEngineManager.GetInstance();
        public void ChangeLanguage(string pLanguageID)
        {
            mvSkinManager.CurrentLanguageID = pLanguageID;
        }
        public string GetCurrentLanguage()
        {
            return mvSkinManager.CurrentLanguageID;
        }
        public void ReadLanguage(List<string> pLangs)
        {
            mvSkinManager.ReadLanguage(pLangs);
        }
        public string GetLabel(string pLabelID)
        {
            return mvSkinManager.GetLabel(pLabelID);
        }

        public void ChangeTheme(string pThemeID)
        {
            mvSkinManager.CurrentThemeID = pThemeID;
        }

        public string GetCurrentThemeID()
        {
            return mvSkinManager.CurrentThemeID;
        }

        /// <summary>
        /// Passes "&lt;pThemeID&gt;.zip" and a fixed target folder name to
        /// ZipUtils.UnZipTheme4Asset with the application context.
        /// </summary>
        public void UnZipTheme(string pThemeID)
        {
            ZipUtils.UnZipTheme4Asset(Android.App.Application.Context, (pThemeID + ".zip"), "DraveRixTheme");
        }

        /// <summary>
        /// A null or empty value gives Black; otherwise the hex string is parsed, e.g. "#FF0000"
        /// gives red.
        /// </summary>
        public Color GetColorByRscId(string pRscID)
        {
            string lvColorValue = mvSkinManager.GetValueByRscId(pRscID);
            if (string.IsNullOrEmpty(lvColorValue))
            {
                return Color.Black;
            }
            return Color.FromHex(lvColorValue);
        }

        /// <summary>
        /// The resource ID resolves to a file name, which GetImagePath turns into the path
        /// ImageSource loads.
        /// </summary>
        public ImageSource GetImageSource(string pName)
        {
            string filepath = mvSkinManager.GetValueByRscId(pName);
            return ImageSource.FromFile(mvSkinManager.GetImagePath(filepath));
        }

        public string GetResourceValueByRscId(string pRscID)
        {

            return mvSkinManager.GetValueByRscId(pRscID);
        }
    }

}
