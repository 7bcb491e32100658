/*
 * Platform services the shared code calls into: connectivity and permission checks, user settings
 * stored by key with a default value on read, encryption and token generation, toasts and mask
 * overlays, image cropping, and app version and screen orientation control.
 */
using System;
namespace DraveRix.Interface
{
	public interface ICrossPlatformServices
	{
		bool IsNetworkConnected();

		void SaveUserShared(string pKey, string pValue);

		string ReadUserShared(string pKey, string pDefaultValue);

		string RSAEncrypt(string pkey, string pContent);

		string GenQuoteToken(string str, string key);

		void ToastAlert(string pMessage);

		void StartCutImage(Action<string> finish, int sourceType);

		void ShowMaskView(string title);

		void DismissMaskView();

		bool GetCameraAuthorizationStatus();

		bool GetPhotoAuthorizationStatus();

		string AppVersion { get; }

		void CheckNewVersion();

		void ForceLandscape();

		void ForcePortrait();

		void ResetStatusBarColor();
	}
}
