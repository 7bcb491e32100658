/*
 * Accelerometer contract: readings arrive as Vector3 values through an event or through
 * LatestReading, at the rate chosen with Interval.
 */
using System;
using DraveRix.Common;
using System.Numerics;

namespace DraveRix.Interface.Device
{
	public enum AccelerometerInterval
	{
		Fastest = 1,
		Game = 20,
		Ui = 70,
		Normal = 200
	}

	public interface IAccelerometer
	{
		event EventHandler<AbsEventArgs<Vector3>> ReadingAvailable;
		Vector3 LatestReading { get; }

		AccelerometerInterval Interval { get; set; }
	}
}
