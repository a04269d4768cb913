/*
 * Stores a wetness amount in inches along with its cause. Rain can be built from inches or from
 * millimetres, which are divided by 25.4, while dew and fog get a nominal 0.01 inch. The
 * constructor is private, so the four static factories are the only way to create one, and
 * ToString prints both units whatever the cause.
 */
namespace Maryblyt71.Core
{
    public class Wetness
    {
        public WetnessType Cause
        {
            get { return _Type; }
        }

        public double Inches
        {
            get { return _Inches; }
        }

        public double Millimeters
        {
            get { return _Inches * 25.4; }
        }

        public static Wetness InInches(double value)
        {
            return new Wetness(value, WetnessType.Rain);
        }

        public static Wetness InMillimeters(double value)
        {
            return new Wetness(value / 25.4, WetnessType.Rain);
        }

        public static Wetness Dew()
        {
            return new Wetness(0.01, WetnessType.Dew);
        }

        public static Wetness Fog()
        {
            return new Wetness(0.01, WetnessType.Fog);
        }

        private Wetness(double inches, WetnessType cause)
        {
            _Inches = inches;
            _Type = cause;
        }

        private double _Inches;
        private WetnessType _Type = WetnessType.Rain;

        public override string ToString()
        {
            return "[" + _Inches + " in, " + Millimeters + " mm]";
        }
    }
}
