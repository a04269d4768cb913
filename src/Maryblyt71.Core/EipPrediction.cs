/*
 * Computes a daily EIP index for a season of output records from a window of recent days that
 * opens at the first Bloom record and closes for good at the first PetalFall or PostBloom record.
 * GetDailyDegreeDays computes daily degree days once, and these age the window by trimming its
 * oldest days once their total reaches blossom life. For each day, a new heat clock runs over the
 * window, and the result is discounted for sprays, cold runs, freezes and blossom-killing lows,
 * several of which also move the window start. That start, the cold-day counter and the phenology
 * flags carry from day to day in list order, and each step is written to the record's EipNotes.
 */
using System;
using System.Collections.Generic;

namespace Maryblyt71.Core
{    
    public class EipPrediction
    {
        /// <summary>
        /// Once a scanned day's eip reaches this value, the cold-day and freeze discounts are
        /// skipped for that day, and the cold-day counter is left untouched.
        /// </summary>
        private const int EIP_INDEX_THRESHOLD = 200;

        /// <summary>
        /// A current-day minimum at or below this temperature, 24 F by default, restarts the window
        /// on the following day.
        /// </summary>
        private readonly Temperature BLOSSOM_KILL_TEMP;
        /// <summary>
        /// Days whose maximum is at or below this temperature count toward the run of cold days
        /// that drives the one-third, one-half and reset discounts.
        /// </summary>
        private readonly Temperature COLD_DAY_TEMP;
       
        private readonly ModelContext Context;
        /// <summary>
        /// Blossom life in degree days: the window is trimmed from the front while the degree days
        /// before today reach it, which is 80 by default or 120 for pears.
        /// </summary>
        private readonly DegreeDay DD_INTEGRATION_WINDOW;
        
        //constructor parameters:
        private readonly double EIP_DH_THRESHOLD;
        private readonly Temperature EIP_TEMP_HIGH;
        private readonly Temperature EIP_TEMP_LOW;
        private readonly Temperature EIP_WINDOW_TEMP_HIGH;
        private readonly Temperature EIP_WINDOW_TEMP_LOW;
        /// <summary>
        /// A current-day minimum strictly below this temperature clears the heat clock and restarts
        /// the window on the next day.
        /// </summary>
        private readonly Temperature FREEZE_DAY_TEMP;
        /// <summary>
        /// Read as a percent; a value of zero or less turns off every spray adjustment in Predict.
        /// </summary>
        private readonly double SPRAY_EFFECTIVENESS;

        /// <summary>
        /// Thresholds are read only here, so assigning new values to the ModelThresholds fields
        /// afterwards does not affect this instance; the discount and freeze temperatures become
        /// COLD_DAY_TEMP and FREEZE_DAY_TEMP.
        /// </summary>
        public EipPrediction(
            ModelContext context, ModelThresholds thresholds)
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
        /// Returns one EIP value per record, index-aligned with Records, and appends the reasoning
        /// to each record's EipNotes; it does not assign the records' EIP property.
        /// </summary>
        public int[] Predict(List<OutputRecord> Records)
        {
            // Each slot stays 0 unless the window is open on that day.
            int[] EIP = new int[Records.Count];
            // "number of consecutive cold days"
            int ColdDayCounter = 0;

            // "First predict EIP"
            // "Set the number of consecutive cold days counter to zero""

            DegreeDay[] DegDays = GetDailyDegreeDays(Records);
            //degree day window start index
            int ddIntegrationWindowIndex = 0;
            // Only the first Bloom record sets the window start; later Bloom records do not move
            // it.
            bool windowIndexSet = false;
            // Once set, this flag stays set, so EIP stays 0 for every later record, even if a
            // Bloom code appears again.
            bool petalFallEncountered = false;
            int eip = 0;

            // "negative EIP discount"
            int nEIP = 0;

            for (int i=0; i < Records.Count; i++)
            {
                // Petal fall is tested first, so a PetalFall or PostBloom record never opens the
                // window; if one comes before any Bloom record, every later EIP is 0.
                if (Records[i].Phenology == Phenology.PetalFall || Records[i].Phenology == Phenology.PostBloom)
                    petalFallEncountered = true;
                else if (!windowIndexSet && (Records[i].Phenology == Phenology.Bloom))
                {
                    ddIntegrationWindowIndex = i;
                    windowIndexSet = true;
                }

                if (!windowIndexSet)
                    EIP[i] = 0;
                else if (petalFallEncountered)
                    EIP[i] = 0;
                else
                {
                    //eip components
                    IHeatClock heatClock;

                    //calculate DD over series
                    double DegDaysOverSeries = 0.0;
                    // Sums degree days from the window start up to, but not including, today.
                    for (int j=ddIntegrationWindowIndex; j < i; j++)
                    {
                        DegDaysOverSeries += DegDays[j].DegDaysF;
                    }
                    Records[i].EipNotes.Add("Daily DD over " + EIP_WINDOW_TEMP_LOW.DegF + " = "
                        + DegDays[i].DegDaysF + ".");

                    //degree day integration
                    string completion;
                    // Drops the oldest day while the sum reaches blossom life. For example, with
                    // an 80 DD limit and window days of 30, 30 and 30, the sum of 90 drops to 60
                    // and the start moves one day later.
                    while (DegDaysOverSeries >= DD_INTEGRATION_WINDOW.DegDaysF)
                    {
                        completion = "EIP Window >= " + DD_INTEGRATION_WINDOW.DegDaysF + "DD - reduced from "
                            + DegDaysOverSeries.ToString("0.0");

                        DegDaysOverSeries -= DegDays[ddIntegrationWindowIndex].DegDaysF;
                        ddIntegrationWindowIndex++;

                        completion += " to " + DegDaysOverSeries.ToString("0.0")
                            + ". Window moved to "
                            + Records[ddIntegrationWindowIndex].Date.ToString("M/d") + ".";
                        Records[i].EipNotes.Add(completion);
                    }

                    // Tests today's minimum. The new start can be i + 1, past today, which leaves
                    // the scan below empty; on the last record it is clamped to i instead.
                    if (Records[i].MinimumTemperature <= BLOSSOM_KILL_TEMP)
                    {                        
                        ddIntegrationWindowIndex = i + 1;
                        if (ddIntegrationWindowIndex >= Records.Count)
                            ddIntegrationWindowIndex = Records.Count - 1;
                        Records[i].EipNotes.Add("Window moved to " 
                            + Records[ddIntegrationWindowIndex].Date.ToString("M/d")
                            + " due to temp <= 24 F.");
                    }

                    // This sum is recomputed after the kill check only for the notes; it does not
                    // feed the EIP value.
                    double accumDD = 0d;
                    for (int j = ddIntegrationWindowIndex; j < i; j++)
                    {
                        accumDD += DegDays[j].DegDaysF;
                        Records[i].EipNotes.Add("+" + DegDays[j].DegDaysF.ToString());
                    }
                    Records[i].EipNotes.Add("Accumulated DD over " + EIP_WINDOW_TEMP_LOW.DegF + " is "
                        + accumDD + " since " + Records[ddIntegrationWindowIndex].Date.ToString("M/d") + ".");

                    // A new clock is made every day, so degree hours are accumulated again over
                    // the whole window rather than carried over from the previous day.
                    heatClock = Context.HeatClock.GetHeatClock(EIP_TEMP_LOW, EIP_TEMP_HIGH);
                    bool sprayOccured = false;

                    // If the kill check moved the start past i, the loop does not run and the
                    // day's EIP stays 0.
                    eip = 0;
                    nEIP = 0;
                    // ddIntegrationWindowIndex may change inside this loop. That does not alter j,
                    // but it does change the spray lookup below and the start used by later days.
                    for (int j = ddIntegrationWindowIndex; j <= i; j++)
                    {
                        //add to eip dd/heat clock
                        heatClock.Add(Records[j].MinimumTemperature,
                            Records[j].MaximumTemperature);
                        // eip is recomputed from the clock's running total on each scanned day.
                        // The cold-day discounts also reduce the clock, so their effect carries
                        // into later recomputations, while the spray factor at j == i applies only
                        // to the final one.
                        eip = PercentIndexer.CalculateHours(heatClock.GetDegreeDaysOverThreshold(),
                            EIP_DH_THRESHOLD);
                        Records[i].EipNotes.Add("DH is " + heatClock.GetDegreeDaysOverThreshold().DegHoursF.ToString("0.0")
                            + " up to " + Records[j].Date.ToString("M/d") + " before negative adjustments.");

                        //if planned spray, then adjust for efficacy
                        if (Records[j].SprayApplied && (j == i))
                        {                                                  
                            if (SPRAY_EFFECTIVENESS > 0.0)
                            {
                                // With 80 percent efficacy, an eip of 150 becomes Math.Round(150 *
                                // 0.2) = 30; the default of 100 percent gives 0.
                                eip = (int)Math.Round(eip * (1 - (SPRAY_EFFECTIVENESS / 100.0)));
                            }
                        }

                        //if planned spray in a previous day, then adjust for spray efficacy
                        if (ddIntegrationWindowIndex > 0 && Records[ddIntegrationWindowIndex - 1].SprayApplied)
                        {
                            if (SPRAY_EFFECTIVENESS > 0.0)
                            {
                                // Limits the note to one per record, because this check repeats
                                // for each scanned day.
                                if (!sprayOccured) 
                                    Records[i].EipNotes.Add("Data with Spray was used with " + SPRAY_EFFECTIVENESS
                                       + "% efficacy from "
                                       + Records[ddIntegrationWindowIndex - 1].Date.ToString("M/d") + ".");
                                sprayOccured = true;

                                //see if the day of the previous spray was already calculated, so the new eip can be adjusted
                                //for efficacy during the add below
                                nEIP = EIP[ddIntegrationWindowIndex - 1];
                            } else {
                                nEIP = 0;
                            }
                        }
                        else
                        {
                            nEIP = 0;
                        }

                        //the degree day integration window begins on the next day after
                        //spraying with a set level of efficacy
                        if (Records[j].SprayApplied && (j == i))
                        {                            
                            if (SPRAY_EFFECTIVENESS > 0.0)
                            {
                                // After a spray, the next day's window starts the day after it, so
                                // that scan leaves out the sprayed day and picks up its EIP
                                // through nEIP as long as the start stays just after it; on the
                                // last record the start stays at i.
                                if ((Records.Count - 1) >= (i + 1))
                                    ddIntegrationWindowIndex = i + 1;
                                else
                                    ddIntegrationWindowIndex = i;
                                Records[i].EipNotes.Add("Spray was used with " + SPRAY_EFFECTIVENESS + "% efficacy on "
                                    + Records[i].Date.ToString("M/d") + ".");
                            }
                        }


                        // The comparison is made for each scanned day, so reaching 200 partway
                        // through the window stops discounts only while the value stays at or
                        // above it.
                        if (eip >= EIP_INDEX_THRESHOLD)
                        {
                            Records[i].EipNotes.Add("EIP threshold was met (" + EIP_INDEX_THRESHOLD
                                + ") - not making negative adjustments.");
                        } else {

                            // Tests day j's maximum. ColdDayCounter is declared outside the day
                            // loop and is not reset per day, so each day's rescan of the window
                            // keeps counting from where the previous scan left off.
                            if (Records[j].MaximumTemperature <= COLD_DAY_TEMP)
                            {
                                ColdDayCounter++;
                            } else {
                                ColdDayCounter = 0;
                            }

                            // On the first cold day, an eip of 150 becomes Math.Ceiling(150 *
                            // 0.66) = 99, and the clock loses a third of its degree hours.
                            if (ColdDayCounter == 1)
                            {
                                double oldDH = heatClock.GetDegreeDaysOverThreshold().DegHoursF;
                                heatClock.ReduceByOneThird();
                                eip = (int)Math.Round(Math.Ceiling(eip * 0.66));
                                Records[i].EipNotes.Add("DH reduced by 1/3 from "
                                    + oldDH.ToString("0.0") 
                                    + " to " + heatClock.GetDegreeDaysOverThreshold().DegHoursF.ToString("0.0")
                                    + " due to 1st day <= " + COLD_DAY_TEMP.DegF + " F.");
                            }
                            else if (ColdDayCounter == 2)
                            {
                                // On the second consecutive cold day, 99 becomes
                                // Math.Ceiling(49.5) = 50, and the clock is halved.
                                double oldDH = heatClock.GetDegreeDaysOverThreshold().DegHoursF;
                                heatClock.ReduceByHalf();
                                eip = (int)Math.Round(Math.Ceiling(eip * 0.5));
                                Records[i].EipNotes.Add("DH reduced by 1/2 from "
                                    + oldDH.ToString("0.0")
                                    + " to " + heatClock.GetDegreeDaysOverThreshold().DegHoursF.ToString("0.0")
                                    + " due to 2nd day <= " + COLD_DAY_TEMP.DegF + " F.");
                            }
                            else if (ColdDayCounter > 2)
                            {                            
                                // A third or later consecutive cold day clears the clock and moves
                                // the start to today rather than the next day.
                                heatClock.Reset();
                                eip = 0;
                                ddIntegrationWindowIndex = i;
                                Records[i].EipNotes.Add("DH set to " +
                                    heatClock.GetDegreeDaysOverThreshold().DegHoursF.ToString("0.0")
                                    + ", window moved to "
                                    + Records[ddIntegrationWindowIndex].Date.ToString("M/d")
                                    + " due to <= " + COLD_DAY_TEMP.DegF + " F.");
                            }

                            //freezing day
                            if (Records[i].MinimumTemperature < FREEZE_DAY_TEMP)
                            {                            
                                // Uses today's minimum (record i) rather than day j's, so a
                                // freezing today clears the clock on every scanned day whose eip
                                // is below 200, then sets the start to i + 1, or to i on the last
                                // record.
                                heatClock.Reset();
                                eip = 0;
                                if ((Records.Count - 1) >= (i + 1))
                                    ddIntegrationWindowIndex = i + 1;
                                else
                                    ddIntegrationWindowIndex = i;
                                Records[i].EipNotes.Add("DH set to "
                                    + heatClock.GetDegreeDaysOverThreshold().DegHoursF.ToString("0.0")
                                    + " due to freezing temp < " + FREEZE_DAY_TEMP.DegF 
                                    + "; window moved to "
                                    + Records[ddIntegrationWindowIndex].Date.ToString("M/d")
                                    + ".");
                            }
                        }
                    }
                    // Adds the carried EIP of a spray day just before the window start; when no
                    // such spray applies, nEIP is 0.
                    eip += nEIP;

                    // These branches only choose the wording of the final note; the doubled
                    // figures appear in the text and do not change eip.
                    if (Records[i].SprayApplied && SPRAY_EFFECTIVENESS > 0.0)
                    {
                        Records[i].EipNotes.Add("Accumulated DH over " + EIP_TEMP_LOW.DegF + " over window is "
                            + heatClock.GetDegreeDaysOverThreshold().DegHoursF + " before spray discount of "
                            + 2*eip + " DH since "
                            + Records[ddIntegrationWindowIndex].Date.ToString("M/d")
                            + ".");
                    } else if (ddIntegrationWindowIndex > 0 && Records[ddIntegrationWindowIndex-1].SprayApplied && SPRAY_EFFECTIVENESS > 0.0)
                    {
                        Records[i].EipNotes.Add("Accumulated DH over " + EIP_TEMP_LOW.DegF + " over window is "
                            + heatClock.GetDegreeDaysOverThreshold().DegHoursF + " without spray day DH of "
                            + 2*nEIP + " since "
                            + Records[ddIntegrationWindowIndex].Date.ToString("M/d")
                            + ".");
                    } else {
                        Records[i].EipNotes.Add("Accumulated DH over " + EIP_TEMP_LOW.DegF + " over window is "
                            + heatClock.GetDegreeDaysOverThreshold().DegHoursF + " since "
                            + Records[ddIntegrationWindowIndex].Date.ToString("M/d")
                            + ".");
                    }

                    // "set EIP index to zero if zero, otherwise set it to final EIP value""
                    Records[i].EipNotes.Add("EIP is " + eip + ".");
                    EIP[i] = eip;
                }
            }
            return EIP;
        }

        /// <summary>
        /// Computes each record's degree days once per Predict call, index-aligned with Records.
        /// </summary>
        private DegreeDay[] GetDailyDegreeDays(List<OutputRecord> Records)
        {    
            // Uses the window temperature band (40 to 90 F by default), not the EIP band, and
            // rounds each day with Math.Round, which sends halves to the even integer, so 12.5
            // becomes 12.
            HeatCalculation ddcalc = Context.HeatCalc.GetCalculator(
                EIP_WINDOW_TEMP_LOW, EIP_WINDOW_TEMP_HIGH);
            DegreeDay[] ddArr = new DegreeDay[Records.Count];
            for (int i = 0; i < ddArr.Length; i++)
            {
                double dd = ddcalc.CalculateDegreeDays(
                    Records[i].MinimumTemperature, Records[i].MaximumTemperature).DegDaysF;
                dd = Math.Round(dd);
                ddArr[i] = DegreeDay.InDegF(dd);
            }
            return ddArr;
        }


    }
}
