/*
 * Saves the season properties and model thresholds as an INI-style file laid out as SettingsReader
 * expects. It uses the same sections and keys, Fahrenheit values for temperatures and degree days,
 * and the text tokens the reader matches. Numbers are formatted under the invariant culture so the
 * decimal point is '.', and the caller's culture is restored afterwards.
 */
namespace Maryblyt71.Core
{
   using System.Globalization;
   using System.Threading;

   using Gajatko.IniFiles;

   /// <summary>
   /// Writes name value settings to the file
   /// </summary>
   public class SettingsWriter
   {
      private const string DELIMITER = ",";

      /// <summary>
      /// Writes the settings.
      /// </summary>
      /// <param name="props">The props.</param>
      /// <param name="file">The file.</param>
      public static void WriteSettings(SeasonProperties props, ModelThresholds thresholds, string file)
      {
         // The caller's culture is cloned first so it can be put back once the file is written.
         CultureInfo current = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
         Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

         IniFile ini = new IniFile();
         ini["SeasonProperties"]["Variety"] = props.Variety;
         ini["SeasonProperties"]["Orchard"] = props.Orchard;
         // This is written in mixed case. The reader upper-cases before comparing, so 'Apples'
         // reads back as Apples and 'Pears' as Pears.
         ini["SeasonProperties"]["Season Type"] = props.SeasonType == SeasonType.Apples ? "Apples" : "Pears";
         if (props.Description != null)
         {
            // Each CRLF becomes the '<\n>' token so a multi-line description stays on one INI
            // line; the reader turns the tokens back.
            ini["SeasonProperties"]["Description"] = props.Description.Replace("\r\n", "<\\n>");
         }
         else
         {
            ini["SeasonProperties"]["Description"] = "";
         }

         // The reader checks only for 'Metric', 'International' and 'On', so the 'US' and 'Off'
         // values simply mean not those.
         ini["SeasonProperties"]["Units"] = props.DefaultUnitsToUS ? "US" : "Metric";
         ini["SeasonProperties"]["Decimal"] = props.DefaultDecimalsToUS ? "US" : "International";
         ini["SeasonProperties"]["InfectionAlert"] = props.InfectionAlertOn ? "On" : "Off";
         // This is stored under SeasonProperties, the section where the reader looks for this
         // value.
         ini["SeasonProperties"]["Spray Effectiveness"] = thresholds.SprayEffectiveness.ToString();

         // User settings
         ini["UserSettings"]["GraphAvgTemp"] = props.GraphAvgTemp.ToString();
         // bool.ToString writes 'True' or 'False', which the reader's bool.Parse accepts.
         ini["UserSettings"]["GraphBBS"] = props.GraphBBS.ToString();
         ini["UserSettings"]["GraphCBS"] = props.GraphCBS.ToString();
         ini["UserSettings"]["GraphEIP"] = props.GraphEIP.ToString();
         ini["UserSettings"]["GraphHorizontalLine"] = props.GraphHorizontalLine.ToString();
         ini["UserSettings"]["GraphInfection"] = props.GraphInfection.ToString();
         ini["UserSettings"]["GraphMaxTemp"] = props.GraphMaxTemp.ToString();
         ini["UserSettings"]["GraphMinTemp"] = props.GraphMinTemp.ToString();
         ini["UserSettings"]["GraphSBS"] = props.GraphSBS.ToString();
         ini["UserSettings"]["GraphTBS"] = props.GraphTBS.ToString();
         ini["UserSettings"]["GraphWetting"] = props.GraphWetting.ToString();

         // Degree days and temperatures are written in Fahrenheit, the unit the reader assumes.
         ini["BBS"]["Development Threshold"] = thresholds.BbsDevelopmentThreshold.DegDaysF.ToString();
         ini["BBS"]["Temp High"] = thresholds.BbsTempHigh.DegF.ToString();
         ini["BBS"]["Temp Low"] = thresholds.BbsTempLow.DegF.ToString();

         // This is an integer value, which the reader parses with int.Parse.
         ini["BHWTR"]["High EIP Limit"] = thresholds.BhwtrHighEipLimit.ToString();
         ini["BHWTR"]["Infection Temp Threshold"] = thresholds.InfectionTemperatureThreshold.DegF.ToString();

         ini["CBS"]["Development Threshold"] = thresholds.CbsSymptomThreshold.DegDaysF.ToString();
         ini["CBS"]["Temp High"] = thresholds.CbsTempHigh.DegF.ToString();
         ini["CBS"]["Temp Low"] = thresholds.CbsTempLow.DegF.ToString();

         ini["CMS"]["Development Threshold"] = thresholds.CmsSymptomThreshold.DegDaysF.ToString();
         ini["CMS"]["Temp High"] = thresholds.CmsTempHigh.DegF.ToString();
         ini["CMS"]["Temp Low"] = thresholds.CmsTempLow.DegF.ToString();

         // The enum name is written here, and the reader compares it with
         // HeatClockType.DoubleSine.ToString().
         ini["General"]["Heat Calculation Method"] = thresholds.DegreeDayCalculationMethod.ToString();

         ini["EIP"]["Blossom Life Threshold"] = thresholds.EipBlossomLifeThreshold.DegDaysF.ToString();
         // This is a plain double with no unit, matching the reader's GetDH.
         ini["EIP"]["Degree Hour Threshold"] = thresholds.EipDegreeHourThreshold.ToString();
         ini["EIP"]["Discount Freeze Temp"] = thresholds.EipDiscountFreezeTemp.DegF.ToString();
         ini["EIP"]["Discount Temp"] = thresholds.EipDiscountTemp.DegF.ToString();
         ini["EIP"]["Temp High"] = thresholds.EipTempHigh.DegF.ToString();
         ini["EIP"]["Temp Low"] = thresholds.EipTempLow.DegF.ToString();
         ini["EIP"]["Window Temp High"] = thresholds.EipWindowTempHigh.DegF.ToString();
         ini["EIP"]["Window Temp Low"] = thresholds.EipWindowTempLow.DegF.ToString();
         ini["EIP"]["Blossom Kill Temp"] = thresholds.EipBlossomKillTemp.DegF.ToString();

         ini["SBS"]["Insect Temp High"] = thresholds.InsectTempHigh.DegF.ToString();
         ini["SBS"]["Insect Temp Low"] = thresholds.InsectTempLow.DegF.ToString();
         ini["SBS"]["Insect Vector Threshold"] = thresholds.InsectVectorThreshold.DegDaysF.ToString();
         ini["SBS"]["Development Threshold"] = thresholds.SbsDevelopmentThreshold.DegDaysF.ToString();
         ini["SBS"]["Temp High"] = thresholds.SbsTempHigh.DegF.ToString();
         ini["SBS"]["Temp Low"] = thresholds.SbsTempLow.DegF.ToString();

         ini["TBS"]["Development Threshold"] = thresholds.TbsDevelopmentThreshold.DegDaysF.ToString();
         ini["TBS"]["Temp High"] = thresholds.TbsTempHigh.DegF.ToString();
         ini["TBS"]["Temp Low"] = thresholds.TbsTempLow.DegF.ToString();

         // The culture is restored even if the save throws.
         try
         {
            // The whole file is built in memory and only written to disk here.
            ini.Save(file);
         }
         finally
         {
            Thread.CurrentThread.CurrentCulture = current;
         }
      }
   }
}
