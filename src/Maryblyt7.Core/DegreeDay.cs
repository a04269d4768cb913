/*
 * An immutable degree-day quantity stored as Fahrenheit degree days, with factories and properties
 * that convert to and from Celsius and degree hours, plus comparison, equality and arithmetic on
 * the stored value.
 */
using System;

namespace Maryblyt7.Core
{
    public class DegreeDay
    {
        /// <summary>
        /// Every conversion is computed from this Fahrenheit value, and arithmetic returns new
        /// instances.
        /// </summary>
        private readonly double DegreeDaysF;

        private DegreeDay(double degreedaysF) {
            this.DegreeDaysF = degreedaysF ;
        }

        public static DegreeDay InDegF(double degreesF) {
            return new DegreeDay(degreesF);
        }

        /// <summary>
        /// Degree hours are divided by 24 and rounded with Math.Round's default to-even rule: 36
        /// gives 1.5, which becomes 2, and 60 gives 2.5, which also becomes 2.
        /// </summary>
        public static DegreeDay InDegHoursF(double degreesF) {
            return new DegreeDay(Math.Round( degreesF / 24.0 ));
        }

        /// <summary>
        /// Celsius scales by 1.8 with no 32 offset, as for a temperature difference: 240
        /// degree-hours C gives 240 * 1.8 / 24 = 18 degree days F.
        /// </summary>
        public static DegreeDay InDegHoursC(double degreesC) {
            return new DegreeDay(Math.Round( degreesC * 1.8 / 24.0));
        }

        public static DegreeDay InDegC(double degreesC) {
            return new DegreeDay(Math.Round(degreesC * 1.8));
        }

        public double DegDaysF {
            get { return this.DegreeDaysF; }
        }

        public double DegHoursF {
            get { return Math.Round(DegreeDaysF * 24.0); }
        }

        /// <summary>
        /// Rounded to whole degrees: 50 F degree days is 27.78, which becomes 28. DegHoursC
        /// multiplies this rounded value, so 50 F gives 28 * 24 = 672 rather than 667.
        /// </summary>
        public double DegDaysC {
            get { return Math.Round(5.0 / 9.0 * this.DegreeDaysF) ; } 
        }

        public double DegHoursC {
            get { return Math.Round(this.DegDaysC * 24.0); }
        }

        public override string ToString() {
            return string.Format("DegreeDays [{0} deg F, {1} deg C]",this.DegreeDaysF, this.DegDaysC); 
        }

        /// <summary>
        /// Ordering and arithmetic operators dereference both sides, so a null operand throws
        /// NullReferenceException. == and != go through Equals, where null equals only null.
        /// </summary>
        public static bool operator > (DegreeDay t1, DegreeDay t2) {
            return t1.DegreeDaysF > t2.DegreeDaysF;
        }

        public static bool operator >= (DegreeDay t1, DegreeDay t2) {
            return t1.DegreeDaysF >= t2.DegreeDaysF;
        }
        public static bool operator < (DegreeDay t1, DegreeDay t2) {
            return t1.DegreeDaysF < t2.DegreeDaysF;
        }
        public static bool operator <= (DegreeDay t1, DegreeDay t2) {
            return t1.DegreeDaysF <= t2.DegreeDaysF;
        }
        public static bool operator == (DegreeDay t1, DegreeDay t2) {
            return Equals(t1, t2);
        }
        public static bool operator != (DegreeDay t1, DegreeDay t2) {
            return !Equals(t1, t2);
        }

        public static DegreeDay operator + (DegreeDay t1, DegreeDay t2) {
            return DegreeDay.InDegF( t1.DegreeDaysF + t2.DegreeDaysF );
        }

        public static DegreeDay operator - (DegreeDay t1, DegreeDay t2) {
            return DegreeDay.InDegF( t1.DegreeDaysF - t2.DegreeDaysF );
        }

        /// <summary>
        /// This is an exact double comparison, so values reached through different rounding paths
        /// can compare unequal; GetHashCode uses the same double so that it stays consistent with
        /// Equals.
        /// </summary>
        public override bool Equals(Object obj) {
            if (obj == null) return false;

            if (obj is DegreeDay) {
                DegreeDay t = (DegreeDay) obj;
                return this.DegreeDaysF == t.DegreeDaysF;
            }
            else
                return false;

        }

        public DegreeDay AddDegF(double degF) {
            return DegreeDay.InDegF(DegreeDaysF + degF);
        }

        public override int GetHashCode() {
            return this.DegreeDaysF.GetHashCode();
        }
    }
}
