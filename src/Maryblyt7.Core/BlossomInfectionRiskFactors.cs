/*
 * Holds one day's flags behind a blossom infection risk result: callers set the fields,
 * HighWetness is true when either wetness flag is, and Risk stores the outcome.
 */
namespace Maryblyt7.Core
{
    /// <summary>
    /// A class that abstracts complex blossom infection risk
    /// calculation.
    /// </summary>
    public class BlossomInfectionRiskFactors
    {
        public bool BlossomsArePresent;
        public bool EipIsHigh;

        public bool CurrentWetnessThresholdMet;
        public bool PreviousWetnessThresholdMet;

        public bool HighWetness
        {
            get
            {
                return (CurrentWetnessThresholdMet || PreviousWetnessThresholdMet);
            }
        }

        public bool HighTemperature;

        public RiskLevel Risk;
    }
}
