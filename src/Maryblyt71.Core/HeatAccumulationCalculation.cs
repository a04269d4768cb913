/*
 * Holds the model's default thresholds and builds the degree-day calculators that turn a day's
 * minimum and maximum into degree days between two cutoff temperatures. ModelThresholds is a set
 * of public fields with Fahrenheit defaults, and only the blossom life threshold depends on the
 * season type. HeatCalculatorFactory picks a single-sine or double-sine calculation from the
 * method it was built with, and HeatCalculation is the base class both derive from.
 */
using System;

namespace Maryblyt71.Core
{
    public class ModelThresholds
    {
        #region thresholds - defaults
        /// <summary>
        /// This field has no initializer, so it keeps the enum's default value unless a caller
        /// assigns it.
        /// </summary>
        public HeatClockType DegreeDayCalculationMethod;

        public Temperature InfectionTemperatureThreshold = Temperature.InDegF(60);

        public DegreeDay BbsDevelopmentThreshold = DegreeDay.InDegF(103);

        public DegreeDay CbsSymptomThreshold = DegreeDay.InDegF(103);

        public DegreeDay CmsSymptomThreshold = DegreeDay.InDegF(196);

        public DegreeDay SbsDevelopmentThreshold = DegreeDay.InDegF(103);

        public DegreeDay TbsDevelopmentThreshold = DegreeDay.InDegF(103);

        public DegreeDay InsectVectorThreshold = DegreeDay.InDegF(675);

        
        public Temperature TbsTempLow = Temperature.InDegF(55);

        public Temperature SbsTempLow = Temperature.InDegF(55);

        public Temperature BbsTempLow = Temperature.InDegF(55);

        public Temperature CbsTempLow = Temperature.InDegF(55);

        public Temperature CmsTempLow = Temperature.InDegF(55);


        public Temperature InsectTempLow = Temperature.InDegF(40);

        public Temperature TbsTempHigh = Temperature.InDegF(90);

        public Temperature SbsTempHigh = Temperature.InDegF(90);

        public Temperature BbsTempHigh = Temperature.InDegF(90);

        public Temperature CbsTempHigh = Temperature.InDegF(90);

        public Temperature CmsTempHigh = Temperature.InDegF(90);

        public Temperature InsectTempHigh = Temperature.InDegF(90);

        /// <summary>
        /// EipPrediction passes this degree-hour threshold, along with the heat clock total, to
        /// PercentIndexer.CalculateHours.
        /// </summary>
        public double EipDegreeHourThreshold = 198;

        /// <summary>
        /// 120 DD for pears, 80 DD otherwise.
        /// </summary>
        public DegreeDay EipBlossomLifeThreshold;

        public Temperature EipTempHigh = Temperature.InDegF(90);

        /// <summary>
        /// EipTempLow and EipTempHigh bound the heat clock that EipPrediction runs over the window;
        /// the EipWindow pair bounds the daily degree days used to age the blossom window.
        /// </summary>
        public Temperature EipTempLow = Temperature.InDegF(65);

        public Temperature EipWindowTempHigh = Temperature.InDegF(90);

        public Temperature EipWindowTempLow = Temperature.InDegF(40);

        /// <summary>
        /// EipPrediction uses these as the cold-day maximum, the freeze minimum (strictly below)
        /// and the blossom-kill minimum (at or below).
        /// </summary>
        public Temperature EipDiscountTemp = Temperature.InDegF(65);
        public Temperature EipDiscountFreezeTemp = Temperature.InDegF(32);
        public Temperature EipBlossomKillTemp = Temperature.InDegF(24);

        /// <summary>
        /// Spray effective rate, 100 means complete protection
        /// </summary>
        public double SprayEffectiveness = 100;

        public int BhwtrHighEipLimit = 100;
        #endregion

        public ModelThresholds(SeasonType seasonType)
        {
            if (seasonType == SeasonType.Pears)
            {
                EipBlossomLifeThreshold = DegreeDay.InDegF(120);
                return;
            }
            EipBlossomLifeThreshold = DegreeDay.InDegF(80);
        }
    }

    public class HeatCalculatorFactory
    {
        private readonly HeatClockType Method;

        public HeatCalculatorFactory(HeatClockType method)
        {
            this.Method = method;
        }

        /// <summary>
        /// Each call returns a new calculator for the given band; a method other than SingleSine or
        /// DoubleSine throws here, not when the factory is constructed.
        /// </summary>
        public HeatCalculation GetCalculator(Temperature tmin, Temperature tmax)
        {
            switch (Method)
            {
                case (HeatClockType.SingleSine):
                    return new SingleSineHeatCalculation(tmin, tmax);
                case (HeatClockType.DoubleSine):
                    return new DoubleSineHeatCalculation(tmin, tmax);
                default:
                    throw new Exception("No calculator for method: " + Method);
            }
        }

    }

    public abstract class HeatCalculation
    {
        public abstract DegreeDay CalculateDegreeDays(Temperature tmin, Temperature tmax);

        /// <summary>
        /// Protected cutoffs for derived calculators; this base class never assigns them.
        /// </summary>
        protected Temperature LowerThresholdTemp;
        protected Temperature UpperThresholdTemp;
    }
}
