/*
 * Clamps a double into [min, max]: 5.0.Clamp(0, 3) gives 3.
 */
using System;

namespace DraveRix.Extensions
{
    public static class DoubleExtensions
    {
        public static double Clamp(this double self, double min, double max)
        {
            return Math.Min(max, Math.Max(self, min));
        }
    }
}
