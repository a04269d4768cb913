/*
 * Runs one season's prediction. It first copies each input record into an output record, then
 * fills in EIP, blossom infection risk, BBS, CBS, TBS and SBS values, each in a separate pass over
 * the full list. The passes must keep this order because later ones read earlier results: TBS
 * reads EIP and FrostOccurred, and SBS reads BBS and CBS. A single ModelContext, set to the
 * thresholds' degree-day method, supplies heat clocks to every pass that takes it.
 */
using System.Collections.Generic;
using System;

namespace Maryblyt7.Core
{
	public class PredictionModel
	{
		public IList<OutputRecord> GetPredictionOutputs(IList<InputRecord> inputRecords, ModelThresholds thresholds, bool sprayOn)
		{
			if (thresholds == null)
			{
				throw new NullReferenceException("thresholds must not be null");
			}
			ModelContext ctx = new ModelContext();
			ctx.SetCalculationMethod(thresholds.DegreeDayCalculationMethod);
			List<OutputRecord> Records = new List<OutputRecord>();
			// These two clocks persist across the whole loop, so their debug notes show running
			// totals from the first green-tip record onward.
			IHeatClock clockOver55 = ctx.HeatClock.GetHeatClock(Temperature.InDegF(55.0), Temperature.InDegF(90.0));
			IHeatClock clockOver40 = ctx.HeatClock.GetHeatClock(Temperature.InDegF(40.0), Temperature.InDegF(90.0));
			bool phenologyOccurred = false;
			foreach (InputRecord inputRecord in inputRecords)
			{
				OutputRecord r = new OutputRecord();
				r.RecordId = inputRecord.RecordId;
				// One record with its minimum above its maximum stops the whole run with an
				// exception.
				if (inputRecord.MinimumTemperature > inputRecord.MaximumTemperature)
				{
					throw new Exception("tmin must not be greater than tmax");
				}
				// Takes the mean of maximum and minimum rounded to 0.1°F; for example, 70 and 45
				// give 57.5.
				r.AverageTemperature = Temperature.CalculateAverage(inputRecord.MaximumTemperature, inputRecord.MinimumTemperature);
				r.Date = inputRecord.Date;
				r.MaximumTemperature = inputRecord.MaximumTemperature;
				r.MinimumTemperature = inputRecord.MinimumTemperature;
				r.Notes = inputRecord.Notes;
				r.PhenologyCode = inputRecord.PhenologyCode;
				if (r.PhenologyCode != null)
				{
					r.PhenologyCode = r.PhenologyCode.ToUpper();
				}
				// When spraying is switched off, every spray flag is cleared, so no later pass
				// sees a spray.
				if (sprayOn)
				{
					r.SprayApplied = inputRecord.SprayApplied;
				}
				else
				{
					r.SprayApplied = false;
				}
				r.Trauma = inputRecord.Trauma;
				r.Wetness = inputRecord.Wetness;
				// Set this now, since the EIP calc can be wrong at this point
				if (r.MinimumTemperature <= Temperature.InDegF(28.0))
				{
					// FrostOccurred is set on any day at or below 28°F. TbsPrediction starts new
					// TBS clocks on this flag.
					r.FrostOccurred = true;
				}
				switch (r.Wetness.Cause)
				{
					case WetnessType.Dew:
						{
							break;
						}
					case WetnessType.Fog:
						{
							break;
						}
					default:
						{
							break;
						}
				}
				// The flag is never cleared, so accumulation continues for every record after the
				// first green-tip record.
				if (r.Phenology == Phenology.GreenTip)
				{
					phenologyOccurred = true;
				}
				if (phenologyOccurred)
				{
					// A fresh 65°F clock is made for each record, so the DH>65 note shows only
					// that day's degree-hours, not a running total.
					IHeatClock clockOver65 = ctx.HeatClock.GetHeatClock(Temperature.InDegF(65.0), Temperature.InDegF(90.0));
					clockOver65.Add(r.MinimumTemperature, r.MaximumTemperature);
					clockOver55.Add(r.MinimumTemperature, r.MaximumTemperature);
					clockOver40.Add(r.MinimumTemperature, r.MaximumTemperature);
					r.DebugNotes.Add("Acc DD>55: " + clockOver55.GetDegreeDaysOverThreshold().DegDaysF.ToString("0"));
					r.DebugNotes.Add("Acc DD>40: " + clockOver40.GetDegreeDaysOverThreshold().DegDaysF.ToString("0"));
					r.DebugNotes.Add("DH>65: " + clockOver65.GetDegreeDaysOverThreshold().DegHoursF.ToString("0"));
				}
				Records.Add(r);
			}
		    EipPrediction eip = new EipPrediction(ctx, thresholds);
			{
				// Each pass returns one value per record in the same order, so index i always
				// refers to the same day.
				int[] eips = eip.Predict(Records);
				for (int i = 0; i < Records.Count; i++)
				{
					Records[i].EIP = eips[i];
				}
				BhwtrPrediction bhwtr = new BhwtrPrediction(thresholds);
				// Predict the Bloom Hazard Warning Trigger infections 
				bhwtr.Predict(Records);
				// Predict the Biofix date for BBS and TBS predictions
				BbsPrediction bcCalcs = new BbsPrediction(ctx, thresholds);
				{
					List<int[]> bbsPrediction = bcCalcs.Predict(Records);
					// Records holds exactly one entry per input record, so indexing by
					// inputRecords.Count lines up.
					for (int i = 0; i < inputRecords.Count; i++)
					{
						Records[i].BBS = bbsPrediction[i];
					}
					// Predict the CBS
					CbsPrediction cbsCalcs = new CbsPrediction(ctx, thresholds);
					{
						// The CBS pass reads the raw input records, not the output records built
						// above.
						CbsValue[] cbsPrediction = cbsCalcs.Predict(inputRecords);
						for (int i = 0; i < inputRecords.Count; i++)
						{
							Records[i].CBS = cbsPrediction[i];
						}
						// Predict the TBS
						TbsPrediction tbsCalcs = new TbsPrediction(ctx, thresholds);
						{
							List<int[]> tbsPrediction = tbsCalcs.Predict(Records);
							for (int i = 0; i < inputRecords.Count; i++)
							{
								Records[i].TBS = tbsPrediction[i];
							}
							// Predit the SBS
							SbsPrediction sbsCalcs = new SbsPrediction(ctx, thresholds);
							{
								int[] sbsPrediction = sbsCalcs.Predict(Records);
								for (int i = 0; i < Records.Count; i++)
								{
									Records[i].SBS = sbsPrediction[i];
								}
								return Records;
							}
						}
					}
				}
			}
		}
	}
}
