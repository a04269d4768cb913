namespace Maryblyt7.Core
{
    /// <summary>
    /// A simple class that summarizes trauma events.
    /// </summary>
    public class TraumaOutput
    {
        public bool Hail;
        public bool HighWind;
        public bool Frost;

        public bool TraumaOccurred
        {
            get
            {
                // True if any one of the three trauma kinds is set.
                return Hail || HighWind || Frost;
            }
        }
    }
}
