using System;
using System.Collections.Generic;

namespace Maryblyt7.Core
{
    /// <summary>
    /// Computes a daily fire blight EIP value for each record over a window that opens at the first
    /// Bloom record and stops producing values from petal fall on.
    /// </summary>
    public class EipPrediction
    {
        /// <summary>
        /// Once the day's EIP reaches this value, the cold day and freeze discounts are skipped for
        /// that day.
        /// </summary>
        private const int EIP_INDEX_THRESHOLD = 200;

        /// <summary>
        /// the degree day threshold that will end the
        /// EIP integration window.
        /// </summary>
        private readonly DegreeDay DD_INTEGRATION_WINDOW;

        /// <summary>
        /// the degree hour threshold after accumulation
        /// </summary>
        private readonly double EIP_DH_THRESHOLD;

        /// <summary>
        /// the lower temperature that the degree hours
        /// are integrated between.
        /// </summary>
        private readonly Temperature EIP_TEMP_LOW;

        /// <summary>
        /// the upper temperature that the degree hours
        /// are integrated between.
        /// </summary>
        private readonly Temperature EIP_TEMP_HIGH;

        /// <summary>
        /// the lower temperature threshold for
        /// the integration window.
        /// </summary>
        private readonly Temperature EIP_WINDOW_TEMP_LOW;

        /// <summary>
        /// the upper temperature threshold for
        /// the integration window.
        /// </summary>
        private readonly Temperature EIP_WINDOW_TEMP_HIGH;


        /// <summary>
        /// the threshold temperature used to discount
        /// EIP if days are
        /// </summary>
        private readonly Temperature COLD_DAY_TEMP;
        
        /// <summary>
        /// if the temperature is below this value the entire
        /// accumulation is thrown out and the window
        /// start date is moved to the next day.
        /// </summary>
        private readonly Temperature FREEZE_DAY_TEMP;

        /// <summary>
        /// if the light temperature drops below this threshold,
        /// the window is shifted to the next day.
        /// </summary>
        private readonly Temperature BLOSSOM_KILL_TEMP;

        /// <summary>
        /// context to use for getting a heat clock implementation.
        /// </summary>
        private readonly ModelContext Context;
        
        /// <summary>
        /// The effectiveness of spray tank applied
        /// for eip accumulation.
        /// </summary>
        private readonly double SPRAY_EFFECTIVENESS;

        public EipPrediction(ModelContext context,
                             ModelThresholds thresholds)
        {
            Context = context;
            DD_INTEGRATION_WINDOW = thresholds.EipBlossomLifeThreshold;
            EIP_DH_THRESHOLD = thresholds.EipDegreeHourThreshold;
            EIP_TEMP_HIGH = thresholds.EipTempHigh;
            EIP_TEMP_LOW = thresholds.EipTempLow;
            EIP_WINDOW_TEMP_HIGH = thresholds.EipWindowTempHigh;
            EIP_WINDOW_TEMP_LOW = thresholds.EipWindowTempLow;
            COLD_DAY_TEMP = thresholds.EipDiscountTemp;
            FREEZE_DAY_TEMP = thresholds.EipDiscountFreezeTemp;
            BLOSSOM_KILL_TEMP = thresholds.EipBlossomKillTemp;
            SPRAY_EFFECTIVENESS = thresholds.SprayEffectiveness;
        }


        /// <summary>
        /// Returns one EIP value per record, in record order; days before bloom and from petal fall
        /// or post bloom onward get 0. Also appends explanatory notes to each record's EipNotes.
        /// </summary>
        public int[] Predict(List<OutputRecord> Records)
        {
            // Entries are written in index order, so a later day can read an earlier day's value
            // as the spray carry-over.
            int[] EIP = new int[Records.Count];

            // Counts consecutive cold days across all days and all window iterations; it is never
            // reset between outer loop days, only by a warm day.
            int EIP_DISCOUNT_TEMP_DAYS = 0;

            DegreeDay[] DegreeDaysPerDay = GetDailyDegreeDays(Records);

            //because we can predict EIP for change, we need
            //an integration starting point
            //which will be when the window first opens.
            int integrationStartDateIndex = 0;

            //a flag to test if the window index has been set
            bool windowIndexSet = false;

            //a flag to test if petal fall has been reached.
            bool petalFallHasBeenReached = false;

            //hours over threshold for a day
            int eip = 0;

            //temporary variable used to compensate for
            //spray tank application.
            int tempEip = 0;

            // Each day rebuilds its window from integrationStartDateIndex, which persists and only
            // moves forward or is reset by kill, freeze, spray or cold events.
            for (int i = 0; i < Records.Count; i++)
            {
                // Petal fall is checked before bloom so a petal fall record never opens the
                // window.
                if (Records[i].Phenology == Phenology.PetalFall ||
                    Records[i].Phenology == Phenology.PostBloom)
                {
                    petalFallHasBeenReached = true;
                }
                else if (!windowIndexSet
                         && Records[i].Phenology == Phenology.Bloom)
                {
                    //set the integration start date
                    //to the start of flower petal hanging/bloom.
                    integrationStartDateIndex = i;
                    windowIndexSet = true;
                }

                //do not accumulate if we haven't reach bloom.
                if(!windowIndexSet)
                {
                    EIP[i] = 0;
                    continue;
                }

                //don't show EIP past petal fall
                if(petalFallHasBeenReached)
                {
                    EIP[i] = 0;
                    continue;
                }


                double degreeDaysAccumulated = 0;
                // Sums degree days of the window days before today; today itself is excluded. An
                // empty range leaves the sum at 0.
                for(int j = integrationStartDateIndex; j < i; j++)
                {
                    degreeDaysAccumulated += DegreeDaysPerDay[j].DegDaysF;
                }

                //output something for display / debugging
                Records[i].EipNotes.Add(
                    "Daily DD over " 
                    + EIP_WINDOW_TEMP_LOW.DegF
                    + " = " + DegreeDaysPerDay[i].DegDaysF + "."
                    );


                //this is the "inversion" of the EIP 100-50 window
                //that integrates 80 DD (F), while the EIP hours
                //are from 40 - 90s.
                while (degreeDaysAccumulated >= DD_INTEGRATION_WINDOW.DegDaysF)
                {
                    string msg = "EIP Window >= " +
                        DD_INTEGRATION_WINDOW.DegDaysF + "DD " +
                        "- reduced from " + degreeDaysAccumulated.ToString("0.0");

                    // The sum only covers days before i, so the start index cannot pass i while
                    // the sum is positive, which keeps the index within the list.
                    degreeDaysAccumulated -= DegreeDaysPerDay[integrationStartDateIndex].DegDaysF;
                    integrationStartDateIndex++;

                    msg += " to "
                        + degreeDaysAccumulated.ToString("0.0")
                        + ". Window moved to "
                        + Records[integrationStartDateIndex].Date.ToString("M/d")
                        + ".";
                    Records[i].EipNotes.Add(msg);
                }

                //if the temperature has hit the blossom killing temperature,
                //move the integration window to the next day.
                if (Records[i].MinimumTemperature <= BLOSSOM_KILL_TEMP)
                {
                    //window is definitely reset
                    integrationStartDateIndex = i + 1;
                    // Clamped to the last record so the date lookup below stays in range on the
                    // final day.
                    if (integrationStartDateIndex >= Records.Count)
                    {
                        integrationStartDateIndex = Records.Count - 1;
                    }
                    Records[i].EipNotes.Add("Window moved to " +
                                            Records[integrationStartDateIndex].Date.ToString("M/d") +
                                            " due to temp <= 24 F.");
                }

                // Recomputed because the kill check may have moved the start; if the start is now
                // after i, the loop does not run and the sum stays 0.
                double accumDD = 0d;
                for (int j = integrationStartDateIndex; j < i; j++)
                {
                    accumDD += DegreeDaysPerDay[j].DegDaysF;

                    Records[i].EipNotes.Add("+" + DegreeDaysPerDay[j].DegDaysF);
                }

                Records[i].EipNotes.Add("Accumulated DD over " + EIP_WINDOW_TEMP_LOW.DegF +
                                        " is " + accumDD + " since " + Records[integrationStartDateIndex].Date.ToString("M/d") + ".");



                //build a new heat clock
                IHeatClock heatClock =
                    Context.HeatClock.GetHeatClock(EIP_TEMP_LOW, EIP_TEMP_HIGH);

                //flag to tell if data has been spray applied earlier.
                bool sprayDataAccumulated = false;

                // The window includes today. If the start index was moved past i, no iteration
                // runs and the day's EIP stays 0.
                eip = 0;
                tempEip = 0;
                for (int j = integrationStartDateIndex; j <= i; j++)
                {
                    //track each day as
                    heatClock.Add(Records[j].MinimumTemperature,
                                  Records[j].MaximumTemperature);


                    // Recomputed after every day's Add, so only the value after the last window
                    // day (today) is kept, plus any adjustments made on that day.
                    eip = PercentIndexer.CalculateHours(heatClock.GetDegreeDaysOverThreshold(), EIP_DH_THRESHOLD);

                    Records[i].EipNotes.Add("DH is " + heatClock.GetDegreeDaysOverThreshold().DegHoursF.ToString("0.0") + " up to " + Records[j].Date.ToString("M/d") + " before negative adjustments.");

                    //compensate for spray on the last day.
                    if (Records[j].SprayApplied && j == i && SPRAY_EFFECTIVENESS > 0)
                    {
                        // With 100% effectiveness this scales the day's EIP to 0; 50% halves it,
                        // rounded.
                        eip = (int)Math.Round(eip * (1 - SPRAY_EFFECTIVENESS / 100.0));
                    }

                    //compare for spray yesterday
                    if (integrationStartDateIndex > 0 && Records[integrationStartDateIndex - 1].SprayApplied && SPRAY_EFFECTIVENESS > 0)
                    {
                        // Writes the note only once per outer day, even though the check repeats
                        // for every window day.
                        if (!sprayDataAccumulated)
                        {
                            Records[i].EipNotes.Add("Data with Spray was used with " + SPRAY_EFFECTIVENESS + "% " +
                                                    "efficacy from " + Records[integrationStartDateIndex - 1].Date.ToString("M/d") + ".");
                        }

                        sprayDataAccumulated = true;
                        tempEip = EIP[integrationStartDateIndex - 1];
                    }
                    else
                    {
                        tempEip = 0;
                    }

                    //spray option to reset accumulation to next day.
                    if (Records[j].SprayApplied && j == i && SPRAY_EFFECTIVENESS > 0)
                    {
                        // A spray today moves the next day's window start to tomorrow; it also
                        // changes the start index used by the carry-over check in later iterations
                        // of this loop.
                        integrationStartDateIndex = i + 1;
                        if (integrationStartDateIndex >= Records.Count)
                        {
                            integrationStartDateIndex = Records.Count - 1;
                        }

                        Records[i].EipNotes.Add("Spray was used with " + SPRAY_EFFECTIVENESS + "% " +
                                                "efficacy on " + Records[i].Date.ToString("M/d") + ".");
                    }

                    //undocumented feature, skip all EIP discounting if the
                    //EIP is above its threshold - added 3/24/2014 with fix for issue #112
                    if (eip >= EIP_INDEX_THRESHOLD)
                    {
                        Records[i].EipNotes.Add("EIP threshold was met (" + EIP_INDEX_THRESHOLD + ") - not making negative adjustments.");
                    }
                    else
                    {
                        //EIP cold day discount
                        //if the current day is less than the threshold then
                        //reduce EIP by a third or a half based on how many
                        //days the low temperature has been encountered.
                        if (Records[j].MaximumTemperature <= COLD_DAY_TEMP)
                        {
                            EIP_DISCOUNT_TEMP_DAYS++;
                        }
                        else
                        {
                            //Temperatures of or below 65° F result in the reduction
                            //of accumulated Degree Hours by 1/3 on the first day
                            //and by 1/2 on the second day, unless bloom is over,
                            //in which case no adjustment is made (see 9e below).
                            EIP_DISCOUNT_TEMP_DAYS = 0;
                        }

                        //reduce by 1/3 on 1st day <= COLD_DAY_TEMP
                        //reduce by 1/2 on 2nd day <= COLD_DAY_TEMP
                        if (EIP_DISCOUNT_TEMP_DAYS == 1)
                        {
                            double oldDH = heatClock.GetDegreeDaysOverThreshold().DegHoursF;
                            heatClock.ReduceByOneThird();
                            double eipReduction = Math.Ceiling(eip * .66);
                            eip = (int)Math.Round(eipReduction);
                            
                            Records[i].EipNotes.Add("DH reduced by 1/3 from " + oldDH.ToString("0.0") +
                                                    " to " + heatClock.GetDegreeDaysOverThreshold().DegHoursF.ToString("0.0") + " due to " +
                                                    "1st day <= " + COLD_DAY_TEMP.DegF + " F.");
                        }
                        else if (EIP_DISCOUNT_TEMP_DAYS == 2)
                        {
                            double oldDH = heatClock.GetDegreeDaysOverThreshold().DegHoursF;
                            heatClock.ReduceByHalf();
                            double eipReduction = Math.Ceiling(eip * .5);
                            eip = (int)Math.Round(eipReduction);

                            Records[i].EipNotes.Add("DH reduced by 1/2 from " + oldDH.ToString("0.0") +
                                                    " to " + heatClock.GetDegreeDaysOverThreshold().DegHoursF.ToString("0.0") + " due to " +
                                                    "2nd day <= " + COLD_DAY_TEMP.DegF + " F.");
                        }
                        else if (EIP_DISCOUNT_TEMP_DAYS > 2)
                        {
                            // A third cold day in a row clears all accumulation and moves the
                            // window start to today.
                            heatClock.Reset();
                            eip = 0;

                            //assume that the window is reset to this day if the temperature
                            //is below the low threshold for 2 days.
                            integrationStartDateIndex = i;
                            Records[i].EipNotes.Add("DH set to " + heatClock.GetDegreeDaysOverThreshold().DegHoursF.ToString("0.0") + ", window moved to " + Records[integrationStartDateIndex].Date.ToString("M/d") +
                                                    " due to <= " + COLD_DAY_TEMP.DegF + " F.");
                        }

                        //reset EIP when temps are below freezing.
                        if (Records[i].MinimumTemperature < FREEZE_DAY_TEMP)
                        {
                            heatClock.Reset();
                            eip = 0;

                            // Moves the start to tomorrow when one exists; on the last record it
                            // stays on today to keep the index in range.
                            if (Records.Count - 1 >= i + 1)
                            {
                                integrationStartDateIndex = i + 1;
                            }
                            else
                            {
                                integrationStartDateIndex = i;
                            }

                            Records[i].EipNotes.Add("DH set to " + heatClock.GetDegreeDaysOverThreshold().DegHoursF.ToString("0.0") +
                                                    " due to freezing temp < " + FREEZE_DAY_TEMP.DegF + "; window moved to " + Records[integrationStartDateIndex].Date.ToString("M/d") + ".");

                        }


                    }


                }

                // Carry-over from a sprayed day before the window is added after all discounts, so
                // it is never reduced by them.
                eip += tempEip;

                /* print out a detailed explanation of how the EIP number is derived
                 * for a given day. - this is useful for manual verification and debugging.
                 * */
                if (Records[i].SprayApplied && SPRAY_EFFECTIVENESS > 0)
                {
                    Records[i].EipNotes.Add("Accumulated DH over " + EIP_TEMP_LOW.DegF + 
                                            " over window is " + heatClock.GetDegreeDaysOverThreshold().DegHoursF +
                                            " before spray discount of " + (2*eip) + " DH since " + Records[integrationStartDateIndex].Date.ToString("M/d") + ".");
                }
                else if (integrationStartDateIndex > 0 && Records[integrationStartDateIndex - 1].SprayApplied && SPRAY_EFFECTIVENESS > 0)
                {
                    Records[i].EipNotes.Add("Accumulated DH over " + EIP_TEMP_LOW.DegF + 
                                            " over window is " + heatClock.GetDegreeDaysOverThreshold().DegHoursF +
                                            " without spray day DH of " + (2*tempEip) + " since " + Records[integrationStartDateIndex].Date.ToString("M/d") + ".");
                }
                else
                {
                    Records[i].EipNotes.Add("Accumulated DH over " + EIP_TEMP_LOW.DegF +
                                            " over window is " + heatClock.GetDegreeDaysOverThreshold().DegHoursF + " since " + Records[integrationStartDateIndex].Date.ToString("M/d") + ".");
                }

                Records[i].EipNotes.Add("EIP is " + eip + ".");
                EIP[i] = eip;

            }

            return EIP;
        }


        /// <summary>
        /// Gets an equal length array of records, that contains
        /// the degree days for a given day.
        /// </summary>
        /// <param name="Records"></param>
        /// <returns></returns>
        private DegreeDay[] GetDailyDegreeDays(List<OutputRecord> Records)
        {
            // Window degree days use the 40 to 90 F window band, not the 65 to 90 F band the heat
            // clock uses for EIP degree hours.
            HeatCalculation calculator = Context.HeatCalc.GetCalculator(EIP_WINDOW_TEMP_LOW, EIP_WINDOW_TEMP_HIGH);

            DegreeDay[] ddArr = new DegreeDay[Records.Count];

            for (int i = 0; i < ddArr.Length; i++)
            {
                double dd = calculator.CalculateDegreeDays(Records[i].MinimumTemperature, Records[i].MaximumTemperature).DegDaysF;
                // Rounded to whole degree days, so window sums and notes use integer values.
                dd = Math.Round(dd);
                ddArr[i] = DegreeDay.InDegF(dd);
            }

            return ddArr;
        }
    }
}
