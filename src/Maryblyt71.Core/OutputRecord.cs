/*
 * Carries one day of model results together with the input weather, plus note lists that the
 * models append to, such as the EipNotes that EipPrediction fills. It repeats InputRecord's frost
 * rule: with a minimum of at most 28 F and an EIP of 100 or more, Trauma is forced to Frost.
 * TraumaOutput and BlossomInfectionRiskFactors are small flag holders whose derived properties OR
 * their inputs together.
 */
using System;
using System.Collections.Generic;

namespace Maryblyt71.Core
{
    public class TraumaOutput
    {
        public bool Frost;
        public bool Hail;
        public bool HighWind;

        public bool TraumaOccurred
        {
            get { return Hail || HighWind || Frost; }
        }
    }

    public class BlossomInfectionRiskFactors
    {
        public RiskLevel Risk;

        public bool BlossomsArePresent;
        public bool CurrentWetnessThresholdMet;
        public bool PreviousWetnessThresholdMet;
        public bool EipIsHigh;
        public bool HighTemperature;

        public bool HighWetness
        {
            get { return CurrentWetnessThresholdMet || PreviousWetnessThresholdMet; }
        }
    }

    public class OutputRecord
    {
        public int RecordId = -1;
        public DateTime Date;
        
        public Temperature MaximumTemperature;
        public Temperature MinimumTemperature
        {
            get { return _minimumTemperature; }
            set
            {
                _minimumTemperature = value;
                // This applies only when EIP was set first; assigning MinimumTemperature before
                // EIP leaves Trauma unchanged until Trauma itself is assigned.
                if (_minimumTemperature <= Temperature.InDegF(28) && EipGreaterThan100)
                    Trauma = Trauma.Frost;
            }
        }

        public bool EipGreaterThan100;

        public int EIP
        {
            get { return _eip; }
            set
            {
                _eip = value;
                // Once EIP is set to 100 or more, the flag stays true even if EIP is later
                // lowered.
                if (_eip >= 100)
                    EipGreaterThan100 = true;
            }
        }

        public int[] BBS;
        public int[] TBS;
        public int SBS;
        public CbsValue CBS;

        public Wetness Wetness;
        
        public Trauma Trauma
        {
            get { return _trauma; }
            set
            {
                if (_minimumTemperature <= Temperature.InDegF(28) && EipGreaterThan100)
                {
                    _trauma = Trauma.Frost;
                }
                else
                    _trauma = value;
            }
        }

        public bool SprayApplied;
        public bool FrostOccurred;
        
        public string Notes;
        public string PhenologyCode;

        public Phenology Phenology
        {
            // PhenologyCode is parsed on every read, so changing the code changes the phenology
            // that EipPrediction sees.
            get { return Parser.ParsePhenology(PhenologyCode); }
        }

        /// <summary>
        /// The lists are created with each record, so models can append to them directly;
        /// BlossomRiskFactors has no initializer and stays null until assigned.
        /// </summary>
        public List<string> GeneratedNotes = new List<string>();
        public List<string> EipNotes = new List<string>();
        public List<string> DebugNotes = new List<string>();
        public TraumaOutput TraumaEvents = new TraumaOutput();
        public BlossomInfectionRiskFactors BlossomRiskFactors;

        public Temperature AverageTemperature;

        private int _eip;
        private Temperature _minimumTemperature;
        private Trauma _trauma;
    }
}
