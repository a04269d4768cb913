namespace Maryblyt7.Core
{
	/// <summary>
	/// Models degree-day development over a temperature range
	/// </summary>
	public interface IHeatClock
	{
		/// <summary>
		/// Adds a temperature range for DD computation
		/// </summary>
		void Add(Temperature minTemp, Temperature maxTemp);

		/// <summary>
		/// Reduces the accumulator by the given percentage
		/// </summary>
		void ReduceWithSprayEffectiveness(double sprayEffectiveness);

		/// <summary>
		/// Returns nominal number of degree days over threshold
		/// </summary>
		DegreeDay GetDegreeDaysOverThreshold();

		/// <summary>
		/// Applies hail damage, reducing the current accumulation by half
		/// </summary>
		void ReduceByHalf();

		/// <summary>
		/// Applies hail damage, reducing the current accumulation by one third
		/// </summary>
		void ReduceByOneThird();

		/// <summary>
		/// Resets the accumulation
		/// </summary>
		void Reset();
	}
}
