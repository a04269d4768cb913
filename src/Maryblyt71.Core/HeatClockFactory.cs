using System;

namespace Maryblyt71.Core
{
    /// <summary>
    /// Creates heat clocks using the method fixed at construction.
    /// </summary>
    public class HeatClockFactory
    {
        private readonly HeatClockType HeatClockType;

        /// <summary>
        /// Construct a HeatClockFactory with the given type
        /// </summary>
        public HeatClockFactory(HeatClockType type)
        {
            HeatClockType = type;
        }

        /// <summary>
        /// return a heat clock with the given temperature thresholds, using this factory's
        /// HeatClockType.
        /// </summary>
        public IHeatClock GetHeatClock(Temperature tmin, Temperature tmax)
        {
            return GetHeatClock(HeatClockType, tmin, tmax);
        }
        
        private static IHeatClock GetHeatClock(HeatClockType type, Temperature tmin, Temperature tmax)
        {
            if (type == HeatClockType.SingleSine)
                return new SingleSineHeatClock(tmin, tmax);
            if (type == HeatClockType.DoubleSine)
                return new DoubleSineHeatClock(tmin, tmax);
            // Any type other than SingleSine or DoubleSine fails here.
            throw new Exception("Type " + type + " not supported");
        }
    }
}
