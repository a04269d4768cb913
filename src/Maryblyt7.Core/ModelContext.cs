namespace Maryblyt7.Core
{
    /// <summary>
    /// A class that encapsulates a running state of the model - normally
    /// there will only be one instance, this is not normally declared
    /// as a singleton, but this is the right way to do it. Add properties
    /// here to control results of calculations in the model.
    /// </summary>
    public class ModelContext
    {
        /// <summary>
        /// the heat clock type variable, stored as a helper.
        /// </summary>
        private HeatClockFactory HeatClockFactory = new HeatClockFactory(HeatClockType.SingleSine);
        /// <summary>
        /// Both factories start as single sine and are replaced together, so the clock and the
        /// calculator always use the same method.
        /// </summary>
        private HeatCalculatorFactory HeatCalcFactory = new HeatCalculatorFactory(HeatClockType.SingleSine);
        

        public HeatCalculatorFactory HeatCalc
        {
            get
            {
                return HeatCalcFactory;
            }
        }

        public HeatClockFactory HeatClock
        {
            get
            {
                return HeatClockFactory;
            }
        }


        /// <summary>
        /// Replaces both factories; calculators and heat clocks already handed out keep the old
        /// method.
        /// </summary>
        public void SetCalculationMethod(HeatClockType method)
        {
            HeatClockFactory = new HeatClockFactory(method);
            HeatCalcFactory = new HeatCalculatorFactory(method);
        }
    }
}
