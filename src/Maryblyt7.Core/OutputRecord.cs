/*
 * Carries one day's inputs and model results, and collects EIP notes, trauma events, generated
 * notes and debug notes in lists. Setting EIP to 100 or more latches EipGreaterThan100. Once that
 * flag is set, a minimum temperature of 28 F or below forces Frost trauma, both when the minimum
 * is set and whenever Trauma is assigned later.
 */
using System;
using System.Collections.Generic;

namespace Maryblyt7.Core
{
    /// <summary>
    /// An output record contains the results of a prediction made by the
    /// model.
    /// </summary>
    public class OutputRecord
    {
        public int RecordId = -1;

        public DateTime Date;
        public string PhenologyCode;
        public Temperature MaximumTemperature;
        private Temperature _minimumTemperature;
        public Wetness Wetness;
        public bool SprayApplied;
        public string Notes;

        public Temperature AverageTemperature;


        public bool EipGreaterThan100;

        public List<string> EipNotes = new List<string>();
        public TraumaOutput TraumaEvents = new TraumaOutput();

        //output
        public List<string> GeneratedNotes = new List<string>();

        //debug only
        public List<string> DebugNotes = new List<string>();

        public Phenology Phenology
        {
            get
            {
                return Parser.ParsePhenology(PhenologyCode);
            }
        }

        public Temperature MinimumTemperature
        {
            get
            {
                return _minimumTemperature;
            }
            set
            {
                _minimumTemperature = value;

                // The minimum only forces Frost if EIP was already 100 or more when it is set, so
                // the order of assignments matters.
                if(_minimumTemperature <= Temperature.InDegF(28) && EipGreaterThan100)
                {
                    Trauma = Core.Trauma.Frost;
                }
            }
        }

        private Trauma _trauma;
        public Trauma Trauma
        {
            get
            {
                return _trauma;
            }
            set
            {
                // Any value assigned while the frost condition holds is replaced by Frost, so
                // Frost can't be cleared by assignment.
                if (_minimumTemperature <= Temperature.InDegF(28) && EipGreaterThan100)
                {
                    _trauma = Core.Trauma.Frost;
                    return;
                }

                _trauma = value;
            }
        }

        public bool FrostOccurred;
        public int EIP
        {
            get
            {
                return _eip;
            }
            set
            {
                _eip = value;

                // The flag is only ever set to true here; lowering EIP afterwards doesn't clear
                // it.
                if (_eip >= 100)
                {
                    EipGreaterThan100 = true;
                }
            }
        }
        private int _eip;

        public int[] BBS;
        public CbsValue CBS;
        public int SBS;
	    public int[] TBS;

        public BlossomInfectionRiskFactors BlossomRiskFactors;
    }
}
