namespace Maryblyt71.Core
{
   /// <summary>
   /// Calculates degree days using the double sine approach where the sine wave is flipped
   /// after the high temp of the day which is then sent into the low temp of the next day.
   /// </summary>
   public class DoubleSineHeatCalculation : HeatCalculation
   {
      #region Fields

      private SingleSineHeatCalculation SingleSineHeatCalc;

      #endregion Fields
      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="DoubleSineHeatCalculation"/> class.
      /// </summary>
      /// <param name="lowerThreshold">The lower threshold.</param>
      /// <param name="upperThreshold">The upper threshold.</param>
      public DoubleSineHeatCalculation(Temperature lowerThreshold, Temperature upperThreshold)
      {
         SingleSineHeatCalc = new SingleSineHeatCalculation(lowerThreshold, upperThreshold);
      }
      #endregion

      #region Methods

      /// <summary>
      /// Calculates the degree days.
      /// </summary>
      /// <param name="tmin">The tmin.</param>
      /// <param name="tmax">The tmax.</param>
      /// <returns></returns>
      public override DegreeDay CalculateDegreeDays(Temperature tmin, Temperature tmax)
      {
         return this.SingleSineHeatCalc.CalculateDegreeDays(tmin, tmax);
      }

      /// <summary>
      /// Calculates the degree days.
      /// </summary>
      /// <param name="tmin">The tmin.</param>
      /// <param name="tmax">The tmax.</param>
      /// <param name="secondTmin">Second day's tmin</param>
      /// <returns></returns>
      public DegreeDay CalculateDegreeDays(Temperature tmin, Temperature tmax, Temperature secondTmin)
      {
         // The day is split at the high temperature. The rising half uses today's low and high,
         // and the falling half uses the high and the next day's low.
         DegreeDay sum = this.CalculateHalfSine(tmin, tmax);

         // The single-sine call is given the lower value first. When the next low exceeds today's
         // high, the two are swapped.
         if (secondTmin > tmax)
         {
            sum += this.CalculateHalfSine(tmax, secondTmin);
         }
         else
         {
            sum += this.CalculateHalfSine(secondTmin, tmax);
         }

         return sum;
      }
      #endregion

      #region Private Members

      /// <summary>
      /// Determines a half sine wave for simulating the double sine approach
      /// </summary>
      /// <param name="tmin">The tmin.</param>
      /// <param name="tmax">The tmax.</param>
      /// <returns></returns>
      private DegreeDay CalculateHalfSine(Temperature tmin, Temperature tmax)
      {
         // Each half is taken as half of a single-sine day over the same pair. For example, a 20
         // DD single-sine day gives 10 DD.
         return DegreeDay.InDegF(this.SingleSineHeatCalc.CalculateDegreeDays(tmin, tmax).DegDaysF / 2);
      }
      #endregion
   }
}
