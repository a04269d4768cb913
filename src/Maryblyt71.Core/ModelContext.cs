/*
 * Gives the models a shared pair of factories, both single-sine by default. SetCalculationMethod
 * replaces both together, so degree-day calculators and heat clocks stay on the same method.
 */
namespace Maryblyt71.Core
{
    public class ModelContext
    {
        HeatCalculatorFactory HeatCalcFactory = 
            new HeatCalculatorFactory(HeatClockType.SingleSine);

        HeatClockFactory HeatClockFactory = 
            new HeatClockFactory(HeatClockType.SingleSine);

        public HeatCalculatorFactory HeatCalc
        {
            get { return HeatCalcFactory; }
        }

        public HeatClockFactory HeatClock
        {
            get { return HeatClockFactory; }
        }

        public void SetCalculationMethod(HeatClockType method)
        {
            this.HeatClockFactory = new HeatClockFactory(method);
            this.HeatCalcFactory = new HeatCalculatorFactory(method);
        }        
    }
}
