/*
 * Computes a per-record SBS percentage in three phases. First, every record is 0 until the
 * insect-vector clock, which starts at petal fall, reaches its threshold while BBS or CBS has
 * already reached 100. Next, an SBS degree-day clock accumulates from the following record and
 * reports its percent of the threshold until it hits 100. Finally, every record after that is 0
 * again.
 */
using System;
using System.Collections.Generic;
namespace Maryblyt71.Core
{
	public class SbsPrediction
	{
		private readonly ModelContext Context;
		private readonly Temperature INSECT_TEMP_HIGH;
		private readonly Temperature INSECT_TEMP_LOW;
		private readonly DegreeDay INSECT_VECTOR_THRESHOLD;
		private readonly Temperature SBS_TEMP_HIGH;
		private readonly Temperature SBS_TEMP_LOW;
		private readonly DegreeDay SBS_THRESHOLD;
		public SbsPrediction(ModelContext context, ModelThresholds thresholds)
		{
			this.Context = context;
			this.INSECT_VECTOR_THRESHOLD = thresholds.InsectVectorThreshold;
			this.INSECT_TEMP_HIGH = thresholds.InsectTempHigh;
			this.INSECT_TEMP_LOW = thresholds.InsectTempLow;
			this.SBS_TEMP_HIGH = thresholds.SbsTempHigh;
			this.SBS_TEMP_LOW = thresholds.SbsTempLow;
			this.SBS_THRESHOLD = thresholds.SbsDevelopmentThreshold;
		}
		public int[] Predict(List<OutputRecord> Records)
		{
			int[] sbsValues = new int[Records.Count];
			IHeatClock heatClock = this.Context.HeatClock.GetHeatClock(this.INSECT_TEMP_LOW, this.INSECT_TEMP_HIGH);
			bool bbsReached = false;
			bool cbsReached = false;
			bool petalFallReached = false;
			bool insectVectorReady = false;
			int i;
			for (i = 0; i < Records.Count; i++)
			{
				// Only the first BBS entry is checked, and a CBS value counts only when its type
				// is CBS.
				if (Records[i].BBS.Length > 0 && Records[i].BBS[0] >= 100)
				{
					bbsReached = true;
				}
				if (Records[i].CBS.Type == CbsPreditionType.CBS && Records[i].CBS.Value >= 100)
				{
					cbsReached = true;
				}
				if (Records[i].Phenology == Phenology.PetalFall)
				{
					petalFallReached = true;
				}
				if (petalFallReached)
				{
					heatClock.Add(Records[i].MinimumTemperature, Records[i].MaximumTemperature);
					if (heatClock.GetDegreeDaysOverThreshold() >= this.INSECT_VECTOR_THRESHOLD)
					{
						insectVectorReady = true;
					}
				}
				sbsValues[i] = 0;
				if (insectVectorReady && (bbsReached || cbsReached))
				{
					// The break leaves i on the triggering record, which keeps 0. If nothing ever
					// triggers, i ends at Records.Count and both later loops do nothing, so every
					// value is 0.
					break;
				}
			}
			heatClock = this.Context.HeatClock.GetHeatClock(this.SBS_TEMP_LOW, this.SBS_TEMP_HIGH);
			// Accumulation starts the day after the trigger.
			i++;
			for (; i < Records.Count; i++)
			{
				heatClock.Add(Records[i].MinimumTemperature, Records[i].MaximumTemperature);
				sbsValues[i] = PercentIndexer.CalculateDays(heatClock.GetDegreeDaysOverThreshold(), this.SBS_THRESHOLD.DegDaysF);
				// The record that first reaches 100 keeps its value, and the i++ below skips it
				// before zeroing the rest.
				if (sbsValues[i] >= 100)
				{
					break;
				}
			}
			i++;
			for (; i < Records.Count; i++)
			{
				sbsValues[i] = 0;
			}
			return sbsValues;
		}
	}
}
