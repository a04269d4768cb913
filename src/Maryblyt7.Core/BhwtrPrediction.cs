/*
 * Sets blossom risk factors on each day from the first Bloom record up to, but not including, the
 * first PetalFall or PostBloom record. Once petals have fallen, later Bloom records get no
 * factors. Each day in that window counts four yes-or-no factors and maps the count to a risk
 * level. BbsPrediction reads that level to start its clocks.
 */
namespace Maryblyt7.Core
{
   using System.Collections.Generic;

   /// <summary>
   /// Rates the blossom infection risk from the blossom, EIP, temperature and wetness risk factors.
   /// </summary>
   internal class BhwtrPrediction
   {
      private const double HIGH_WETNESS_PREVIOUS_DAY_THRESHOLD_IN = 0.1;
      private const double HIGH_WETNESS_THRESHOLD_IN = 0.01;

      private readonly Temperature INFECTION_THRESHOLD_TEMP;

      /// <summary>
      /// The constructor replaces this initial value with the limit from ModelThresholds.
      /// </summary>
      private readonly int HIGH_EIP_THRESHOLD = 100;

      /// <summary>
      /// Initializes a new instance of the <see cref="BhwtrPrediction"/> class.
      /// </summary>
      public BhwtrPrediction(ModelThresholds thresholds)
      {
         HIGH_EIP_THRESHOLD = thresholds.BhwtrHighEipLimit;
         INFECTION_THRESHOLD_TEMP = thresholds.InfectionTemperatureThreshold;
      }

      public void Predict(List<OutputRecord> outputRecords)
      {
         bool blossomsHavePopped = false;
         bool petalsHaveFallen = false;

         for (int i = 0; i < outputRecords.Count; i++)
         {
            if (outputRecords[i].Phenology == Phenology.Bloom)
            {
               blossomsHavePopped = true;
            }

            if (outputRecords[i].Phenology == Phenology.PetalFall || outputRecords[i].Phenology == Phenology.PostBloom)
            {
               petalsHaveFallen = true;
            }

            if (blossomsHavePopped && !petalsHaveFallen)
            {
               BlossomInfectionRiskFactors riskFactors = new BlossomInfectionRiskFactors();

               // Risk factor 1
               riskFactors.BlossomsArePresent = outputRecords[i].Phenology == Phenology.Bloom;

               // Risk factor 2
               riskFactors.EipIsHigh = outputRecords[i].EIP >= HIGH_EIP_THRESHOLD;

               // Risk factor 3
               riskFactors.HighTemperature = outputRecords[i].AverageTemperature >= INFECTION_THRESHOLD_TEMP;

               // Risk factor 4
               double accumulatedWetness = outputRecords[i].Wetness.Inches;
               double previousDayAccumulatedWetness = 0.0;
               // The first record has no previous day, so its previous wetness counts as 0. The
               // previous day is read even when it lies before the window.
               if (i > 0)
               {
                  previousDayAccumulatedWetness = outputRecords[i - 1].Wetness.Inches;
               }

               riskFactors.CurrentWetnessThresholdMet = accumulatedWetness >= HIGH_WETNESS_THRESHOLD_IN;
               riskFactors.PreviousWetnessThresholdMet = previousDayAccumulatedWetness >= HIGH_WETNESS_PREVIOUS_DAY_THRESHOLD_IN;

               // A spray day counts as wet today, whatever its measured wetness.
               if (outputRecords[i].SprayApplied)
               {
                  riskFactors.CurrentWetnessThresholdMet = true;
               }

               int factorCount = 0;
               if (riskFactors.EipIsHigh) factorCount++;
               if (riskFactors.BlossomsArePresent) factorCount++;
               if (riskFactors.HighTemperature) factorCount++;
               if (riskFactors.HighWetness) factorCount++;

               // Example: blossoms present, EIP at or over the limit, a warm average and high
               // wetness give 4 factors, which is Infection. Three give High, two Medium, and zero
               // or one Low.
               if (factorCount > 3)
               {
                  riskFactors.Risk = RiskLevel.Infection;
               }
               else if (factorCount > 2)
               {
                  riskFactors.Risk = RiskLevel.High;
               }
               else if (factorCount > 1)
               {
                  riskFactors.Risk = RiskLevel.Medium;
               }
               else
               {
                  riskFactors.Risk = RiskLevel.Low;
               }

               outputRecords[i].BlossomRiskFactors = riskFactors;
            }
         }
      }
   }
}
