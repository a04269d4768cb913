namespace Maryblyt71.Core
{
   using System.Collections.Generic;

   /// <summary>
   /// Calculate Canker Blight Symptoms (CBS)
   /// </summary>
   public class CbsPrediction
   {
      // Settings:
      private readonly Temperature CBS_TEMP_HIGH;
      private readonly Temperature CBS_TEMP_LOW;
      private readonly double CBS_THRESHOLD;
      private readonly Temperature CMS_TEMP_HIGH;
      private readonly Temperature CMS_TEMP_LOW;
      private readonly double CMS_THRESHOLD;

      private readonly ModelContext Context;

      /// <summary>
      /// Initializes a new instance of the <see cref="CbsPrediction"/> class.
      /// </summary>
      /// <param name="context">The context.</param>
      public CbsPrediction(ModelContext context, ModelThresholds thresholds)
      {
         Context = context;

         CMS_TEMP_HIGH = thresholds.CmsTempHigh;
         CMS_TEMP_LOW = thresholds.CmsTempLow;
         CBS_TEMP_HIGH = thresholds.CbsTempHigh;
         CBS_TEMP_LOW = thresholds.CbsTempLow;

         CMS_THRESHOLD = thresholds.CmsSymptomThreshold.DegDaysF;
         CBS_THRESHOLD = thresholds.CbsSymptomThreshold.DegDaysF;
      }

      /// <summary>
      /// Predicts the specified records.
      /// </summary>
      /// <param name="Records">The records.</param>
      /// <returns></returns>
      public CbsValue[] Predict(IList<InputRecord> Records)
      {
         // Until the first GreenTip record, days are CMS with value 0 and no heat is counted.
         bool greenTipReached = false;

         // CbsValue is written through the array element, so each entry starts with default Type
         // and Value.
         CbsValue[] cbsResults = new CbsValue[Records.Count];

         IHeatClock cmsHeatClock = Context.HeatClock.GetHeatClock(CMS_TEMP_LOW, CMS_TEMP_HIGH);
         int i = 0;
         int daysToCankers;
         // The index i is declared outside the loops so each later phase continues from where the
         // last one stopped.
         for (; i < Records.Count; i++)
         {
            if (Records[i].Phenology == Phenology.GreenTip)
            {
               greenTipReached = true;
            }

            if (greenTipReached == false)
            {
               cbsResults[i].Type = CbsPreditionType.CMS;
               cbsResults[i].Value = 0;
            }
            else
            {
               cmsHeatClock.Add(Records[i].MinimumTemperature, Records[i].MaximumTemperature);
               daysToCankers = PercentIndexer.CalculateDays(cmsHeatClock.GetDegreeDaysOverThreshold(), CMS_THRESHOLD);

               cbsResults[i].Type = CbsPreditionType.CMS;
               cbsResults[i].Value = daysToCankers;

               // When CMS reaches 100 on day i, the CBS phase starts on day i+1. If the loop ends
               // without reaching 100, i equals Count and the later loops do nothing.
               if (daysToCankers >= 100)
               {
                  // Don't calculate for the remaining days:
                  break;
               }
            }
         }

         // The rest of the season is CBS predictions

         IHeatClock cbsHeatClock = Context.HeatClock.GetHeatClock(CBS_TEMP_LOW, CBS_TEMP_HIGH);
         // This step moves past the day that reached 100. Without it, that day's CMS value would
         // be overwritten by CBS.
         i++; // move into the next day
         for (; i < Records.Count; i++)
         {
            cbsHeatClock.Add(Records[i].MinimumTemperature, Records[i].MaximumTemperature);
            daysToCankers = PercentIndexer.CalculateDays(cbsHeatClock.GetDegreeDaysOverThreshold(), CBS_THRESHOLD);

            cbsResults[i].Type = CbsPreditionType.CBS;
            cbsResults[i].Value = daysToCankers;

            if (daysToCankers >= 100)
            {
               // Don't calculate for the remaining days:
               break;
            }
         }

         // Fill in any remaining days with 0
         i++;
         // Days after CBS reaches 100 are reported as CBS with value 0.
         for (; i < Records.Count; i++)
         {
            cbsResults[i].Type = CbsPreditionType.CBS;
            cbsResults[i].Value = 0;
         }

         return cbsResults;
      }
   }
}
