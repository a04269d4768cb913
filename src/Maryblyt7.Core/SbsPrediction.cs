using System.Collections.Generic;

namespace Maryblyt7.Core
{
	public class SbsPrediction
	{
		readonly DegreeDay INSECT_VECTOR_THRESHOLD;
		readonly Temperature INSECT_TEMP_HIGH;
		readonly Temperature INSECT_TEMP_LOW;

		readonly Temperature SBS_TEMP_HIGH;
		readonly Temperature SBS_TEMP_LOW;
		readonly DegreeDay SBS_THRESHOLD;

		readonly ModelContext Context;

		public SbsPrediction(ModelContext context, ModelThresholds thresholds)
		{
			Context = context;

			INSECT_VECTOR_THRESHOLD = thresholds.InsectVectorThreshold;
			INSECT_TEMP_HIGH = thresholds.InsectTempHigh;
			INSECT_TEMP_LOW = thresholds.InsectTempLow;

			SBS_TEMP_HIGH = thresholds.SbsTempHigh;
			SBS_TEMP_LOW = thresholds.SbsTempLow;
			SBS_THRESHOLD = thresholds.SbsDevelopmentThreshold;
		}

		/// <summary>
		/// Runs in three phases. First it returns 0 until insect degree days pass their threshold
		/// after green tip, and until a blossom (BBS) or canker (CBS) symptom has reached 100. Then
		/// it accumulates sapburn heat from the following day until the value reaches 100. After
		/// that it returns 0.
		/// </summary>
		public int[] Predict(List<OutputRecord> Records)
		{
			int[] result = new int[Records.Count];
			// o Isolate insect vector stuff
			bool blossomIsPresent = false;
			bool infectionPeriodOccurred = false;
			bool phenologyOccurred = false;
			bool insectPredictionOn = false;

			IHeatClock insectVectorHeatClock = Context.HeatClock.GetHeatClock(INSECT_TEMP_LOW, INSECT_TEMP_HIGH);

			// o Compute the insect vector accumulation if we're dealing with developmental conditions
			//   created by an insect vector and close the gate only when sufficient development has occurred.
			int i = 0;
			for (; i < Records.Count; i++)
			{
				// Check for a BS from the BBS calcs
				if (Records[i].BBS.Length > 0 && Records[i].BBS[0] >= 100.0)
				{
					blossomIsPresent = true;
				}
				// Check for the earlier of the CBS/CMS from the CBS calcs
				if (Records[i].CBS.Type == CbsPreditionType.CBS && Records[i].CBS.Value >= 100)
				{
					infectionPeriodOccurred = true;
				}
				if (Records[i].Phenology == Phenology.GreenTip)
				{
					phenologyOccurred = true;
				}
				if (phenologyOccurred)
				{
					insectVectorHeatClock.Add(Records[i].MinimumTemperature, Records[i].MaximumTemperature);
					if (insectVectorHeatClock.GetDegreeDaysOverThreshold() >= INSECT_VECTOR_THRESHOLD)
					{
						insectPredictionOn = true;
					}
				}
				result[i] = 0;
				if (insectPredictionOn && (blossomIsPresent || infectionPeriodOccurred))
				{
					break;
				}
			}
			// o Compute the sapburn heat accumulation
			IHeatClock sbsHeatClock = Context.HeatClock.GetHeatClock(SBS_TEMP_LOW, SBS_TEMP_HIGH);
			// Skips past the day that closed the gate. That day keeps 0, and accumulation starts
			// the next day.
			i++;
			for (; i < Records.Count; i++)
			{
				sbsHeatClock.Add(Records[i].MinimumTemperature, Records[i].MaximumTemperature);
				result[i] = PercentIndexer.CalculateDays(sbsHeatClock.GetDegreeDaysOverThreshold(), SBS_THRESHOLD.DegDaysF);
				if (result[i] >= 100)
				{
					break;
				}
			}
			// return the remaining records with empty values for the rest of the dataset
			i++;
			for (; i < Records.Count; i++)
			{
				result[i] = 0;
			}
			return result;
		}
	}
}
