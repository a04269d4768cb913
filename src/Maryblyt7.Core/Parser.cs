/*
 * Turns the text fields of a weather record into model values (temperature, wetness, spray, trauma
 * and growth stage) and builds a short text summary of blossom infection risk factors. Each static
 * method handles one field. The unit flag chooses Celsius or millimetres, and the decimal flag
 * chooses comma decimals. Missing input becomes a neutral value such as 0, false, None or Other,
 * but a malformed temperature number lets the parse exception propagate.
 */
using System;
using System.Text;
using System.Globalization;

namespace Maryblyt7.Core
{
	public class Parser
	{
		public static Temperature ParseTemp(string val, bool UseMetricUnits, bool UseInternationalDecimals)
		{
			// Null or empty input is treated as "0", so the result is zero in the chosen unit: 0°C
			// (stored as 32°F) when metric, otherwise 0°F.
			if (val == null)
			{
				val = "0";
			}
			if (val.Length == 0)
			{
				val = "0";
			}
			if (UseInternationalDecimals)
			{
				// Comma is the decimal mark and dot the group mark, so "1.234,5" reads as 1234.5.
				// The value is parsed as decimal and then cast to double.
				NumberFormatInfo nfi = new NumberFormatInfo();
				nfi.NumberDecimalSeparator = ",";
				nfi.NumberGroupSeparator = ".";
				if (UseMetricUnits)
				{
					return Temperature.InDegC((double)Decimal.Parse(val, nfi));
				}
				else
				{
					return Temperature.InDegF((double)Decimal.Parse(val, nfi));
				}

			}
			else if (UseMetricUnits)
			{
				// double.Parse without a format provider follows the current culture's separators.
				return Temperature.InDegC(double.Parse(val));
			}
			else
			{
				return Temperature.InDegF(double.Parse(val));
			}
		}

		public static Wetness ParseWetness(string token, bool UseMetricUnits, bool UseInternationalDecimals)
		{
			if (token == null)
			{
				return Wetness.InInches(0);
			}
			if (token.Length == 0)
			{
				return Wetness.InInches(0);
			}
			// Only the first letter is checked for dew or fog, case-insensitively; any other
			// token, such as "0.5", falls through to numeric parsing.
			char firstChar = token.ToUpper()[0];

			switch (firstChar)
			{
				case 'D':
					{
						return Wetness.Dew();
					}
				case 'F':
					{
						return Wetness.Fog();
					}
				default:
					{
						Wetness result;

						try
						{
							if (UseInternationalDecimals)
							{
								NumberFormatInfo nfi = new NumberFormatInfo();
								nfi.NumberDecimalSeparator = ",";
								nfi.NumberGroupSeparator = ".";

								if (UseMetricUnits)
								{
									result = Wetness.InMillimeters((double)Decimal.Parse(token, nfi));
								}
								else
								{
									result = Wetness.InInches((double)Decimal.Parse(token, nfi));
								}
							}
							else
							{
								if (UseMetricUnits)
								{
									result = Wetness.InMillimeters(double.Parse(token));
								}
								else
								{
									result = Wetness.InInches(double.Parse(token));
								}
							}
						}
						catch (Exception)
						{
							// An unparseable amount becomes 0 inches instead of raising an error.
							result = Wetness.InInches(0);
						}

						return result;
					}
			}
		}

		public static bool ParseSpray(string token)
		{
			try
			{
				// Accepts "true" or "false" in any case; anything else, including null, throws
				// here and falls through to the letter rules below.
				return Boolean.Parse(token);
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
			// "?" or a leading N means no spray; every other non-empty token, such as "Y" or "X",
			// counts as sprayed.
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
			// The first letter alone decides, so "hail" gives Hail and "frost" gives Frost; any
			// other letter gives None.
			char firstChar = token.ToUpper()[0];
			switch (firstChar)
			{
				case 'H':
					{
						return Trauma.Hail;
					}
				case 'W':
					{
						return Trauma.Wind;
					}
				case 'F':
					{
						return Trauma.Frost;
					}
				default:
					{
						return Trauma.None;
					}
			}
		}

		public static Phenology ParsePhenology(string token)
		{
			if (token == null)
			{
				return Phenology.Other;
			}
			if (token.Length > 0)
			{
				token = token.ToUpper();
				// The whole uppercased code is matched with no trimming, so " PF" with a leading
				// space falls to Other.
				switch (token)
				{
					case "PF":
						{
							return Phenology.PetalFall;
						}
					case "PB":
						{
							return Phenology.PostBloom;
						}
					case "GT":
						{
							return Phenology.GreenTip;
						}
					// AG and PG map to GreenTip the same way GT does.
					case "AG":
						{
							return Phenology.GreenTip;
						}
					case "PG":
						{
							return Phenology.GreenTip;
						}
					case "ST":
						{
							return Phenology.SilverTip;
						}
					case "D":
						{
							return Phenology.Dormant;
						}
					default:
						{
							// Any other code beginning with B, such as "BI" or "B80", counts as
							// Bloom.
							if (token.StartsWith("B"))
							{
								return Phenology.Bloom;
							}
							break;
						}
				}
			}
			return Phenology.Other;
		}

		/// <summary>
		/// Prints four +/- flags (blossoms, EIP, wetness, temperature) followed by a risk letter,
		/// for example "+ + - + H". A null argument gives "-".
		/// </summary>
		public static string GetBhwtrString(BlossomInfectionRiskFactors b)
		{
			if (b == null)
			{
				return "-";
			}
			StringBuilder builder = new StringBuilder();
			if (b.BlossomsArePresent)
			{
				builder.Append("+ ");
			}
			else
			{
				builder.Append("- ");
			}
			if (b.EipIsHigh)
			{
				builder.Append("+ ");
			}
			else
			{
				builder.Append("- ");
			}
			if (b.HighWetness)
			{
				builder.Append("+ ");
			}
			else
			{
				builder.Append("- ");
			}
			if (b.HighTemperature)
			{
				builder.Append("+ ");
			}
			else
			{
				builder.Append("- ");
			}
			switch (b.Risk)
			{
				case RiskLevel.Infection:
					{
						builder.Append("I");
						break;
					}
				case RiskLevel.High:
					{
						builder.Append("H");
						break;
					}
				case RiskLevel.Medium:
					{
						builder.Append("M");
						break;
					}
				case RiskLevel.Low:
					{
						builder.Append("L");
						break;
					}
				default:
					{
						// Reached only for values outside the four RiskLevel members.
						throw new Exception("Risk level '" + b.Risk + "' not handled");
					}
			}
			return builder.ToString();
		}
	}
}
