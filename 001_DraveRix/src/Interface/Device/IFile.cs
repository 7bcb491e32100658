/*
 * File open options with the same numbers as System.IO's; FileShare is a bit set, so ReadWrite 3
 * equals Read 1 | Write 2.
 */
using System;

namespace DraveRix.Interface.Device
{
	public enum FileAccess
	{
		Read = 1,
		Write = 2,
		ReadWrite = 3
	}

	public enum FileMode
	{
		CreateNew = 1,
		Create = 2,
		Open = 3,
		OpenOrCreate = 4,
		Truncate = 5,
		Append = 6
	}

	[Flags]
	public enum FileShare
	{
		None = 0,
		Read = 1,
		Write = 2,
		ReadWrite = 3,
		Delete = 4,

		Inheritable = 16
	}
}
