using System;

namespace Maryblyt7.Core
{
	/// <summary>
	/// Computes the number of degree days for a temperature range with a threshold
	/// </summary>
	public class SingleSineHeatCalculation : HeatCalculation
	{
		/// <summary>
		/// Thresholds are kept as given, and the lower one must not exceed the upper one.
		/// </summary>
		public SingleSineHeatCalculation(Temperature lowerThreshold, Temperature upperThreshold)
		{
			LowerThresholdTemp = lowerThreshold;
			UpperThresholdTemp = upperThreshold;
			if (LowerThresholdTemp.DegF > UpperThresholdTemp.DegF)
			{
				throw new Exception("tmax must be greater or equal to tmin");
			}
		}
		
		/// <summary>
		/// Degree days for one day, using a sine curve between tmin and tmax, cut off between the
		/// two thresholds. Each branch result is rounded to a whole degree day. For example, tmin
		/// 50 and tmax 70 with thresholds 40 and 90 is entirely inside the band and gives 60 - 40 =
		/// 20.
		/// </summary>
		public override DegreeDay CalculateDegreeDays(Temperature tmin, Temperature tmax)
		{
			/* Original BASIC that we emulate per Gaussian residue model

			DD=((TX+TN)/2-TO)*H1+((TO-TN)/TD)*S(TN)/PI+(TX-TO)*S(TX)/PI]

			TO is the lower threshold and UO is the upper threshold.

			H1=((TX-TN)/2)
			TM=((TX+TN)/2)
			TD=TX-TN
			IF ((TN<=TO)AND(TN<=UO)AND(TX<=TO)AND(TX<=UO)) THEN
			Case1:  DD=0
			ELSE IF ((TN>=TO)AND(TN<=UO)AND(TX>=TO)AND(TX<=UO)) THEN
			Case2:  DD=((TX+TN)/2-TO)
			ELSE IF ((TN>=TO)AND(TN>=UO)AND(TX>=TO)AND(TX>=UO)) THEN
			Case3:  DD=UO-TO
			ELSE IF ((TN<=TO)AND(TN<=UO)AND(TX>=TO)AND(TX<=UO)) THEN
			Case4:  DD=((TX-TN)/2-TO)*H1+((TM-TO)/TD)*S(TO)/PI
			ELSE IF ((TN>=TO)AND(TN<=UO)AND(TX>=TO)AND(TX>=UO)) THEN Case5:
			DD=((TM-TO)*S(SX)+H1*(UO-TO)-H1*SN-TD*C(SX))/PI
			ELSE IF ((TN<=TO)AND(TN<=UO)AND(TX>=TO)AND(TX>=UO)) THEN Case6 :
			DD=((TM-TO)*(SX-SO)+H1*(C(SO)-C(SX))+(UO-TO)*(PI/2-SX))/PI
			ELSE Case7:
			STOP
			END IF DD = ISIN(DD + .5)
			Recall that "S()" and "C()" are the sine and cosine functions, "UO" and "TO" are the upper and lower temperature thresholds
			sine(DD - LTT) - sine(UTT - DD)
			cosine(LTT - DD) + cosine(DD - UTT)
			DD * (UTT - LTT)
			 */

			if (tmin > tmax)
			{
				throw new Exception("tmax must be greater or equal to tmin");
			}
			// Both temperatures at or below the lower threshold give no heat. Equal tmin and tmax
			// at the threshold also end here, which avoids dividing by a zero h1 below.
			if ((tmin <= LowerThresholdTemp && tmin <= UpperThresholdTemp) && (tmax <= LowerThresholdTemp && tmax <= UpperThresholdTemp))
			{
				return DegreeDay.InDegF(0);
			}
			else if ((tmin >= LowerThresholdTemp && tmin <= UpperThresholdTemp) && (tmax >= LowerThresholdTemp && tmax <= UpperThresholdTemp))
			{
				double result = ((tmax.DegF + tmin.DegF) / 2.0) - LowerThresholdTemp.DegF;
				result = Math.Round(result);
				return DegreeDay.InDegF(result);
			}
			else if ((tmin >= LowerThresholdTemp && tmin >= UpperThresholdTemp) && (tmax >= LowerThresholdTemp && tmax >= UpperThresholdTemp))
			{
				return DegreeDay.InDegF(UpperThresholdTemp.DegF - LowerThresholdTemp.DegF);
			}
			else if ((tmin <= LowerThresholdTemp && tmin <= UpperThresholdTemp) && (tmax >= LowerThresholdTemp && tmax <= UpperThresholdTemp))  // Case4
			{
				double h1 = (tmax.DegF - tmin.DegF) / 2.0;
				double tm = (tmax.DegF + tmin.DegF) / 2.0;
				// The angle at which the sine curve crosses the lower threshold. h1 is half the
				// daily range and is nonzero here because tmax exceeds the lower threshold while
				// tmin does not.
				double sso = Math.Asin((LowerThresholdTemp.DegF - tm) / h1);
				double result = (1.0 / Math.PI) * (((tm - LowerThresholdTemp.DegF) * (Math.PI / 2.0 - sso)) + (h1 * Math.Cos(sso)));
				result = Math.Round(result);
				return DegreeDay.InDegF(result);
			}
			else if ((tmin >= LowerThresholdTemp && tmin <= UpperThresholdTemp) && (tmax >= LowerThresholdTemp && tmax >= UpperThresholdTemp))  // Case5, adapted from 'Graph 5' of the original code (the original Graph 5 got under estimated points for the 3rd order interpolation)
			{
				// Adaptation: (tmin in (LTT..UTT), tmax > UTT) .
				// Can be constructed as Case 4 + Case 3,
				// but the function is simple enough to define exactly.

				// These steps would be the same for Case 4+3          
				double h1 = (tmax.DegF - tmin.DegF) / 2.0;
				double tm = (tmax.DegF + tmin.DegF) / 2.0;
				// Here the crossing angle is taken at the upper threshold instead.
				double sso = Math.Asin((UpperThresholdTemp.DegF - tm) / h1);
				double result = (1.0 / Math.PI) *
					// the "new" area: triangle below UTT
					(
						((tm - LowerThresholdTemp.DegF) * (Math.PI / 2.0 + sso)) // Original Case 4
						+ ((UpperThresholdTemp.DegF - LowerThresholdTemp.DegF) * (Math.PI / 2.0 - sso)) // Case 3 
						- (h1 * Math.Cos(sso))
					);
				result = Math.Round(result);
				return DegreeDay.InDegF(result);
			}
			else if ((tmin <= LowerThresholdTemp && tmin <= UpperThresholdTemp) && (tmax >= LowerThresholdTemp && tmax >= UpperThresholdTemp))  // Case6
			{
				double h1 = (tmax.DegF - tmin.DegF) / 2.0;
				double tm = (tmax.DegF + tmin.DegF) / 2.0;

				double ssx = Math.Asin((UpperThresholdTemp.DegF - tm) / h1);
				double sso = Math.Asin((LowerThresholdTemp.DegF - tm) / h1);
				double result = (1.0 / Math.PI) * ((tm - LowerThresholdTemp.DegF) * (ssx - sso) + h1 * (Math.Cos(sso) - Math.Cos(ssx)) + (UpperThresholdTemp.DegF - LowerThresholdTemp.DegF) * (Math.PI / 2.0 - ssx));
				result = Math.Round(result);
				return DegreeDay.InDegF(result);
			}
			else
			{
				// Reached only when no branch matches, which the tmin <= tmax check and threshold
				// order should rule out.
				throw new Exception();
			}
		}
	}
}
