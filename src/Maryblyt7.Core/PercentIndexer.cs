/*
 * Expresses accumulated degree-hours or degree-days as a rounded percentage of a Fahrenheit
 * threshold; for example, 45 of 90 gives 50.
 */
using System;

namespace Maryblyt7.Core
{
	internal class PercentIndexer
	{
		public static int CalculateHours(DegreeDay temp, double thresholdDegF)
		{
			return Convert.ToInt32(100.0 * (temp.DegHoursF / thresholdDegF));
		}

		public static int CalculateDays(DegreeDay temp, double thresholdDegF)
		{
			return Convert.ToInt32(100.0 * (temp.DegDaysF / thresholdDegF));
		}
	}
}
