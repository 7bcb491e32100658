/*
 * Theme and language service: switch the language or theme by ID, then look up labels, colours,
 * images and resource values by ID.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace DraveRix.Interface
{
	public interface IThemeServices
	{
		void ChangeLanguage(string pLanguageID);

		string GetCurrentLanguage();

		void ReadLanguage(List<string> pLangs);

		string GetLabel(string pLabelID);

		void ChangeTheme(string pThemeID);

		string GetCurrentThemeID();

		void UnZipTheme(string pThemeID);

		Color GetColorByRscId(string pRscID);

		ImageSource GetImageSource(string pName);

		string GetResourceValueByRscId(string pRscID);
	}
}
