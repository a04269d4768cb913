/*
 * Produces, for each record, a row of percentages with one entry for each TBS heat clock started
 * so far. During bloom, a clock starts on a frost or trauma day whose EIP is at least 100. After
 * petal fall or post-bloom, a clock starts on such a day if EIP reached 100 at some point during
 * bloom. Each clock accumulates over the TBS thresholds and drops out once it reaches 100%.
 */
using System.Collections.Generic;

namespace Maryblyt7.Core
{
	public class TbsPrediction
	{
		readonly Temperature TBS_TEMP_HIGH;
		readonly Temperature TBS_TEMP_LOW;
		readonly double DEGREE_DAY_THRESHOLD;

		readonly ModelContext Context;

		public TbsPrediction(ModelContext context, ModelThresholds thresholds)
		{
			Context = context;
			TBS_TEMP_HIGH = thresholds.TbsTempHigh;
			TBS_TEMP_LOW = thresholds.TbsTempLow;
			
			DEGREE_DAY_THRESHOLD = thresholds.TbsDevelopmentThreshold.DegDaysF;
		}

		public List<int[]> Predict(List<OutputRecord> Records)
		{
			// Copies each record's Trauma value into its TraumaEvents flags before the loop reads
			// TraumaEvents.TraumaOccurred.
			ProcessTraumaEvents(Records);
			List<int[]> dataSet = new List<int[]>(Records.Count);
			// A finished clock becomes null instead of being removed, so column j always belongs
			// to clock j, and rows grow as clocks are added.
			List<IHeatClock> clocksTBS = new List<IHeatClock>();
			// o Isolate TBS stuff
			bool bloomInitiationOccurred = false;
			bool postBloomOccurred = false;
			bool EIPReached = false;
			for (int i = 0; i < Records.Count; i++)
			{
				OutputRecord r = Records[i];
				// Wait until BI/Bloom has ocurred before we start generating TBS's
				if (r.Phenology == Phenology.Bloom)
				{
					bloomInitiationOccurred = true;
				}
				else if (r.Phenology == Phenology.PetalFall
					|| r.Phenology == Phenology.PostBloom)
				{
					postBloomOccurred = true;
				}
				// advance existing clocks
				foreach (IHeatClock clock in clocksTBS)
				{
					if (clock != null)
					{
						clock.Add(r.MinimumTemperature, r.MaximumTemperature);
					}
				}
				// Wait until BI/Bloom has ocurred before we start generating TBS's
				if (bloomInitiationOccurred && (!postBloomOccurred))
				{
					// EIPReached stays true for the rest of the season, including after bloom
					// ends.
					if (r.EIP >= 100)
					{
						EIPReached = true;
					}
					// Here EIP must be at least 100 on the same record as the frost or trauma.
					if ((r.EIP >= 100 && r.FrostOccurred) || (r.EIP >= 100 && r.TraumaEvents.TraumaOccurred))
					{
						clocksTBS.Add(Context.HeatClock.GetHeatClock(TBS_TEMP_LOW, TBS_TEMP_HIGH));
					}
					// The 28 F check repeats the FrostOccurred test, so it only runs when the test
					// above started no clock, and a frost day adds one clock, not two.
					else if (r.MinimumTemperature.DegF <= 28.0)
					{						
						if (EIPReached)
						{
							clocksTBS.Add(Context.HeatClock.GetHeatClock(TBS_TEMP_LOW, TBS_TEMP_HIGH));
						}
					}
				}
				else if (postBloomOccurred)
				{
					if ((EIPReached && r.FrostOccurred) || (EIPReached && r.TraumaEvents.TraumaOccurred))
					{
						clocksTBS.Add(Context.HeatClock.GetHeatClock(TBS_TEMP_LOW, TBS_TEMP_HIGH));
					}
				}
				{
					int[] values = new int[clocksTBS.Count];
					for (int j = 0; j < clocksTBS.Count; j++)
					{
						if (clocksTBS[j] != null)
						{
							values[j] = PercentIndexer.CalculateDays(clocksTBS[j].GetDegreeDaysOverThreshold(), DEGREE_DAY_THRESHOLD);
							// The record where a clock crosses 100 still shows its value, for
							// example 104; later rows show 0 in that column.
							if (values[j] >= 100)
							{
								clocksTBS[j] = null;
							}
						}
						else
						{
							values[j] = 0;
						}
					}
					dataSet.Add(values);
				}
			}
			return dataSet;
		}

		private static void ProcessTraumaEvents(List<OutputRecord> Records)
		{
			foreach (OutputRecord rec in Records)
			{
				if (rec.Trauma == Trauma.Hail)
				{
					rec.TraumaEvents.Hail = true;
				}
				if (rec.Trauma == Trauma.Wind)
				{
					rec.TraumaEvents.HighWind = true;
				}
				if (rec.Trauma == Trauma.Frost)
				{
					rec.TraumaEvents.Frost = true;
				}
			}
		}
	}
}
