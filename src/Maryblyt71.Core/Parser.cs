/*
 * Converts between text tokens and model values. It formats a risk-factor record as four "+"/"-"
 * flags followed by a risk letter, and it parses phenology codes, spray flags, trauma,
 * temperatures and wetness from strings. Every method is static and independent of the others. The
 * numeric parsers take two flags: one chooses metric or US units, and the other chooses a format
 * with a comma decimal separator and a dot group separator.
 */
using System;
using System.Globalization;
using System.Text;
namespace Maryblyt71.Core
{
	public class Parser
	{
		/// <summary>
		/// Output is four flags, each "+ " or "- ", in the order blossoms, EIP, wetness,
		/// temperature, followed by one risk letter. For example, blossoms present, high EIP, dry
		/// and warm at High risk gives "+ + - + H". A null record gives "-".
		/// </summary>
		public static string GetBhwtrString(BlossomInfectionRiskFactors b)
		{
			if (b == null)
			{
				return "-";
			}
			StringBuilder stringBuilder = new StringBuilder();
			if (b.BlossomsArePresent)
			{
				stringBuilder.Append("+ ");
			}
			else
			{
				stringBuilder.Append("- ");
			}
			if (b.EipIsHigh)
			{
				stringBuilder.Append("+ ");
			}
			else
			{
				stringBuilder.Append("- ");
			}
			if (b.HighWetness)
			{
				stringBuilder.Append("+ ");
			}
			else
			{
				stringBuilder.Append("- ");
			}
			if (b.HighTemperature)
			{
				stringBuilder.Append("+ ");
			}
			else
			{
				stringBuilder.Append("- ");
			}
			switch (b.Risk)
			{
			case RiskLevel.Infection:
				stringBuilder.Append("I");
				break;
			case RiskLevel.High:
				stringBuilder.Append("H");
				break;
			case RiskLevel.Medium:
				stringBuilder.Append("M");
				break;
			case RiskLevel.Low:
				stringBuilder.Append("L");
				break;
			// Any risk level not listed above throws, so a new RiskLevel value must be added here.
			default:
				throw new Exception("Risk level '" + b.Risk.ToString() + "' not handled");
			}
			return stringBuilder.ToString();
		}
		public static Phenology ParsePhenology(string token)
		{
			if (token == null)
			{
				return Phenology.Other;
			}
			if (token.Length > 0)
			{
				// Matching ignores case. GT, AG and PG all map to GreenTip. An empty token or an
				// unknown code falls through to Other.
				token = token.ToUpper();
				switch (token)
				{
				case "PF":
					return Phenology.PetalFall;
				case "PB":
					return Phenology.PostBloom;
				case "GT":
					return Phenology.GreenTip;
				case "AG":
					return Phenology.GreenTip;
				case "PG":
					return Phenology.GreenTip;
				case "ST":
					return Phenology.SilverTip;
				case "D":
					return Phenology.Dormant;
				}
				// Any other token starting with B, such as "B50", counts as Bloom.
				if (token.StartsWith("B"))
				{
					return Phenology.Bloom;
				}
			}
			return Phenology.Other;
		}
		public static bool ParseSpray(string token)
		{
			// "true" or "false" is decided here. Anything else, including null, makes bool.Parse
			// throw and falls to the prefix rules below.
			try
			{
				return bool.Parse(token);
			}
			catch (Exception)
			{
			}
			if (token == null)
			{
				return false;
			}
			token = token.Trim().ToUpper();
			if (token.Length == 0)
			{
				return false;
			}
			// A blank token or one starting with '?' or 'N' means no spray. Any other text, such
			// as "Y" or "x", means a spray was applied.
			if (token[0] == '?')
			{
				return false;
			}
			if (token[0] == 'N')
			{
				return false;
			}
			return true;
		}
		public static Temperature ParseTemp(string val, bool UseMetricUnits, bool UseInternationalDecimals)
		{
			// Null or empty becomes 0, so a missing value parses as 0 °F or 0 °C rather than
			// failing. Unparsable text still throws.
			if (val == null || val.Length == 0)
			{
				val = "0";
			}
			if (UseInternationalDecimals)
			{
				// With this format, "12,5" parses as 12.5. Without it, double.Parse follows the
				// current culture.
				NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
				numberFormatInfo.NumberDecimalSeparator = ",";
				numberFormatInfo.NumberGroupSeparator = ".";
				if (UseMetricUnits)
				{
					return Temperature.InDegC((double)decimal.Parse(val, numberFormatInfo));
				}
				return Temperature.InDegF((double)decimal.Parse(val, numberFormatInfo));
			}
			else
			{
				if (UseMetricUnits)
				{
					return Temperature.InDegC(double.Parse(val));
				}
				return Temperature.InDegF(double.Parse(val));
			}
		}
		public static Trauma ParseTrauma(string token)
		{
			if (token == null)
			{
				return Trauma.None;
			}
			if (token.Length == 0)
			{
				return Trauma.None;
			}
			// Only the first character matters, case-insensitively: F is frost, H is hail and W is
			// wind. Anything else, including an empty token, is None.
			char c = token.ToUpper()[0];
			if (c == 'F')
			{
				return Trauma.Frost;
			}
			if (c == 'H')
			{
				return Trauma.Hail;
			}
			if (c != 'W')
			{
				return Trauma.None;
			}
			return Trauma.Wind;
		}
		public static Wetness ParseWetness(string token, bool UseMetricUnits, bool UseInternationalDecimals)
		{
			if (token == null)
			{
				return Wetness.InInches(0.0);
			}
			if (token.Length == 0)
			{
				return Wetness.InInches(0.0);
			}
			// A first character of D means dew and F means fog. Otherwise the whole token is read
			// as an amount in millimetres or inches.
			char c = token.ToUpper()[0];
			if (c != 'D')
			{
				if (c != 'F')
				{
					Wetness result;
					try
					{
						if (UseInternationalDecimals)
						{
							NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
							numberFormatInfo.NumberDecimalSeparator = ",";
							numberFormatInfo.NumberGroupSeparator = ".";
							if (UseMetricUnits)
							{
								result = Wetness.InMillimeters((double)decimal.Parse(token, numberFormatInfo));
							}
							else
							{
								result = Wetness.InInches((double)decimal.Parse(token, numberFormatInfo));
							}
						}
						else if (UseMetricUnits)
						{
							result = Wetness.InMillimeters(double.Parse(token));
						}
						else
						{
							result = Wetness.InInches(double.Parse(token));
						}
					}
					catch (Exception)
					{
						// Unlike ParseTemp, bad numeric text here is swallowed and becomes 0
						// inches.
						result = Wetness.InInches(0.0);
					}
					return result;
				}
				return Wetness.Fog();
			}
			return Wetness.Dew();
		}
	}
}
