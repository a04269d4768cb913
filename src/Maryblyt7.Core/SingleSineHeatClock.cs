/*
 * Keeps a running degree-day total for one pair of thresholds, adding the single-sine result for
 * each min/max pair passed to Add. The reduction methods and Reset scale or clear that total in
 * place and leave the thresholds unchanged.
 */
namespace Maryblyt7.Core
{
	/// <summary>
	/// A simple clock that accumulates degree days over a threshold
	/// </summary>
	internal class SingleSineHeatClock : IHeatClock
	{
		private HeatCalculation theCalculator;
		private DegreeDay AccumulatedDegreeDays = DegreeDay.InDegF(0);

		public SingleSineHeatClock(Temperature lowerThreshold, Temperature upperThreshold)
		{
			theCalculator = new SingleSineHeatCalculation(lowerThreshold, upperThreshold);
		}

		private SingleSineHeatClock(HeatCalculation hc)
		{
			theCalculator = hc;
		}

		public void Add(Temperature minTemp, Temperature maxTemp)
		{
			// Each call adds that day's whole-degree result to the total.
			AccumulatedDegreeDays = AccumulatedDegreeDays + theCalculator.CalculateDegreeDays(minTemp, maxTemp);
		}

		public void Reset()
		{
			AccumulatedDegreeDays = DegreeDay.InDegF(0);
		}

		public DegreeDay GetDegreeDaysOverThreshold()
		{
			return AccumulatedDegreeDays;
		}

		public void ReduceWithSprayEffectiveness(double sprayEffectiveness)
		{
		    // Treats the argument as a percentage: 80 DD with 25 leaves 80 − 20 = 60 DD.
		    AccumulatedDegreeDays = DegreeDay.InDegF(AccumulatedDegreeDays.DegDaysF - (AccumulatedDegreeDays.DegDaysF*sprayEffectiveness/100));
		}
        
        public void ReduceByOneThird()
        {
            // Keeps two thirds of the total; for example, 90 DD becomes 60 DD.
            AccumulatedDegreeDays = DegreeDay.InDegF(AccumulatedDegreeDays.DegDaysF * 2.0/3.0);
        }
        
        public void ReduceByHalf()
        {
            AccumulatedDegreeDays = DegreeDay.InDegF(AccumulatedDegreeDays.DegDaysF / 2);
        }
	}
}
