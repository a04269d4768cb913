namespace Maryblyt7.Core
{
	/// <summary>
	/// Determines which heat model is used. They differ by the shape of the curve used to generate DD's.
	/// </summary>
	public enum HeatClockType
	{
		/// <summary>
		/// The heat-curve shape a context can select. Degree-day results differ between the two.
		/// </summary>
		SingleSine,
		DoubleSine
	}
}
