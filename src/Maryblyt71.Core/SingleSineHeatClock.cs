/*
 * Keeps a running total of single-sine degree-days across calls to Add. Separate operations reset
 * the total or scale it down.
 */
namespace Maryblyt71.Core
{
	internal class SingleSineHeatClock : IHeatClock
	{
		private HeatCalculation theCalculator;
		private DegreeDay AccumulatedDegreeDays = DegreeDay.InDegF(0.0);
		public SingleSineHeatClock(Temperature lowerThreshold, Temperature upperThreshold)
		{
			this.theCalculator = new SingleSineHeatCalculation(lowerThreshold, upperThreshold);
		}
		private SingleSineHeatClock(HeatCalculation hc)
		{
			this.theCalculator = hc;
		}
		public void Add(Temperature minTemp, Temperature maxTemp)
		{
			// Each call adds one day's rounded degree-days. The order of calls does not change the
			// total.
			this.AccumulatedDegreeDays += this.theCalculator.CalculateDegreeDays(minTemp, maxTemp);
		}
		public DegreeDay GetDegreeDaysOverThreshold()
		{
			return this.AccumulatedDegreeDays;
		}
		public void ReduceByHalf()
		{
			this.AccumulatedDegreeDays = DegreeDay.InDegF(this.AccumulatedDegreeDays.DegDaysF / 2.0);
		}
		public void ReduceByOneThird()
		{
			// The total keeps two thirds of its value, so 90 becomes 60.
			this.AccumulatedDegreeDays = DegreeDay.InDegF(this.AccumulatedDegreeDays.DegDaysF * 2.0 / 3.0);
		}
		public void ReduceWithSprayEffectiveness(double sprayEffectiveness)
		{
			// The effectiveness is a percent. For example, 80 degree-days at 25% effectiveness
			// becomes 60.
			this.AccumulatedDegreeDays = DegreeDay.InDegF(this.AccumulatedDegreeDays.DegDaysF - this.AccumulatedDegreeDays.DegDaysF * sprayEffectiveness / 100.0);
		}
		public void Reset()
		{
			this.AccumulatedDegreeDays = DegreeDay.InDegF(0.0);
		}
	}
}
