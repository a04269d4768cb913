namespace Maryblyt71.Core
{
   /// <summary>
   /// A heat clock that uses the DoubleSine calculations provided.
   /// </summary>
   internal class DoubleSineHeatClock : IHeatClock
   {
      private readonly DoubleSineHeatCalculation theCalculator;
      private DegreeDay AccumulatedDegreeDays = DegreeDay.InDegF(0);
      private DegreeDay LastCalculation;
      private HeatCalcEntry LastEntry = null;

      /// <summary>
      /// Initializes a new instance of the <see cref="DoubleSineHeatClock"/> class.
      /// </summary>
      /// <param name="lowerThreshold">The lower threshold.</param>
      /// <param name="upperThreshold">The upper threshold.</param>
      public DoubleSineHeatClock(Temperature lowerThreshold, Temperature upperThreshold)
      {
         this.theCalculator = new DoubleSineHeatCalculation(lowerThreshold, upperThreshold);
      }

      /// <summary>
      /// Adds the degree days associated with the maximum and minimum ambient temperatures.
      /// </summary>
      /// <param name="minTemp">The min temp.</param>
      /// <param name="maxTemp">The max temp.</param>
      public void Add(Temperature minTemp, Temperature maxTemp)
      {
         // Remove the last calculation
         if (LastEntry != null)
         {
            this.AccumulatedDegreeDays -= this.LastCalculation;

            DegreeDay lastDegreeDayCalc = this.theCalculator.CalculateDegreeDays(LastEntry.MinDailyTemp, LastEntry.MaxDailyTemp, minTemp);

            this.AccumulatedDegreeDays += lastDegreeDayCalc;
         }

         // Add the new calculation:
         DegreeDay degreeDayCalc = this.theCalculator.CalculateDegreeDays(minTemp, maxTemp);
         this.AccumulatedDegreeDays += degreeDayCalc;

         // The provisional figure is kept so it can be subtracted exactly when tomorrow's data
         // replaces it.
         this.LastCalculation = degreeDayCalc;

         LastEntry = new HeatCalcEntry();
         LastEntry.MinDailyTemp = minTemp;
         LastEntry.MaxDailyTemp = maxTemp;
      }

      /// <summary>
      /// Gets the degree days over threshold.
      /// </summary>
      /// <returns></returns>
      public DegreeDay GetDegreeDaysOverThreshold()
      {
         return this.AccumulatedDegreeDays;
      }

      /// <summary>
      /// Reduces the by half.
      /// </summary>
      public void ReduceByHalf()
      {
         // After a reduction there is no provisional day left to replace, so the next Add only
         // adds.
         this.AccumulatedDegreeDays = DegreeDay.InDegF(this.AccumulatedDegreeDays.DegDaysF / 2);
         this.LastCalculation = DegreeDay.InDegF(0);
         this.LastEntry = null;
      }

      /// <summary>
      /// Reduces by one third.
      /// </summary>
      public void ReduceByOneThird()
      {
         this.AccumulatedDegreeDays = DegreeDay.InDegF(this.AccumulatedDegreeDays.DegDaysF * 2 / 3);
         this.LastCalculation = DegreeDay.InDegF(0);
         this.LastEntry = null;
      }

      /// <summary>
      /// Reduces with spray effectiveness.
      /// </summary>
      /// <param name="sprayEffectiveness">The spray effectiveness.</param>
      public void ReduceWithSprayEffectiveness(double sprayEffectiveness)
      {
         // For example, an effectiveness of 100 clears all heat and 25 leaves 75%. As after the
         // other reductions, there is no provisional day left to replace, so the next Add only adds.
         this.AccumulatedDegreeDays = DegreeDay.InDegF(this.AccumulatedDegreeDays.DegDaysF - (this.AccumulatedDegreeDays.DegDaysF * sprayEffectiveness / 100.0));
         this.LastCalculation = DegreeDay.InDegF(0);
         this.LastEntry = null;
      }

      /// <summary>
      /// Resets the heat clock back to zero.
      /// </summary>
      public void Reset()
      {
         this.AccumulatedDegreeDays = DegreeDay.InDegF(0);
         this.LastCalculation = DegreeDay.InDegF(0);
         this.LastEntry = null;
      }

      /// <summary>
      /// This holds yesterday's temperatures for the double-sine recalculation.
      /// </summary>
      private class HeatCalcEntry
      {
         public Temperature MinDailyTemp;
         public Temperature MaxDailyTemp;
      }
   }
}
