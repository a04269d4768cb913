using System;

namespace Maryblyt7.Core
{
	/// <summary>
	/// Responsible for creating different
	/// degree day calculators that can be used to
	/// convert temperature ranges into degree days.
	/// </summary>

	public class HeatCalculatorFactory
	{
		/// <summary>
		/// the heat clock type created by this factory.
		/// </summary>
		private readonly HeatClockType Method;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="method"></param>
		public HeatCalculatorFactory(HeatClockType method)
		{
			Method = method;
		}

		public HeatCalculation GetCalculator(Temperature tmin, Temperature tmax)
		{
			switch (Method)
			{
				case HeatClockType.SingleSine:
					return new SingleSineHeatCalculation(tmin, tmax);
				case HeatClockType.DoubleSine:
					return new DoubleSineHeatCalculation(tmin, tmax);
				default:
					// Throws for any heat clock type that has no calculator implementation.
					throw new Exception("No calculator for method: " + Method.ToString());
			}
		}
	}
}
