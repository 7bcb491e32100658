/*
 * Maps a file name to a generated integer ID by reading a public field of a given type, for
 * example a nested class of Resource, returning 0 when none matches.
 */
using System;
using System.Linq;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace DraveRix.Droid.Utils
{
	internal static  class ResourceManagerEx
	{
		internal static int IdFromTitle(string title, Type type)
		{
			// The extension is dropped first: "icon.png" looks up a field named "icon".
			var name = Path.GetFileNameWithoutExtension(title);
			return GetId(type, name);
		}
		
		private static int GetId(Type type, string propertyName)
		{
			var field = type.GetFields().Select(p => p).FirstOrDefault(p => p.Name == propertyName);
			if (field != null)
			{
				return (int)field.GetValue(type);
			}
			return 0;
		}
    }
}
