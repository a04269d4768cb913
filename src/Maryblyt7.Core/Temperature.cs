/*
 * Stores a temperature in Fahrenheit and converts Celsius input when the object is created, so
 * comparisons, sums and equality all work on Fahrenheit values. Instances come from InDegF or
 * InDegC and never change; arithmetic returns new instances.
 */
using System;

namespace Maryblyt7.Core
{
	/// <summary>
	/// An immutable object representing temperature internally in fahrenheit
	/// </summary>
	public class Temperature
	{
		private readonly double DegreesF;

		private Temperature(double degreesF)
		{
			this.DegreesF = degreesF;
		}

		public static Temperature InDegF(double degreesF)
		{
			return new Temperature(degreesF);
		}

		public static Temperature InDegC(double degreesC)
		{
			const double degreesPerDeltaC = 1.8;
			const double F_at_0C = 32;
			// For example, 20°C becomes 20 × 1.8 + 32 = 68°F.
			double degF = (degreesC * degreesPerDeltaC) + F_at_0C;
			return new Temperature(degF);
		}

		/// <summary>
		/// Divides the sum by the count and rounds to one decimal with Math.Round's default to-even
		/// midpoint rule; for example, 70 and 45 give 57.5. An empty argument list divides 0 by 0
		/// and gives NaN.
		/// </summary>
		public static Temperature CalculateAverage(params Temperature[] temps)
		{
			Temperature sum = Temperature.InDegF(0);
			foreach (Temperature temp in temps)
			{
				sum = sum + temp;
			}
			double result = sum.DegF / temps.Length;
			result = Math.Round(result, 1);
			return InDegF(result);
		}

		public double DegF
		{
			get
			{
				return this.DegreesF;
			}
		}

		public double DegC
		{
			get
			{	
				// This constant is 5/9, so 212°F gives 100°C.
				const double degreesCPerDegreeF = 0.5555555555555556;
				return degreesCPerDegreeF * (this.DegreesF - 32);
			}
		}

		public override string ToString()
		{
			return string.Format("Temperature [{0} deg F, {1} deg C]", DegreesF, DegC);
		}


		/// <summary>
		/// These operators read both operands' fields, so neither operand may be null.
		/// </summary>
		public static bool operator >(Temperature t1, Temperature t2)
		{
		   return t1.DegreesF > t2.DegreesF;
		}

		public static bool operator >=(Temperature t1, Temperature t2)
		{
			return t1.DegreesF >= t2.DegreesF;
		}

		public static bool operator <(Temperature t1, Temperature t2)
		{
			return t1.DegreesF < t2.DegreesF;
		}

		public static bool operator <=(Temperature t1, Temperature t2)
		{
			return t1.DegreesF <= t2.DegreesF;
		}

		public static bool operator ==(Temperature t1, Temperature t2)
		{
			return t1.DegreesF == t2.DegreesF;
		}

		public static bool operator !=(Temperature t1, Temperature t2)
		{
			return !(t1.DegreesF == t2.DegreesF);
		}

		public static Temperature operator +(Temperature t1, Temperature t2)
		{
			return Temperature.InDegF(t1.DegreesF + t2.DegreesF);
		}

		public static Temperature operator -(Temperature t1, Temperature t2)
		{
			return Temperature.InDegF(t1.DegreesF - t2.DegreesF);
		}

		/// <summary>
		/// Equals and GetHashCode both use the exact Fahrenheit value, so equal temperatures
		/// produce equal hashes.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (obj is Temperature)
			{
				Temperature t2 = (Temperature) obj;
				return this.DegreesF == t2.DegreesF;
			}
			return false;
		}
		public Temperature AddDegF(double degF)
		{
			return Temperature.InDegF(this.DegreesF + degF);
		}
		public override int GetHashCode()
		{
			return DegreesF.GetHashCode();
		}
	}
}
