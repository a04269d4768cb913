/*
 * Holds one season's identification, its unit and alert preferences, and which series the graph
 * shows. Each field starts with a default for a new season, and IsEqual compares two seasons by
 * value.
 */
namespace Maryblyt7.Core
{
	public class SeasonProperties
	{
		// Identification
		public string Variety = "";
		public string Orchard = "";
		public string Description = "";
		public SeasonType SeasonType;
		// orchard preferences
		public bool DefaultUnitsToUS = true;
		public bool DefaultDecimalsToUS = true;
		public bool InfectionAlertOn = true;
		// graph preferences
		public bool GraphMinTemp = false;
		public bool GraphMaxTemp = false;
		public bool GraphBBS = false;
		public bool GraphCBS = false;
		public bool GraphSBS = false;
		public bool GraphTBS = false;
		public bool GraphWetting = false;
		public bool GraphInfection = false;
		public bool GraphEIP = true;
		public bool GraphAvgTemp = true;
		public bool GraphHorizontalLine = true;

		/// <summary>
		/// Compares field by field. It returns true only when every graph flag, the three
		/// identification strings, the season type and the three preference flags all match. sp
		/// must not be null.
		/// </summary>
		public bool IsEqual(SeasonProperties sp)
		{
			if (this.GraphAvgTemp != sp.GraphAvgTemp)
			{
				return false;
			}
			if (this.GraphBBS != sp.GraphBBS)
			{
				return false;
			}
			if (this.GraphCBS != sp.GraphCBS)
			{
				return false;
			}
			if (this.GraphEIP != sp.GraphEIP)
			{
				return false;
			}
			if (this.GraphHorizontalLine != sp.GraphHorizontalLine)
			{
				return false;
			}
			if (this.GraphInfection != sp.GraphInfection)
			{
				return false;
			}
			if (this.GraphMaxTemp != sp.GraphMaxTemp)
			{
				return false;
			}
			if (this.GraphMinTemp != sp.GraphMinTemp)
			{
				return false;
			}
			if (this.GraphSBS != sp.GraphSBS)
			{
				return false;
			}
			if (this.GraphTBS != sp.GraphTBS)
			{
				return false;
			}
			if (this.GraphWetting != sp.GraphWetting)
			{
				return false;
			}
			// The string == operator compares text, so equal strings built separately still match.
			if (this.Variety == sp.Variety && this.Orchard == sp.Orchard && this.Description == sp.Description
				 && this.SeasonType == sp.SeasonType && this.DefaultUnitsToUS == sp.DefaultUnitsToUS && this.DefaultDecimalsToUS
				 == sp.DefaultDecimalsToUS && this.InfectionAlertOn == sp.InfectionAlertOn)
			{
				return true;
			}
			return false;
		}
	}

	public enum SeasonType
	{
		Apples,
		Pears
	}
}
