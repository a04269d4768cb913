/*
 * Loads the season properties and model thresholds from an INI-style settings file. When the file
 * is absent, both outputs are defaults built from a new SeasonProperties and its season type.
 * Otherwise the thread culture is switched to invariant while values are parsed, so numbers
 * written by SettingsWriter with a '.' decimal point read back the same. The caller's culture is
 * put back at the end. Text settings fall back to defaults when missing, while the numeric
 * thresholds are parsed straight from their keys.
 */
namespace Maryblyt71.Core
{
   using System;
   using System.Diagnostics;
   using System.Globalization;
   using System.IO;
   using System.Threading;

   using Gajatko.IniFiles;

   /// <summary>
   /// Reads settings from the file.
   /// </summary>
   public class SettingsReader
   {
      /// <summary>
      /// Reads the settings.
      /// </summary>
      /// <param name="file">The file.</param>
      /// <param name="props">The props.</param>
      public static void ReadSettings(string file, out SeasonProperties props, out ModelThresholds thresholds)
      {
         props = new SeasonProperties();
         // Callers get these defaults when the file does not exist.
         thresholds = new ModelThresholds(props.SeasonType);
         if (File.Exists(file))
         {
            // A clone of the caller's culture is kept so it can be restored once parsing is done.
            CultureInfo current = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            IniFile ini = IniFile.FromFile(file);

            // Read in the stored properties
            props.Variety = ini["SeasonProperties"]["Variety"];
            props.Orchard = ini["SeasonProperties"]["Orchard"];
            // Any value other than 'APPLES' in any letter case, such as 'Pears' or 'apple',
            // selects Pears.
            props.SeasonType = ini["SeasonProperties"]["Season Type"].ToUpper() == "APPLES" ? SeasonType.Apples : SeasonType.Pears;
            // The writer replaces each line break with the '<\n>' token so the description fits on
            // one line; this turns the tokens back into CRLF.
            props.Description = ini["SeasonProperties"]["Description"]?.Replace("<\\n>", "\r\n");
            // Only the exact values 'Metric' and 'International' switch these away from US.
            // Anything else, including a missing key, keeps US.
            props.DefaultUnitsToUS = ini["SeasonProperties"]["Units"] != "Metric";
            props.DefaultDecimalsToUS = ini["SeasonProperties"]["Decimal"] != "International";
            // A missing or empty entry turns the alert on. A present entry enables it only when it
            // is exactly 'On'.
            if (ini["SeasonProperties"]["InfectionAlert"] != string.Empty && ini["SeasonProperties"]["InfectionAlert"] != null)
            {
               props.InfectionAlertOn = ini["SeasonProperties"]["InfectionAlert"] == "On";
            }
            else
            {
               //Default Setting
               props.InfectionAlertOn = true;
            }

            // User settings
            props.GraphAvgTemp = GetBool(ini["UserSettings"]["GraphAvgTemp"], props.GraphAvgTemp);
            // Each graph flag keeps its SeasonProperties default unless the key holds text that
            // bool.Parse accepts, such as 'True' or 'false'.
            props.GraphBBS = GetBool(ini["UserSettings"]["GraphBBS"], props.GraphBBS);
            props.GraphCBS = GetBool(ini["UserSettings"]["GraphCBS"], props.GraphCBS);
            props.GraphEIP = GetBool(ini["UserSettings"]["GraphEIP"], props.GraphEIP);
            props.GraphHorizontalLine = GetBool(ini["UserSettings"]["GraphHorizontalLine"], props.GraphHorizontalLine);
            props.GraphInfection = GetBool(ini["UserSettings"]["GraphInfection"], props.GraphInfection);
            props.GraphMaxTemp = GetBool(ini["UserSettings"]["GraphMaxTemp"], props.GraphMaxTemp);
            props.GraphMinTemp = GetBool(ini["UserSettings"]["GraphMinTemp"], props.GraphMinTemp);
            props.GraphSBS = GetBool(ini["UserSettings"]["GraphSBS"], props.GraphSBS);
            props.GraphTBS = GetBool(ini["UserSettings"]["GraphTBS"], props.GraphTBS);
            props.GraphWetting = GetBool(ini["UserSettings"]["GraphWetting"], props.GraphWetting);

            // This is rebuilt because the season type has only now been read. The defaults then
            // match Apples or Pears before the stored values replace them.
            thresholds = new ModelThresholds(props.SeasonType);
            thresholds.BbsDevelopmentThreshold = GetDD(ini["BBS"]["Development Threshold"]);
            thresholds.BbsTempHigh = GetTemp(ini["BBS"]["Temp High"]);
            thresholds.BbsTempLow = GetTemp(ini["BBS"]["Temp Low"]);

            thresholds.BhwtrHighEipLimit = int.Parse(ini["BHWTR"]["High EIP Limit"]);
            thresholds.InfectionTemperatureThreshold = GetTemp(ini["BHWTR"]["Infection Temp Threshold"]);

            thresholds.CbsSymptomThreshold = GetDD(ini["CBS"]["Development Threshold"]);
            thresholds.CbsTempHigh = GetTemp(ini["CBS"]["Temp High"]);
            thresholds.CbsTempLow = GetTemp(ini["CBS"]["Temp Low"]);

            thresholds.CmsSymptomThreshold = GetDD(ini["CMS"]["Development Threshold"]);
            thresholds.CmsTempHigh = GetTemp(ini["CMS"]["Temp High"]);
            thresholds.CmsTempLow = GetTemp(ini["CMS"]["Temp Low"]);

            // Only the exact enum name 'DoubleSine' selects the double sine method. Anything else,
            // including a missing key, gives SingleSine.
            thresholds.DegreeDayCalculationMethod = ini["General"]["Heat Calculation Method"] == HeatClockType.DoubleSine.ToString() ? HeatClockType.DoubleSine : HeatClockType.SingleSine;

            thresholds.EipBlossomLifeThreshold = GetDD(ini["EIP"]["Blossom Life Threshold"]);
            thresholds.EipDegreeHourThreshold = GetDH(ini["EIP"]["Degree Hour Threshold"]);
            thresholds.EipDiscountFreezeTemp = GetTemp(ini["EIP"]["Discount Freeze Temp"]);
            thresholds.EipDiscountTemp = GetTemp(ini["EIP"]["Discount Temp"]);
            thresholds.EipTempHigh = GetTemp(ini["EIP"]["Temp High"]);
            thresholds.EipTempLow = GetTemp(ini["EIP"]["Temp Low"]);
            thresholds.EipWindowTempHigh = GetTemp(ini["EIP"]["Window Temp High"]);
            thresholds.EipWindowTempLow = GetTemp(ini["EIP"]["Window Temp Low"]);
            thresholds.EipBlossomKillTemp = GetTemp(ini["EIP"]["Blossom Kill Temp"]);

            // This value is kept in the SeasonProperties section rather than with the thresholds.
            // A missing or empty value means 100.
            if (ini["SeasonProperties"]["Spray Effectiveness"] != string.Empty && ini["SeasonProperties"]["Spray Effectiveness"] != null)
            {
               thresholds.SprayEffectiveness = Convert.ToDouble(ini["SeasonProperties"]["Spray Effectiveness"]);
            }
            else
            {
               // Default Setting
               thresholds.SprayEffectiveness = 100.0;
            }

            thresholds.InsectTempHigh = GetTemp(ini["SBS"]["Insect Temp High"]);
            thresholds.InsectTempLow = GetTemp(ini["SBS"]["Insect Temp Low"]);
            thresholds.InsectVectorThreshold = GetDD(ini["SBS"]["Insect Vector Threshold"]);
            thresholds.SbsDevelopmentThreshold = GetDD(ini["SBS"]["Development Threshold"]);
            thresholds.SbsTempHigh = GetTemp(ini["SBS"]["Temp High"]);
            thresholds.SbsTempLow = GetTemp(ini["SBS"]["Temp Low"]);

            thresholds.TbsDevelopmentThreshold = GetDD(ini["TBS"]["Development Threshold"]);
            thresholds.TbsTempHigh = GetTemp(ini["TBS"]["Temp High"]);
            thresholds.TbsTempLow = GetTemp(ini["TBS"]["Temp Low"]);

            Thread.CurrentThread.CurrentCulture = current;
         }
      }

      /// <summary>
      /// Missing keys and unparseable text both fall back to defaultVal; only the parse failure is
      /// traced.
      /// </summary>
      private static bool GetBool(string val, bool defaultVal)
      {
         if (val == null)
         {
            return defaultVal;
         }

         try
         {
            return bool.Parse(val);
         }
         catch (Exception ex)
         {
            Trace.WriteLine(ex);
            return defaultVal;
         }
      }

      /// <summary>
      /// Stored values are degree days in Fahrenheit, so no unit conversion is applied.
      /// </summary>
      private static DegreeDay GetDD(string val)
      {
         return DegreeDay.InDegF(double.Parse(val));
      }

      /// <summary>
      /// Degree hours are kept as a plain number with no unit wrapper.
      /// </summary>
      private static double GetDH(string val)
      {
         return double.Parse(val);
      }

      /// <summary>
      /// Temperatures are stored in Fahrenheit.
      /// </summary>
      private static Temperature GetTemp(string val)
      {
         return Temperature.InDegF(double.Parse(val));
      }
   }
}
