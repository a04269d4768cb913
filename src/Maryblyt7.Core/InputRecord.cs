using System;

namespace Maryblyt7.Core
{
    /// <summary>
    /// An input record represents a record of input within the model.
    /// </summary>
    public class InputRecord
    {
        public int RecordId = -1;

        /// <summary>
        /// Gets the phenology for this input record.
        /// </summary>
        public Phenology Phenology
        {
            get
            {
                return Parser.ParsePhenology(PhenologyCode);
            }
        }

        //main properties
        public DateTime Date;
        public string PhenologyCode;
        public Temperature MaximumTemperature;
        private Temperature _minimumTemperature;
        public Temperature MinimumTemperature
        {
            get
            {
                return _minimumTemperature;
            }
            set
            {
                _minimumTemperature = value;

                //version 5.5 bug fix:
                if (_minimumTemperature <= Temperature.InDegF(28)
                    && EipGreaterThan100)
                {
                    // The same order dependence as in OutputRecord: the EIP flag must already be
                    // set for a minimum of 28 F or below to force Frost.
                    Trauma = Core.Trauma.Frost;
                }
            }
        }
        public Wetness Wetness;
        private Trauma _trauma;
        public Trauma Trauma
        {
            get
            {
                return _trauma;
            }
            set
            {
                // While the frost condition holds, an assigned trauma is replaced by Frost.
                if (_minimumTemperature <= Temperature.InDegF(28)
                    && EipGreaterThan100)
                {
                    _trauma = Core.Trauma.Frost;
                    return;
                }

                _trauma = value;
            }
        }
        public bool SprayApplied;
        public string Notes;

        public bool EipGreaterThan100;
        private string _eip; //used for version 5 computations

        /// <summary>
        /// Used by version 5 files to compensate for existing EIP values.
        /// </summary>
        public string EIP
        {
            get
            {
                return _eip;
            }
            set
            {
                _eip = value;

                try
                {
                    // A value that is not an integer, including null, is ignored and leaves the
                    // flag unchanged; the flag is never cleared.
                    if (int.Parse(_eip) >= 100)
                    {
                        EipGreaterThan100 = true;
                    }
                }
                catch
                {

                }
            }
        }
    }
}
