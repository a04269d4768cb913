/*
 * Runs the full model over a season of daily input records. Each input is copied into an output
 * record, frost is flagged, and after petal fall debug notes record accumulated heat. Then the
 * EIP, BHWTR, BBS, CBS, TBS and SBS predictors run in that order, and each result is stored back
 * into the output records. The order matters because later predictors read fields set earlier: TBS
 * reads EIP and FrostOccurred, and SBS reads BBS and CBS. A single ModelContext carries the
 * degree-day calculation method chosen from the thresholds into every predictor.
 */
using System;
using System.Collections.Generic;
namespace Maryblyt71.Core
{
	public class PredictionModel
	{
		public IList<OutputRecord> GetPredictionOutputs(IList<InputRecord> inputRecords, ModelThresholds thresholds, bool sprayOn)
		{
			if (thresholds == null)
			{
				throw new NullReferenceException("thresholds must not be null");
			}
			ModelContext modelContext = new ModelContext();
			modelContext.SetCalculationMethod(thresholds.DegreeDayCalculationMethod);
			List<OutputRecord> outputRecords = new List<OutputRecord>();
			// These two clocks live for the whole run and accumulate only after petal fall. Their
			// totals feed nothing but DebugNotes.
			IHeatClock clockOver55 = modelContext.HeatClock.GetHeatClock(Temperature.InDegF(55.0), Temperature.InDegF(90.0));
			IHeatClock clockOver40 = modelContext.HeatClock.GetHeatClock(Temperature.InDegF(40.0), Temperature.InDegF(90.0));
			// Once a PetalFall record is seen, this stays true for all later records.
			bool petalFallReached = false;
			foreach (InputRecord inputRecord in inputRecords)
			{
				OutputRecord outputRecord = new OutputRecord();
				outputRecord.RecordId = inputRecord.RecordId;
				// One inverted record aborts the entire run.
				if (inputRecord.MinimumTemperature > inputRecord.MaximumTemperature)
				{
					throw new Exception("tmin must not be greater than tmax");
				}
				outputRecord.AverageTemperature = Temperature.CalculateAverage(inputRecord.MaximumTemperature, inputRecord.MinimumTemperature);
				outputRecord.Date = inputRecord.Date;
				outputRecord.MaximumTemperature = inputRecord.MaximumTemperature;
				outputRecord.MinimumTemperature = inputRecord.MinimumTemperature;
				outputRecord.Notes = inputRecord.Notes;
				outputRecord.PhenologyCode = inputRecord.PhenologyCode;
				if (outputRecord.PhenologyCode != null)
				{
					outputRecord.PhenologyCode = outputRecord.PhenologyCode.ToUpper();
				}
				if (sprayOn)
				{
					outputRecord.SprayApplied = inputRecord.SprayApplied;
				}
				else
				{
					outputRecord.SprayApplied = false;
				}
				outputRecord.Trauma = inputRecord.Trauma;
				outputRecord.Wetness = inputRecord.Wetness;
				// The frost test is inclusive, so exactly 28 °F counts as frost.
				if (outputRecord.MinimumTemperature <= Temperature.InDegF(28.0))
				{
					outputRecord.FrostOccurred = true;
				}
				if (outputRecord.Phenology == Phenology.PetalFall)
				{
					petalFallReached = true;
				}
				if (petalFallReached)
				{
					// A fresh 65 °F clock is created for each record, so the DH>65 note reports
					// that single day only, not a running total.
					IHeatClock clockOver65 = modelContext.HeatClock.GetHeatClock(Temperature.InDegF(65.0), Temperature.InDegF(90.0));
					clockOver65.Add(outputRecord.MinimumTemperature, outputRecord.MaximumTemperature);
					clockOver55.Add(outputRecord.MinimumTemperature, outputRecord.MaximumTemperature);
					clockOver40.Add(outputRecord.MinimumTemperature, outputRecord.MaximumTemperature);
					outputRecord.DebugNotes.Add("Acc DD>55: " + clockOver55.GetDegreeDaysOverThreshold().DegDaysF.ToString("0"));
					outputRecord.DebugNotes.Add("Acc DD>40: " + clockOver40.GetDegreeDaysOverThreshold().DegDaysF.ToString("0"));
					outputRecord.DebugNotes.Add("DH>65: " + clockOver65.GetDegreeDaysOverThreshold().DegHoursF.ToString("0"));
				}
				outputRecords.Add(outputRecord);
			}
			EipPrediction eipPrediction = new EipPrediction(modelContext, thresholds);
			// Values are matched to records by index, and there is one value per record.
			int[] eipValues = eipPrediction.Predict(outputRecords);
			for (int i = 0; i < outputRecords.Count; i++)
			{
				outputRecords[i].EIP = eipValues[i];
			}
			BhwtrPrediction bhwtrPrediction = new BhwtrPrediction(thresholds);
			bhwtrPrediction.Predict(outputRecords);
			BbsPrediction bbsPrediction = new BbsPrediction(modelContext, thresholds);
			List<int[]> bbsValues = bbsPrediction.Predict(outputRecords);
			// inputRecords.Count equals outputRecords.Count because exactly one output was added
			// per input.
			for (int j = 0; j < inputRecords.Count; j++)
			{
				outputRecords[j].BBS = bbsValues[j];
			}
			CbsPrediction cbsPrediction = new CbsPrediction(modelContext, thresholds);
			// CBS is the only predictor fed the raw input records instead of the outputs.
			CbsValue[] cbsValues = cbsPrediction.Predict(inputRecords);
			for (int k = 0; k < inputRecords.Count; k++)
			{
				outputRecords[k].CBS = cbsValues[k];
			}
			TbsPrediction tbsPrediction = new TbsPrediction(modelContext, thresholds);
			List<int[]> tbsValues = tbsPrediction.Predict(outputRecords);
			for (int l = 0; l < inputRecords.Count; l++)
			{
				outputRecords[l].TBS = tbsValues[l];
			}
			SbsPrediction sbsPrediction = new SbsPrediction(modelContext, thresholds);
			// SBS must run after BBS and CBS have been stored, because it scans both fields.
			int[] sbsValues = sbsPrediction.Predict(outputRecords);
			for (int m = 0; m < outputRecords.Count; m++)
			{
				outputRecords[m].SBS = sbsValues[m];
			}
			return outputRecords;
		}
	}
}
