/*
 * Page host contract: pages register header callbacks and tools by page code, open sub-pages with
 * arguments, go back, show alerts, confirmations and action sheets, redirect to login and reload
 * pages.
 */
using System;
using System.Threading.Tasks;
using DraveRix.Common;
using DraveRix.Models;
namespace DraveRix.Interface
{
	public interface IViewPageContainer
	{
		void AddHeaderCallBack(string pPageCode, CallBackDelegate pCallBack);

		void OpenSubPage(string pOrigPage, string pTargetPage, ArgumentInfo pArgumentInfo,string pTempCode);

		void OnBack(string pParentCode, string pPageCode);

		void DisplayAlert(string pMessage);

		void OnBackImageTapped();

		void AddHeaderCallTool(string pPageCode,CallToolDelegate pCallBack);

		Task<bool> DisplayConfirmAlert(string pTitle, string pMessage, string pAccept, string pCancel);
		/// <summary>
		/// Sheet buttons are given as enum values, and the awaited result is typed Enum as well.
		/// </summary>
		Task<Enum> DisplayToolSheet(string title, string cancel, string destruction, params Enum[] buttons);

		void RedirectToLogin(ArgumentInfo pArgumentInfo);

		void ReLoadPages(bool pFlag);

		string GetCurrentPageCode();

		void UpdatePersonalBackgroundUrl(string pUrl,bool pUpdateUIFlag);
	}
}
