/*
 * Tracks blossom blight symptom development for each blossom infection day. Every record whose
 * BlossomRiskFactors, as set by BhwtrPrediction.Predict, reaches the Infection level starts its
 * own heat clock. Each later day adds its temperatures to every live clock. A clock is retired
 * once its value reaches 100.
 */
namespace Maryblyt71.Core
{
   using System.Collections.Generic;

   /// <summary>
   /// Calculate Blossom Blight Symptoms (BBS)
   /// </summary>
   public class BbsPrediction
   {
      // Settings:
      private readonly Temperature BBS_TEMP_HIGH;
      private readonly Temperature BBS_TEMP_LOW;

      private readonly ModelContext Context;
      private readonly DegreeDay SYMPTOM_DEVELOPMENT_THRESHOLD;

      /// <summary>
      /// Initializes a new instance of the <see cref="BbsPrediction"/> class.
      /// </summary>
      public BbsPrediction(ModelContext context, ModelThresholds thresholds)
      {
         SYMPTOM_DEVELOPMENT_THRESHOLD = thresholds.BbsDevelopmentThreshold;
         BBS_TEMP_HIGH = thresholds.BbsTempHigh;
         BBS_TEMP_LOW = thresholds.BbsTempLow;

         Context = context;
      }

      /// <summary>
      /// Row i has one value per clock started before day i, so a clock begun on infection day 3
      /// first appears in row 4. Rows grow in length as infections accumulate, and an empty input
      /// gives an empty list.
      /// </summary>
      public List<int[]> Predict(List<OutputRecord> Records)
      {
         List<int[]> bbsResults = new List<int[]>(Records.Count);
         List<IHeatClock> heatClocks = new List<IHeatClock>();

         for (int i = 0; i < Records.Count; i++)
         {
            int[] dailyResult = new int[heatClocks.Count];

            // Calculate the BBS for yesterday / all heat clocks:
            if (heatClocks.Count > 0)
            {
               foreach (IHeatClock dailyHeatClock in heatClocks)
               {
                  // Retired clocks are left as null entries, so they are skipped here.
                  if (dailyHeatClock != null)
                  {
                     dailyHeatClock.Add(Records[i].MinimumTemperature, Records[i].MaximumTemperature);
                  }
               }

               for (int l = 0; l < heatClocks.Count; l++)
               {
                  if (heatClocks[l] != null)
                  {
                     int daysToInfection = PercentIndexer.CalculateDays(heatClocks[l].GetDegreeDaysOverThreshold(), SYMPTOM_DEVELOPMENT_THRESHOLD.DegDaysF);
                     dailyResult[l] = daysToInfection;

                     if (daysToInfection >= 100)
                     {
                        // Nulling keeps the slot, so every later row keeps the same column for
                        // each clock. The row where the value reached 100 keeps that value, and
                        // every later row shows 0 in that column.
                        heatClocks[l] = null;
                     }
                  }
                  else
                  {
                     dailyResult[l] = 0;
                  }
               }
            }

            bbsResults.Add(dailyResult);

            if (Records[i].BlossomRiskFactors != null)
            {
               if (Records[i].BlossomRiskFactors.Risk == RiskLevel.Infection)
               {
                  heatClocks.Add(Context.HeatClock.GetHeatClock(BBS_TEMP_LOW, BBS_TEMP_HIGH));
               }
            }
         }

         return bbsResults;
      }
   }
}
