/*
 * Holds per-season settings: which series to graph, the default unit and decimal formats, the
 * infection alert switch, and the orchard, variety, description and season type.
 */
namespace Maryblyt71.Core
{
	public class SeasonProperties
	{
		public string Description = "";
		public bool GraphAvgTemp = true;
		public bool GraphBBS;
		public bool GraphCBS;
		public bool GraphEIP = true;
		public bool GraphHorizontalLine = true;
		public bool GraphInfection;
		public bool GraphMaxTemp;
		public bool GraphMinTemp;
		public bool GraphSBS;
		public bool GraphTBS;
		public bool GraphWetting;
		public bool DefaultDecimalsToUS = true;
		public bool DefaultUnitsToUS = true;
		public bool InfectionAlertOn = true;
		public string Orchard = "";
		public SeasonType SeasonType;
		public string Variety = "";
		/// <summary>
		/// Compares all 18 fields. Strings compare by value. A null argument throws.
		/// </summary>
		public bool IsEqual(SeasonProperties sp)
		{
			return this.GraphAvgTemp == sp.GraphAvgTemp && this.GraphBBS == sp.GraphBBS && this.GraphCBS == sp.GraphCBS && this.GraphEIP == sp.GraphEIP && this.GraphHorizontalLine == sp.GraphHorizontalLine && this.GraphInfection == sp.GraphInfection && this.GraphMaxTemp == sp.GraphMaxTemp && this.GraphMinTemp == sp.GraphMinTemp && this.GraphSBS == sp.GraphSBS && this.GraphTBS == sp.GraphTBS && this.GraphWetting == sp.GraphWetting && this.Variety == sp.Variety && this.Orchard == sp.Orchard && this.Description == sp.Description && this.SeasonType == sp.SeasonType && this.DefaultUnitsToUS == sp.DefaultUnitsToUS && this.DefaultDecimalsToUS == sp.DefaultDecimalsToUS && this.InfectionAlertOn == sp.InfectionAlertOn;
		}
	}
}
