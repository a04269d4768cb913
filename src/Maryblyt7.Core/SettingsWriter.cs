/*
 * Serializes SeasonProperties and ModelThresholds into an INI file with the section and key names
 * that SettingsReader expects. Every number is formatted under the invariant culture, with
 * temperatures in degrees F and degree days as F degree days, so the reader's Fahrenheit factories
 * rebuild the same values. The thread culture is switched before the values are built and restored
 * in a finally block around the save.
 */
using System.Threading;
using Gajatko.IniFiles;

namespace Maryblyt7.Core
{
public class SettingsWriter
{
    private const string DELIMITER = ",";
            
    /// <summary>
    /// Builds the whole INI document in memory and writes it with one Save call at the end.
    /// </summary>
    public static void WriteSettings(SeasonProperties props, ModelThresholds thresholds, string file )
    {

        // make sure we're writing them using English number format and decimal
        // separator
        System.Globalization.CultureInfo originalCulture = (System.Globalization.CultureInfo) 
            Thread.CurrentThread.CurrentCulture.Clone();
        // Under the invariant culture, double.ToString uses a dot separator, which SettingsReader
        // parses back under the same culture.
        Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

        IniFile iniFileR = new IniFile();

        iniFileR["SeasonProperties"]["Variety"] = props.Variety;
        iniFileR["SeasonProperties"]["Orchard"] = props.Orchard;
        // Apples is written as "Apples" and anything else as "Pears", matching the reader's
        // case-insensitive "APPLES" test.
        iniFileR["SeasonProperties"]["Season Type"] = props.SeasonType == SeasonType.Apples ? "Apples" : "Pears";

        // Each CRLF pair becomes the literal token <\n> so the text stays on one INI line; a lone
        // LF is left as it is. A null description is written as an empty string.
        if ( props.Description != null )
            iniFileR["SeasonProperties"]["Description"] = props.Description.Replace( "\r\n", "<\\n>");
        else
            iniFileR["SeasonProperties"]["Description"] = "";
        
        // The reader tests only for Metric and International, so US here just means neither of
        // those.
        iniFileR["SeasonProperties"]["Units"] = props.DefaultUnitsToUS ? "US" : "Metric";
        iniFileR["SeasonProperties"]["Decimal"] = props.DefaultDecimalsToUS ? "US" : "International";
        iniFileR["SeasonProperties"]["InfectionAlert"] = props.InfectionAlertOn ? "On" : "Off";
        // Spray effectiveness belongs to the thresholds but is written under SeasonProperties,
        // which is where the reader looks for it.
        iniFileR["SeasonProperties"]["Spray Effectiveness"] = thresholds.SprayEffectiveness.ToString();

        // bool.ToString gives True or False, which GetBool in the reader parses back.
        iniFileR["UserSettings"]["GraphAvgTemp"]            = props.GraphAvgTemp.ToString();
        iniFileR["UserSettings"]["GraphBBS"]                = props.GraphBBS.ToString();
        iniFileR["UserSettings"]["GraphCBS"]                = props.GraphCBS.ToString();
        iniFileR["UserSettings"]["GraphEIP"]                = props.GraphEIP.ToString();
        iniFileR["UserSettings"]["GraphHorizontalLine"]     = props.GraphHorizontalLine.ToString();
        iniFileR["UserSettings"]["GraphInfection"]          = props.GraphInfection.ToString();
        iniFileR["UserSettings"]["GraphMaxTemp"]            = props.GraphMaxTemp.ToString();
        iniFileR["UserSettings"]["GraphMinTemp"]            = props.GraphMinTemp.ToString();
        iniFileR["UserSettings"]["GraphSBS"]                = props.GraphSBS.ToString();
        iniFileR["UserSettings"]["GraphTBS"]                = props.GraphTBS.ToString();
        iniFileR["UserSettings"]["GraphWetting"]            = props.GraphWetting.ToString();

        // BBS
        iniFileR["BBS"]["Development Threshold"]  = thresholds.BbsDevelopmentThreshold.DegDaysF.ToString();
        // Temperatures are written as their Fahrenheit value and degree days as unrounded
        // DegDaysF, matching the reader's InDegF factories.
        iniFileR["BBS"]["Temp High"]              = thresholds.BbsTempHigh.DegF.ToString();
        iniFileR["BBS"]["Temp Low"]               = thresholds.BbsTempLow.DegF.ToString();

        // BHWTR 
        iniFileR["BHWTR"]["High EIP Limit"]       = thresholds.BhwtrHighEipLimit.ToString();
        iniFileR["BHWTR"]["Infection Temp Threshold"]    = thresholds.InfectionTemperatureThreshold.DegF.ToString();

        // CBS
        iniFileR["CBS"]["Development Threshold"]  = thresholds.CbsSymptomThreshold.DegDaysF.ToString();
        // The CBS and CMS symptom thresholds go under the key Development Threshold, the same key
        // the reader maps back to CbsSymptomThreshold and CmsSymptomThreshold.
        iniFileR["CBS"]["Temp High"]              = thresholds.CbsTempHigh.DegF.ToString();
        iniFileR["CBS"]["Temp Low"]               = thresholds.CbsTempLow.DegF.ToString();

        // CMS
        iniFileR["CMS"]["Development Threshold"]  = thresholds.CmsSymptomThreshold.DegDaysF.ToString();
        iniFileR["CMS"]["Temp High"]              = thresholds.CmsTempHigh.DegF.ToString();
        iniFileR["CMS"]["Temp Low"]               = thresholds.CmsTempLow.DegF.ToString();

        // Other stuff
        iniFileR["General"]["Heat Calculation Method"] = thresholds.DegreeDayCalculationMethod.ToString();

        // EIP
        iniFileR["EIP"]["Blossom Life Threshold"]   = thresholds.EipBlossomLifeThreshold.DegDaysF.ToString();
        // The degree-hour threshold is a plain number and is written without any unit conversion.
        iniFileR["EIP"]["Degree Hour Threshold"]    = thresholds.EipDegreeHourThreshold.ToString();
        iniFileR["EIP"]["Discount Freeze Temp"]     = thresholds.EipDiscountFreezeTemp.DegF.ToString();
        iniFileR["EIP"]["Discount Temp"]            = thresholds.EipDiscountTemp.DegF.ToString();
        iniFileR["EIP"]["Temp High"]                = thresholds.EipTempHigh.DegF.ToString();
        iniFileR["EIP"]["Temp Low"]                 = thresholds.EipTempLow.DegF.ToString();
        iniFileR["EIP"]["Window Temp High"]         = thresholds.EipWindowTempHigh.DegF.ToString();
        iniFileR["EIP"]["Window Temp Low"]          = thresholds.EipWindowTempLow.DegF.ToString();
        iniFileR["EIP"]["Blossom Kill Temp"]        = thresholds.EipBlossomKillTemp.DegF.ToString();


        // SBS
        iniFileR["SBS"]["Insect Temp High"]         = thresholds.InsectTempHigh.DegF.ToString();
        iniFileR["SBS"]["Insect Temp Low"]          = thresholds.InsectTempLow.DegF.ToString();
        iniFileR["SBS"]["Insect Vector Threshold"]  = thresholds.InsectVectorThreshold.DegDaysF.ToString();
        iniFileR["SBS"]["Development Threshold"]    = thresholds.SbsDevelopmentThreshold.DegDaysF.ToString();
        iniFileR["SBS"]["Temp High"]                = thresholds.SbsTempHigh.DegF.ToString();
        iniFileR["SBS"]["Temp Low"]                 = thresholds.SbsTempLow.DegF.ToString();

        // TBS
        iniFileR["TBS"]["Development Threshold"]  = thresholds.TbsDevelopmentThreshold.DegDaysF.ToString();
        iniFileR["TBS"]["Temp High"]              = thresholds.TbsTempHigh.DegF.ToString();
        iniFileR["TBS"]["Temp Low"]               = thresholds.TbsTempLow.DegF.ToString();

        try
        {
            // Only the save is inside the try, and the finally restores the caller's culture even
            // when writing the file throws.
            iniFileR.Save( file );
        }
        finally
        {
            // restore the original culture settings
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }
    }
}
}
