namespace Maryblyt7.Core
{
    /// <summary>
    /// A class that represents a daily wetness value.
    /// </summary>
    public class Wetness
    {
        /// <summary>
        /// Returns a wetness structure representing dew.
        /// </summary>
        /// <returns></returns>
        public static Wetness Dew()
        {
            // Dew and fog are both given a nominal 0.01 inch; the writer tells them apart by
            // Cause, not by amount.
            return new Wetness(0.01, WetnessType.Dew);
        }

        /// <summary>
        /// Returns a wetness structure representing fog.
        /// </summary>
        /// <returns></returns>
        public static Wetness Fog()
        {
            return new Wetness(0.01, WetnessType.Fog);
        }
        
        
        private WetnessType _Type = WetnessType.Rain;
        private double _Inches = 0;
        
        /// <summary>
        /// private constructor so the type is understood.
        /// </summary>
        /// <param name="inches"></param>
        /// <param name="cause"></param>
        private Wetness(double inches, WetnessType cause)
        {
            _Inches = inches;
            _Type = cause;
        }



        /// <summary>
        /// creates a wetness structure that records rain.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Wetness InInches(double value)
        {
            return new Wetness(value, WetnessType.Rain);
        }

        /// <summary>
        /// creates a wetness structure that records rain.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Wetness InMillimeters(double value)
        {
            // 25.4 mm to an inch, so 12.7 mm is stored as 0.5 in.
            return new Wetness(value / 25.4, WetnessType.Rain);
        }
        
        public double Inches
        {
            get
            {
                return _Inches;
            }
        }

        public double Millimeters
        {
            get
            {
                return _Inches * 25.4;
            }
        }

        public WetnessType Cause
        {
            get
            {
                return _Type;
            }
        }

        public override string ToString()
        {
            // Shows the amount only; the cause is left out, so dew and fog look like 0.01 inch of
            // rain.
            return "[" + _Inches + " in, " + Millimeters + " mm]";
        }
    }
}
