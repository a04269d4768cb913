/*
 * Tracks several TBS clocks at once. Each qualifying day starts a new clock, and every open clock
 * accumulates each following day's temperatures. Each record gets an array with one percentage per
 * clock started so far. A clock that reaches 100% is replaced by null and reports 0 from then on.
 * Trauma input is first copied into TraumaEvents flags.
 */
using System;
using System.Collections.Generic;
namespace Maryblyt71.Core
{
	public class TbsPrediction
	{
		private readonly ModelContext Context;
		private readonly double DEGREE_DAY_THRESHOLD;
		private readonly Temperature TBS_TEMP_HIGH;
		private readonly Temperature TBS_TEMP_LOW;
		public TbsPrediction(ModelContext context, ModelThresholds thresholds)
		{
			this.Context = context;
			this.TBS_TEMP_HIGH = thresholds.TbsTempHigh;
			this.TBS_TEMP_LOW = thresholds.TbsTempLow;
			this.DEGREE_DAY_THRESHOLD = thresholds.TbsDevelopmentThreshold.DegDaysF;
		}
		public List<int[]> Predict(List<OutputRecord> Records)
		{
			TbsPrediction.ProcessTraumaEvents(Records);
			List<int[]> result = new List<int[]>(Records.Count);
			List<IHeatClock> heatClocks = new List<IHeatClock>();
			bool bloomStarted = false;
			bool bloomEnded = false;
			bool eipReached = false;
			for (int i = 0; i < Records.Count; i++)
			{
				OutputRecord outputRecord = Records[i];
				if (outputRecord.Phenology == Phenology.Bloom)
				{
					bloomStarted = true;
				}
				else if (outputRecord.Phenology == Phenology.PetalFall || outputRecord.Phenology == Phenology.PostBloom)
				{
					bloomEnded = true;
				}
				// Existing clocks take today's temperatures before any new clock is added, so a
				// clock started today begins accumulating tomorrow.
				foreach (IHeatClock current in heatClocks)
				{
					if (current != null)
					{
						current.Add(outputRecord.MinimumTemperature, outputRecord.MaximumTemperature);
					}
				}
				// During bloom, meaning after a Bloom record and before PetalFall or PostBloom, a
				// clock starts in two cases. One is when today's EIP is at least 100 and there is
				// frost or trauma. The other is when tmin is at or below 28 °F and EIP has reached
				// 100 at some point during bloom.
				if (bloomStarted && !bloomEnded)
				{
					if (outputRecord.EIP >= 100)
					{
						eipReached = true;
					}
					if ((outputRecord.EIP >= 100 && outputRecord.FrostOccurred) || (outputRecord.EIP >= 100 && outputRecord.TraumaEvents.TraumaOccurred))
					{
						heatClocks.Add(this.Context.HeatClock.GetHeatClock(this.TBS_TEMP_LOW, this.TBS_TEMP_HIGH));
					}
					else if (outputRecord.MinimumTemperature.DegF <= 28.0 && eipReached)
					{
						heatClocks.Add(this.Context.HeatClock.GetHeatClock(this.TBS_TEMP_LOW, this.TBS_TEMP_HIGH));
					}
				}
				else if (bloomEnded && ((eipReached && outputRecord.FrostOccurred) || (eipReached && outputRecord.TraumaEvents.TraumaOccurred)))
				{
					heatClocks.Add(this.Context.HeatClock.GetHeatClock(this.TBS_TEMP_LOW, this.TBS_TEMP_HIGH));
				}
				// Arrays grow over the season. For example, once two clocks exist, every later
				// record carries two entries, including a 0 for any finished clock.
				int[] percentages = new int[heatClocks.Count];
				for (int j = 0; j < heatClocks.Count; j++)
				{
					if (heatClocks[j] != null)
					{
						percentages[j] = PercentIndexer.CalculateDays(heatClocks[j].GetDegreeDaysOverThreshold(), this.DEGREE_DAY_THRESHOLD);
						if (percentages[j] >= 100)
						{
							// The record where a clock reaches 100 keeps that value, and nulling
							// the clock stops any further accumulation.
							heatClocks[j] = null;
						}
					}
					else
					{
						percentages[j] = 0;
					}
				}
				result.Add(percentages);
			}
			return result;
		}
		/// <summary>
		/// Hail, Wind and Frost each set their own flag. Any other value leaves the flags
		/// unchanged.
		/// </summary>
		private static void ProcessTraumaEvents(List<OutputRecord> Records)
		{
			foreach (OutputRecord current in Records)
			{
				if (current.Trauma == Trauma.Hail)
				{
					current.TraumaEvents.Hail = true;
				}
				if (current.Trauma == Trauma.Wind)
				{
					current.TraumaEvents.HighWind = true;
				}
				if (current.Trauma == Trauma.Frost)
				{
					current.TraumaEvents.Frost = true;
				}
			}
		}
	}
}
