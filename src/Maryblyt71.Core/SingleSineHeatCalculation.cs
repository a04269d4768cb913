/*
 * Estimates one day's degree-days by treating temperature as a sine wave from tmin to tmax and
 * integrating only the part between the lower and upper thresholds. Each way tmin and tmax can sit
 * against the thresholds gets its own closed form, and the result is rounded to whole °F
 * degree-days.
 */
using System;
namespace Maryblyt71.Core
{
	public class SingleSineHeatCalculation : HeatCalculation
	{
		public SingleSineHeatCalculation(Temperature lowerThreshold, Temperature upperThreshold)
		{
			this.LowerThresholdTemp = lowerThreshold;
			this.UpperThresholdTemp = upperThreshold;
			// Equal thresholds are allowed.
			if (this.LowerThresholdTemp.DegF > this.UpperThresholdTemp.DegF)
			{
				throw new Exception("tmax must be greater or equal to tmin");
			}
		}
		public override DegreeDay CalculateDegreeDays(Temperature tmin, Temperature tmax)
		{
			if (tmin > tmax)
			{
				throw new Exception("tmax must be greater or equal to tmin");
			}
			// With tmin ≤ tmax, this reduces to tmax ≤ lower. Because it is tested first, tmin =
			// tmax = lower also lands here and gives 0.
			if (tmin <= this.LowerThresholdTemp && tmin <= this.UpperThresholdTemp && tmax <= this.LowerThresholdTemp && tmax <= this.UpperThresholdTemp)
			{
				return DegreeDay.InDegF(0.0);
			}
			// The whole day lies inside both thresholds, so the result is the mean minus the lower
			// threshold. For example, 60..80 with a lower threshold of 55 gives 70 − 55 = 15.
			if (tmin >= this.LowerThresholdTemp && tmin <= this.UpperThresholdTemp && tmax >= this.LowerThresholdTemp && tmax <= this.UpperThresholdTemp)
			{
				return DegreeDay.InDegF(Math.Round((tmax.DegF + tmin.DegF) / 2.0 - this.LowerThresholdTemp.DegF));
			}
			// The whole day lies above the upper threshold, so the result is capped at upper minus
			// lower, which is 35 for thresholds 55/90.
			if (tmin >= this.LowerThresholdTemp && tmin >= this.UpperThresholdTemp && tmax >= this.LowerThresholdTemp && tmax >= this.UpperThresholdTemp)
			{
				return DegreeDay.InDegF(this.UpperThresholdTemp.DegF - this.LowerThresholdTemp.DegF);
			}
			// For 50..70 °F with thresholds 55/90, the amplitude is 10, the mean 60 and the angle
			// -π/6, giving (5·2π/3 + 8.66)/π ≈ 6.
			if (tmin <= this.LowerThresholdTemp && tmin <= this.UpperThresholdTemp && tmax >= this.LowerThresholdTemp && tmax <= this.UpperThresholdTemp)
			{
				double amplitude = (tmax.DegF - tmin.DegF) / 2.0;
				double mean = (tmax.DegF + tmin.DegF) / 2.0;
				double lowerAngle = Math.Asin((this.LowerThresholdTemp.DegF - mean) / amplitude);
				return DegreeDay.InDegF(Math.Round(1.0 / Math.PI * ((mean - this.LowerThresholdTemp.DegF) * (Math.PI / 2.0 - lowerAngle) + amplitude * Math.Cos(lowerAngle))));
			}
			// Only the upper threshold is crossed. For example, 60..100 with thresholds 55/90 has
			// amplitude 20, mean 80 and an angle of π/6. That gives 25·2/3 + 35/3 − 20·cos(π/6)/π
			// ≈ 22.8, which rounds to 23.
			if (tmin >= this.LowerThresholdTemp && tmin <= this.UpperThresholdTemp && tmax >= this.LowerThresholdTemp && tmax >= this.UpperThresholdTemp)
			{
				double amplitude = (tmax.DegF - tmin.DegF) / 2.0;
				double mean = (tmax.DegF + tmin.DegF) / 2.0;
				double upperAngle = Math.Asin((this.UpperThresholdTemp.DegF - mean) / amplitude);
				return DegreeDay.InDegF(Math.Round(1.0 / Math.PI * ((mean - this.LowerThresholdTemp.DegF) * (Math.PI / 2.0 + upperAngle) + (this.UpperThresholdTemp.DegF - this.LowerThresholdTemp.DegF) * (Math.PI / 2.0 - upperAngle) - amplitude * Math.Cos(upperAngle))));
			}
			// Both thresholds are crossed, so both angles bound the integrated band.
			if (tmin <= this.LowerThresholdTemp && tmin <= this.UpperThresholdTemp && tmax >= this.LowerThresholdTemp && tmax >= this.UpperThresholdTemp)
			{
				double amplitude = (tmax.DegF - tmin.DegF) / 2.0;
				double mean = (tmax.DegF + tmin.DegF) / 2.0;
				double lowerAngle = Math.Asin((this.LowerThresholdTemp.DegF - mean) / amplitude);
				double upperAngle = Math.Asin((this.UpperThresholdTemp.DegF - mean) / amplitude);
				return DegreeDay.InDegF(Math.Round(1.0 / Math.PI * ((mean - this.LowerThresholdTemp.DegF) * (upperAngle - lowerAngle) + amplitude * (Math.Cos(lowerAngle) - Math.Cos(upperAngle)) + (this.UpperThresholdTemp.DegF - this.LowerThresholdTemp.DegF) * (Math.PI / 2.0 - upperAngle))));
			}
			// Reached only when no case matches, for example when a temperature is NaN.
			throw new Exception();
		}
	}
}
