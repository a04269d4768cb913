/*
 * An immutable temperature stored in Fahrenheit. Celsius is converted on read. The arithmetic and
 * comparison operators, Equals and GetHashCode all work on the stored Fahrenheit value. Instances
 * are created only through InDegC and InDegF.
 */
using System;
namespace Maryblyt71.Core
{
	public class Temperature
	{
		private readonly double DegreesF;
		public double DegC
		{
			get
			{
				// This is 5/9 × (F − 32), so 212 °F reads as 100 °C.
				return 0.5555555555555556 * (this.DegreesF - 32.0);
			}
		}
		public double DegF
		{
			get
			{
				return this.DegreesF;
			}
		}
		private Temperature(double degreesF)
		{
			this.DegreesF = degreesF;
		}
		/// <summary>
		/// Every operator dereferences both operands, so a null operand throws, even in a
		/// comparison with null.
		/// </summary>
		public static bool operator !=(Temperature t1, Temperature t2)
		{
			return t1.DegreesF != t2.DegreesF;
		}
		public static Temperature operator +(Temperature t1, Temperature t2)
		{
			return Temperature.InDegF(t1.DegreesF + t2.DegreesF);
		}
		public static Temperature operator -(Temperature t1, Temperature t2)
		{
			return Temperature.InDegF(t1.DegreesF - t2.DegreesF);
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
		public static bool operator >(Temperature t1, Temperature t2)
		{
			return t1.DegreesF > t2.DegreesF;
		}
		public static bool operator >=(Temperature t1, Temperature t2)
		{
			return t1.DegreesF >= t2.DegreesF;
		}
		/// <summary>
		/// Sums the Fahrenheit values, divides by the count and rounds to one decimal. For example,
		/// 70 and 55 give 62.5. Calling it with no arguments yields NaN.
		/// </summary>
		public static Temperature CalculateAverage(params Temperature[] temps)
		{
			Temperature temperature = Temperature.InDegF(0.0);
			foreach (Temperature t in temps)
			{
				temperature += t;
			}
			return Temperature.InDegF(Math.Round(temperature.DegF / temps.Length, 1));
		}
		public static Temperature InDegC(double degreesC)
		{
			// For example, 100 °C × 1.8 + 32 = 212 °F.
			return new Temperature(degreesC * 1.8 + 32.0);
		}
		public static Temperature InDegF(double degreesF)
		{
			return new Temperature(degreesF);
		}
		public Temperature AddDegF(double degF)
		{
			return Temperature.InDegF(this.DegreesF + degF);
		}
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (!(obj is Temperature))
			{
				return false;
			}
			Temperature temperature = (Temperature)obj;
			return this.DegreesF == temperature.DegreesF;
		}
		public override int GetHashCode()
		{
			return this.DegreesF.GetHashCode();
		}
		public override string ToString()
		{
			return string.Format("Temperature [{0} deg F, {1} deg C]", this.DegreesF, this.DegC);
		}
	}
}
