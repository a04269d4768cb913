namespace Maryblyt7.Core
{
    public class ModelThresholds
    {
        /// <summary>
        /// Pears use a 120 DD blossom life window; every other season type uses 80 DD.
        /// </summary>
        public ModelThresholds(SeasonType seasonType)
        {
            switch (seasonType)
            {
                case SeasonType.Pears:
                    EipBlossomLifeThreshold = DegreeDay.InDegF(120);
                    break;
                default:
                    EipBlossomLifeThreshold = DegreeDay.InDegF(80);
                    break;
            }
        }

        //heat clock type
        public HeatClockType DegreeDayCalculationMethod = HeatClockType.SingleSine;

        /*advanced degree day options*/
        //The Eip Human version uses the "Degree Day 80F" to close
        //the integration window, however, the Pear disease guide uses:
        //The EIP Model engine uses the "Cumulative Day 120F" to close
        //the integration window, again, for Pear, this will move.
        public DegreeDay EipBlossomLifeThreshold;

        //The Eip Human version uses the "Degree Hour 100" to close
        //the integration window in the goto input.

        //The EIP Model engine uses the "Degree hour 198" to close
        //the integration window, Pear will need to be altered.
        public double EipDegreeHourThreshold = 198D;

        //EIP Integration Window - opened at bloom.
        public Temperature EipWindowTempHigh = Temperature.InDegF(90D);
        public Temperature EipWindowTempLow = Temperature.InDegF(40D);

        //spray effectiveness.
        public double SprayEffectiveness = 100D;

        //EIP cold day discount
        public Temperature EipTempHigh = Temperature.InDegF(90D);
        /// <summary>
        /// EIP degree hours are accumulated between 65 and 90 F, while the window itself uses 40 to
        /// 90 F.
        /// </summary>
        public Temperature EipTempLow = Temperature.InDegF(65D);

        //EIP day discount
        public Temperature EipDiscountTemp = Temperature.InDegF(65D);
        /// <summary>
        /// The freeze reset applies when the minimum is strictly below this value; the blossom kill
        /// check uses &lt;= 24 F.
        /// </summary>
        public Temperature EipDiscountFreezeTemp = Temperature.InDegF(32D);
        public Temperature EipBlossomKillTemp = Temperature.InDegF(24D);


        public int BhwtrHighEipLimit = 100; /* users were given the option to set the EIP value that will trigger a High Risk event */
        public Temperature InfectionTemperatureThreshold = Temperature.InDegF(60D);


        //BBS
        public Temperature BbsTempHigh = Temperature.InDegF(90D);
        public Temperature BbsTempLow = Temperature.InDegF(55D);
        public DegreeDay BbsDevelopmentThreshold = DegreeDay.InDegF(103);

        //CMS
        public DegreeDay CmsSymptomThreshold = DegreeDay.InDegF(196);
        public Temperature CmsTempHigh = Temperature.InDegF(90D);
        public Temperature CmsTempLow = Temperature.InDegF(55D);

        //CBS
        public DegreeDay CbsSymptomThreshold = DegreeDay.InDegF(103);
        public Temperature CbsTempHigh = Temperature.InDegF(90D);
        public Temperature CbsTempLow = Temperature.InDegF(55D);

        //insects
        public Temperature InsectTempHigh = Temperature.InDegF(90D);
        public Temperature InsectTempLow = Temperature.InDegF(40D);
        public DegreeDay InsectVectorThreshold = DegreeDay.InDegF(675D);

        //SBS
        public Temperature SbsTempHigh = Temperature.InDegF(90D);
        public Temperature SbsTempLow = Temperature.InDegF(55D);
        public DegreeDay SbsDevelopmentThreshold = DegreeDay.InDegF(103);

        //TBS
        public Temperature TbsTempHigh = Temperature.InDegF(90D);
        public Temperature TbsTempLow = Temperature.InDegF(55D);
        public DegreeDay TbsDevelopmentThreshold = DegreeDay.InDegF(103);
    }
}
