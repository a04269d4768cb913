namespace Maryblyt71.Core
{
   using System;

   /// <summary>
   /// Represents an object for calculating degree days in C or F
   /// </summary>
   public class DegreeDay
   {
      #region Fields

      /// <summary>
      /// The value is always kept in °F degree-days. Celsius values are derived on read.
      /// </summary>
      private readonly double DegreeDaysF;

      #endregion Fields

      #region Constructors

      private DegreeDay(double degreedaysF)
      {
         this.DegreeDaysF = degreedaysF;
      }

      #endregion Constructors

      #region Properties

      /// <summary>
      /// Gets the deg days C.
      /// </summary>
      public double DegDaysC => Math.Round(5.0 / 9.0 * DegreeDaysF);

      /// <summary>
      /// Gets the deg days F.
      /// </summary>
      public double DegDaysF => this.DegreeDaysF;

      /// <summary>
      /// Gets the deg hours C.
      /// </summary>
      public double DegHoursC => Math.Round(this.DegDaysC * 24);

      /// <summary>
      /// Gets the deg hours F.
      /// </summary>
      public double DegHoursF => Math.Round(this.DegreeDaysF * 24);

      #endregion Properties

      #region C#
      #region Operations

      /// <summary>
      /// Inequality operator
      /// </summary>
      /// <param name="t1">The t1.</param>
      /// <param name="t2">The t2.</param>
      /// <returns></returns>
      public static bool operator !=(DegreeDay t1, DegreeDay t2)
      {
         // Equals takes null operands: null equals only null.
         return !Equals(t1, t2);
      }

      /// <summary>
      /// Addition operator.
      /// </summary>
      /// <param name="t1">The t1.</param>
      /// <param name="t2">The t2.</param>
      /// <returns>Sum</returns>
      public static DegreeDay operator +(DegreeDay t1, DegreeDay t2)
      {
         return DegreeDay.InDegF(t1.DegreeDaysF + t2.DegreeDaysF);
      }

      /// <summary>
      /// Subtraction operator.
      /// </summary>
      /// <param name="t1">The t1.</param>
      /// <param name="t2">The t2.</param>
      /// <returns></returns>
      public static DegreeDay operator -(DegreeDay t1, DegreeDay t2)
      {
         return DegreeDay.InDegF(t1.DegreeDaysF - t2.DegreeDaysF);
      }

      /// <summary>
      /// Less than operator
      /// </summary>
      /// <param name="t1">The t1.</param>
      /// <param name="t2">The t2.</param>
      /// <returns></returns>
      public static bool operator <(DegreeDay t1, DegreeDay t2)
      {
         return t1.DegreeDaysF < t2.DegreeDaysF;
      }

      /// <summary>
      /// Less than or equal operator
      /// </summary>
      /// <param name="t1">The t1.</param>
      /// <param name="t2">The t2.</param>
      /// <returns></returns>
      public static bool operator <=(DegreeDay t1, DegreeDay t2)
      {
         return t1.DegreeDaysF <= t2.DegreeDaysF;
      }

      /// <summary>
      /// Equality operator.
      /// </summary>
      /// <param name="t1">The t1.</param>
      /// <param name="t2">The t2.</param>
      /// <returns></returns>
      public static bool operator ==(DegreeDay t1, DegreeDay t2)
      {
         return Equals(t1, t2);
      }

      /// <summary>
      /// Greater than operator
      /// </summary>
      /// <param name="t1">The t1.</param>
      /// <param name="t2">The t2.</param>
      /// <returns></returns>
      public static bool operator >(DegreeDay t1, DegreeDay t2)
      {
         return t1.DegreeDaysF > t2.DegreeDaysF;
      }

      /// <summary>
      /// Greater than or equal operator
      /// </summary>
      /// <param name="t1">The t1.</param>
      /// <param name="t2">The t2.</param>
      /// <returns></returns>
      public static bool operator >=(DegreeDay t1, DegreeDay t2)
      {
         return t1.DegreeDaysF >= t2.DegreeDaysF;
      }

      #endregion Operations

      /// <summary>
      /// Gets a DD object in terms of Celcius.
      /// </summary>
      /// <param name="degreesC">The degrees C.</param>
      /// <returns></returns>
      public static DegreeDay InDegC(double degreesC)
      {
         // Values are rounded to whole °F. For example, 10 °C DD gives 18 °F DD.
         return new DegreeDay(Math.Round(degreesC * 1.8));
      }

      /// <summary>
      /// Gets a DD object in terms of Fahrenheit.
      /// </summary>
      /// <param name="degreesF">The degrees F.</param>
      /// <returns></returns>
      public static DegreeDay InDegF(double degreesF)
      {
         // The °F value is kept exactly, without rounding.
         return new DegreeDay(degreesF);
      }

      /// <summary>
      /// Gets a DD object in terms of Celcius hours.
      /// </summary>
      /// <param name="degreesC">The degrees C.</param>
      /// <returns></returns>
      public static DegreeDay InDegHoursC(double degreesC)
      {
         // Values are rounded to whole degree-days, so 100 °C hours gives round(7.5) = 8 °F DD.
         return new DegreeDay(Math.Round(degreesC * 1.8 / 24));
      }

      /// <summary>
      /// Gets a DD object in terms of Fahrenheit hours.
      /// </summary>
      /// <param name="degreesF">The degrees F.</param>
      /// <returns></returns>
      public static DegreeDay InDegHoursF(double degreesF)
      {
         // Values are rounded to whole degree-days, so 36 °F hours gives round(1.5) = 2.
         return new DegreeDay(Math.Round(degreesF / 24));
      }

      /// <summary>
      /// Returns a DD with the desired combined degrees F.
      /// </summary>
      /// <param name="degF">The deg F.</param>
      /// <returns>DD (of this + degF) in deg F</returns>
      public DegreeDay AddDegF(double degF)
      {
         return DegreeDay.InDegF(this.DegreeDaysF + degF);
      }

      /// <summary>
      /// Determines whether the specified <see cref="object"/> is equal to this instance.
      /// </summary>
      /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
      /// <returns>
      /// 	<c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
      /// </returns>
      public override bool Equals(object obj)
      {
         if (obj == null)
         {
            return false;
         }

         if (obj is DegreeDay)
         {
            DegreeDay dd = (DegreeDay)obj;
            return this.DegreeDaysF == dd.DegreeDaysF;
         }

         return false;
      }

      /// <summary>
      /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
      /// </summary>
      /// <returns>
      /// A hash code for the current <see cref="T:System.Object"/>.
      /// </returns>
      public override int GetHashCode()
      {
         return this.DegreeDaysF.GetHashCode();
      }
      #endregion

      #region IObjectVB6

      /// <summary>
      /// Returns a <see cref="System.String" /> that represents this instance.
      /// </summary>
      /// <returns>
      /// A <see cref="System.String" /> that represents this instance.
      /// </returns>
      public override string ToString()
      {
         return $"DegreeDays [{this.DegreeDaysF} deg F, {this.DegDaysC} deg C]";
      }

      #endregion IObjectVB6
   }
}
