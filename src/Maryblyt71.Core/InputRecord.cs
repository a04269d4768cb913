/*
 * Holds one day of weather input, as read by the file readers and written by FileWriter. Setting
 * MinimumTemperature or Trauma forces Trauma to Frost when the minimum is at most 28 F and
 * EipGreaterThan100 is set. The result therefore depends on assignment order: the rule applies
 * only if EIP was assigned before those setters run.
 */
using System;

namespace Maryblyt71.Core
{
    public class InputRecord
    {
        public DateTime Date;
        /// <summary>
        /// Stays -1 until a reader assigns it.
        /// </summary>
        public int RecordId = -1;
        
        public Temperature MaximumTemperature;
        public Temperature MinimumTemperature 
        { 
            get { return _minimumTemperature; }
            set
            {
                _minimumTemperature = value;
                if (_minimumTemperature <= Temperature.InDegF(28) && EipGreaterThan100)
                    Trauma = Trauma.Frost;
            }
        }

        public bool EipGreaterThan100;

        public string EIP
        {
            get { return _eip; }
            set
            {
                _eip = value;
                try
                {
                    // A numeric EIP of 100 or more sets the flag; nothing here clears it, and
                    // non-numeric text leaves it unchanged.
                    int val = Int32.Parse(_eip);
                    if (val >= 100)
                        EipGreaterThan100 = true;
                }
                catch
                {
                    // could be "F" or "H"?
                }
            }
        }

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
        public string Notes;
        public string PhenologyCode;

        public Phenology Phenology
        {
            get { return Parser.ParsePhenology(PhenologyCode); }
        }

        private string _eip;
        private Temperature _minimumTemperature;
        private Trauma _trauma;
    }
}
