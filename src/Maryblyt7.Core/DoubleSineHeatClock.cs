/*
 * Accumulates degree days day by day with the double-sine method. Each new day is first counted
 * with a single sine over its own min and max, and when the next day arrives that provisional
 * value is swapped for one that also uses the next day's minimum. The reduce methods scale the
 * running total and drop the pending day, so no later correction reaches back past a reduction.
 */
namespace Maryblyt7.Core
{
    internal class DoubleSineHeatClock : IHeatClock
    {
        #region Members
        private readonly DoubleSineHeatCalculation theCalculator;
        // variable state
        private DegreeDay AccumulatedDegreeDays = DegreeDay.InDegF(0.0);

        private DegreeDay LastCalculation ;
        private HeatCalcEntry LastEntry ;
        #endregion

        public DoubleSineHeatClock(Temperature lowerThreshold, Temperature upperThreshold)
        {
            theCalculator = new DoubleSineHeatCalculation( lowerThreshold, upperThreshold);
        }

		#region IHeatClock Members

		/// <summary>
		/// Example: day 1 adds its single-sine value S1. On day 2, S1 is subtracted and replaced by
		/// the double-sine value from day 1's min and max and day 2's min. Then day 2's own
		/// single-sine S2 is added and kept as the new provisional value.
		/// </summary>
		public void Add(Temperature minTemp, Temperature maxTemp)
		{
			if (LastEntry != null) {
				AccumulatedDegreeDays -= LastCalculation;
				DegreeDay adjustment = theCalculator.CalculateDegreeDays( LastEntry.MinDailyTemp, LastEntry.MaxDailyTemp, minTemp);
				AccumulatedDegreeDays += adjustment;
         }

			// either way, we need the new calc
			DegreeDay thisCalculation = theCalculator.CalculateDegreeDays(minTemp, maxTemp);

			AccumulatedDegreeDays += thisCalculation;

			LastCalculation = thisCalculation;

			LastEntry = new HeatCalcEntry() ;
			LastEntry.MinDailyTemp = minTemp;
			LastEntry.MaxDailyTemp = maxTemp;
		}

		public void Reset()
		{
			AccumulatedDegreeDays = DegreeDay.InDegF(0.0);
			LastCalculation = DegreeDay.InDegF(0.0);
			LastEntry = null;
		}

		public DegreeDay GetDegreeDaysOverThreshold()
		{
			return AccumulatedDegreeDays;
		}

		/// <summary>
		/// sprayEffectiveness is a percentage: 80 leaves 20% of the total, 100 leaves zero. As in
		/// the other reductions, the last day's correction state is cleared.
		/// </summary>
		public void ReduceWithSprayEffectiveness(double sprayEffectiveness)
		{
			AccumulatedDegreeDays = DegreeDay.InDegF( AccumulatedDegreeDays.DegDaysF - 
				AccumulatedDegreeDays.DegDaysF * sprayEffectiveness/100);
			LastCalculation = DegreeDay.InDegF(0.0);
			LastEntry = null;
		}

		/// <summary>
		/// Keeps two thirds of the total: 30 becomes 20.
		/// </summary>
		public void ReduceByOneThird()
		{
			AccumulatedDegreeDays = DegreeDay.InDegF(AccumulatedDegreeDays.DegDaysF *2.0 / 3.0);
			LastCalculation = DegreeDay.InDegF(0.0);
			LastEntry = null;
		}

		public void ReduceByHalf()
		{
			AccumulatedDegreeDays = DegreeDay.InDegF(AccumulatedDegreeDays.DegDaysF /2.0 );
			LastCalculation = DegreeDay.InDegF(0.0);
			LastEntry = null;
		}

		#endregion

		private class HeatCalcEntry {
            public Temperature MinDailyTemp;
            public Temperature MaxDailyTemp;
        }
    }

}
