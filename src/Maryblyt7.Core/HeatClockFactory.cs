/*
 * Creates sine-based heat clocks for a temperature range and picks the single or double sine
 * implementation from the type fixed at construction; any other type throws.
 */
using System;

namespace Maryblyt7.Core
{
	public class HeatClockFactory
	{
        private readonly HeatClockType HeatClockType;
		
		public HeatClockFactory(HeatClockType type)
		{
            this.HeatClockType = type;
		}

        /// <summary>
        /// Each call returns a new clock, so separate accumulations share no state.
        /// </summary>
        public IHeatClock GetHeatClock(Temperature tmin, Temperature tmax)
        {
            return GetHeatClock(this.HeatClockType, tmin, tmax);
        }

		private static IHeatClock GetHeatClock(HeatClockType type, Temperature tmin, Temperature tmax)
		{
			if(type == HeatClockType.SingleSine)
			{
				return new SingleSineHeatClock(tmin, tmax);
			}
			else if(type == HeatClockType.DoubleSine)
			{
				return new DoubleSineHeatClock(tmin, tmax);
			}

			throw new Exception("Type " + type.ToString() + " not supported");
		}
	}
}
