namespace Maryblyt7.Core
{
    public abstract class HeatCalculation
    {
        protected Temperature LowerThresholdTemp;
        protected Temperature UpperThresholdTemp;

        /// <summary>
        /// Calculates the number of degree days that should be generated, given min and max temps
        /// </summary>
        /// <param name="tmin">min temp</param>
        /// <param name="tmax">max temp</param>
        public abstract DegreeDay CalculateDegreeDays(Temperature tmin, Temperature tmax);
    }

    /// <summary>
    /// Averages two half-day sine estimates: the day's min to max, and max to the next day's min.
    /// </summary>
    public class DoubleSineHeatCalculation : HeatCalculation
    {

        private SingleSineHeatCalculation SingleSineHeatCalc;

        public DoubleSineHeatCalculation(Temperature lowerThreshold, Temperature upperThreshold)
        {
            SingleSineHeatCalc = new SingleSineHeatCalculation(lowerThreshold, upperThreshold) ;
        }

        /// <summary>
        /// Without the next day's minimum it gives the single-sine result for the day.
        /// </summary>
        public override DegreeDay CalculateDegreeDays(Temperature tmin, Temperature tmax)
        {
            return SingleSineHeatCalc.CalculateDegreeDays(tmin, tmax);
        }

        private DegreeDay CalculateHalfSine(Temperature tmin, Temperature tmax) {
            DegreeDay totalDD = SingleSineHeatCalc.CalculateDegreeDays(tmin, tmax) ;
            // chop it in half
            return DegreeDay.InDegF( totalDD.DegDaysF / 2) ;
        }

        /// <summary>
        /// Half of the day's DD plus half of DD between tmax and the next minimum. Temperatures are
        /// put in ascending order before the second half, since the single-sine call takes min
        /// first.
        /// </summary>
        public DegreeDay CalculateDegreeDays(Temperature tmin, Temperature tmax, Temperature secondTmin)
        {
            // total Degree Days = .5 * DD(lastX,lastN) + .5 DD(lastN, x)
            DegreeDay degreedays = CalculateHalfSine(tmin, tmax) ;

            if ( secondTmin > tmax ) {
                // [lastX] [secondTmin] [lastN]
                degreedays += CalculateHalfSine(tmax, secondTmin) ;
            }
            else {
                // [lastN] [secondTmin] [lastX]
                degreedays += CalculateHalfSine(secondTmin, tmax) ;
            }

            return degreedays;
        }


    }
}
