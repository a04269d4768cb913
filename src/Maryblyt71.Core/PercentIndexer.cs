/*
 * Expresses accumulated degree-days or degree-hours as a whole-number percent of a Fahrenheit
 * threshold. For example, 45 degree-days against 90 gives 50.
 */
using System;
namespace Maryblyt71.Core
{
	internal class PercentIndexer
	{
		public static int CalculateDays(DegreeDay temp, double thresholdDegF)
		{
			return Convert.ToInt32(100.0 * (temp.DegDaysF / thresholdDegF));
		}
		public static int CalculateHours(DegreeDay temp, double thresholdDegF)
		{
			return Convert.ToInt32(100.0 * (temp.DegHoursF / thresholdDegF));
		}
	}
}
