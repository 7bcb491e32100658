/*
 * Battery contract exposing charge level and charging state, each with its own change event.
 */
using System;
using DraveRix.Common;

namespace DraveRix.Interface.Device
{
	public interface IBattery
	{
		int Level { get; }
		bool Charging { get; }

		event EventHandler<AbsEventArgs<int>> OnLevelChange;
		event EventHandler<AbsEventArgs<bool>> OnChargerStatusChanged;
	}
}
