/*
 * Reads a season's INI settings file into new SeasonProperties and ModelThresholds objects. A
 * missing file yields defaults. Otherwise the thread culture is switched to invariant while
 * parsing, so numbers written by SettingsWriter parse the same on any locale. Season and display
 * options fall back to defaults when they are absent, while every threshold value is parsed with
 * no fallback.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Gajatko.IniFiles;

namespace Maryblyt7.Core
{
    public class SettingsReader
    {
        /// <summary>
        /// Degree-hour values stay a plain double, unlike GetDD, which wraps degree days.
        /// </summary>
        private static double GetDH(string val)
        {
            return double.Parse(val);
        }

        /// <summary>
        /// Stored values are Fahrenheit degree days and are taken unrounded.
        /// </summary>
        private static DegreeDay GetDD(string val)
        {
            return DegreeDay.InDegF( double.Parse(val) );
        }

        private static Temperature GetTemp(string val)
        {
            return Temperature.InDegF( double.Parse(val) ) ;
        }

        /// <summary>
        /// Null gives the default. bool.Parse accepts True or False in any letter case, and any
        /// other text is traced and also yields the default.
        /// </summary>
        private static bool GetBool( string val, bool defaultVal)
        {
            if ( val == null ) return defaultVal;
            try {
                return bool.Parse( val );
            }
            catch ( Exception e ) {
                Trace.WriteLine( e ) ;
                return defaultVal ;
            }
        }
        
        /// <summary>
        /// Both outputs are assigned before the file check, as out parameters require, so a caller
        /// gets default objects when no file exists.
        /// </summary>
        public static void ReadSettings(string file, 
                    out SeasonProperties props, out ModelThresholds thresholds)
        {
            props = new SeasonProperties();
            thresholds = new ModelThresholds ( props.SeasonType);

            if ( !File.Exists( file ) ) return;  // nothing to read

            System.Globalization.CultureInfo originalCulture = (System.Globalization.CultureInfo)
            Thread.CurrentThread.CurrentCulture.Clone();
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;


            IniFile iniFileR = IniFile.FromFile( file );

            props.Variety = iniFileR["SeasonProperties"]["Variety"];
            props.Orchard = iniFileR["SeasonProperties"]["Orchard"];
            // Any value other than APPLES in any letter case gives Pears.
            props.SeasonType = (iniFileR["SeasonProperties"]["Season Type"].ToUpper() == "APPLES") 
                ? Core.SeasonType.Apples : Core.SeasonType.Pears;
            // The writer stores line breaks as the literal token <\n> so the description fits on
            // one INI line; this turns them back into CRLF.
            props.Description = iniFileR["SeasonProperties"]["Description"].Replace("<\\n>", "\r\n");
            // Only the exact texts Metric and International switch these to false; anything else
            // keeps the US defaults.
            props.DefaultUnitsToUS = iniFileR["SeasonProperties"]["Units"] == "Metric" ? false : true;
            props.DefaultDecimalsToUS = iniFileR["SeasonProperties"]["Decimal"] == "International" ? false : true;

            // An absent or empty key turns the alert on; any other value means on only when it is
            // exactly On.
            if ( iniFileR["SeasonProperties"]["InfectionAlert"] != string.Empty
                && iniFileR["SeasonProperties"]["InfectionAlert"] != null ) {
                    props.InfectionAlertOn = iniFileR["SeasonProperties"]["InfectionAlert"] == "On" ? true : false;
            } else
                props.InfectionAlertOn = true;

            props.GraphAvgTemp =
                GetBool(iniFileR["UserSettings"]["GraphAvgTemp"], props.GraphAvgTemp);
            props.GraphBBS =
                GetBool( iniFileR["UserSettings"]["GraphBBS"], props.GraphBBS);
            props.GraphCBS =
                GetBool( iniFileR["UserSettings"]["GraphCBS"], props.GraphCBS);
            props.GraphEIP =
                GetBool( iniFileR["UserSettings"]["GraphEIP"], props.GraphEIP);
            props.GraphHorizontalLine =
                GetBool( iniFileR["UserSettings"]["GraphHorizontalLine"], props.GraphHorizontalLine );
            props.GraphInfection =
                GetBool( iniFileR["UserSettings"]["GraphInfection"], props.GraphInfection );
            props.GraphMaxTemp =
                GetBool( iniFileR["UserSettings"]["GraphMaxTemp"], props.GraphMaxTemp );
            props.GraphMinTemp =
                GetBool( iniFileR["UserSettings"]["GraphMinTemp"], props.GraphMinTemp );
            props.GraphSBS =
                GetBool( iniFileR["UserSettings"]["GraphSBS"], props.GraphSBS );
            props.GraphTBS =
                GetBool( iniFileR["UserSettings"]["GraphTBS"], props.GraphTBS );
            props.GraphWetting =
                GetBool( iniFileR["UserSettings"]["GraphWetting"], props.GraphWetting );


            // Recreated once the season type is known so that its defaults match it. The fields
            // set below are then overwritten from the file, and the rest keep those defaults. From
            // here on there is no fallback, so each value must hold a number in invariant format
            // or parsing throws.
            thresholds = new ModelThresholds ( props.SeasonType );
            
            // BBS
            thresholds.BbsDevelopmentThreshold = GetDD( iniFileR["BBS"]["Development Threshold"]);
            thresholds.BbsTempHigh             = GetTemp( iniFileR["BBS"]["Temp High"]);
            thresholds.BbsTempLow              = GetTemp( iniFileR["BBS"]["Temp Low"]);

            // BHWTR 
            thresholds.BhwtrHighEipLimit                = int.Parse( iniFileR["BHWTR"]["High EIP Limit"]);
            thresholds.InfectionTemperatureThreshold    = GetTemp( iniFileR["BHWTR"]["Infection Temp Threshold"]);

            // CBS
            thresholds.CbsSymptomThreshold  = GetDD( iniFileR["CBS"]["Development Threshold"]);
            thresholds.CbsTempHigh          = GetTemp( iniFileR["CBS"]["Temp High"]);
            thresholds.CbsTempLow           = GetTemp( iniFileR["CBS"]["Temp Low"]);

            // CMS
            thresholds.CmsSymptomThreshold      = GetDD( iniFileR["CMS"]["Development Threshold"]);
            thresholds.CmsTempHigh              = GetTemp( iniFileR["CMS"]["Temp High"]);
            thresholds.CmsTempLow               = GetTemp( iniFileR["CMS"]["Temp Low"]);

            // Other stuff
            thresholds.DegreeDayCalculationMethod =
                (iniFileR["General"]["Heat Calculation Method"] == HeatClockType.DoubleSine.ToString())
                    ? HeatClockType.DoubleSine : HeatClockType.SingleSine;

            // EIP
            thresholds.EipBlossomLifeThreshold  = GetDD( iniFileR["EIP"]["Blossom Life Threshold"]);
            thresholds.EipDegreeHourThreshold   = GetDH( iniFileR["EIP"]["Degree Hour Threshold"]);
            thresholds.EipDiscountFreezeTemp    = GetTemp( iniFileR["EIP"]["Discount Freeze Temp"]);
            thresholds.EipDiscountTemp          = GetTemp( iniFileR["EIP"]["Discount Temp"]);
            thresholds.EipTempHigh              = GetTemp( iniFileR["EIP"]["Temp High"]);
            thresholds.EipTempLow               = GetTemp( iniFileR["EIP"]["Temp Low"]);
            thresholds.EipWindowTempHigh        = GetTemp( iniFileR["EIP"]["Window Temp High"]);
            thresholds.EipWindowTempLow         = GetTemp( iniFileR["EIP"]["Window Temp Low"]);
            thresholds.EipBlossomKillTemp       = GetTemp( iniFileR["EIP"]["Blossom Kill Temp"]);

            // misc stuff
            if ( iniFileR["SeasonProperties"]["Spray Effectiveness"] != string.Empty
                && iniFileR["SeasonProperties"]["Spray Effectiveness"] != null ) {
                    thresholds.SprayEffectiveness = Convert.ToDouble(iniFileR["SeasonProperties"]["Spray Effectiveness"]);
            }
            else
                thresholds.SprayEffectiveness = 100;

            // SBS
            thresholds.InsectTempHigh           = GetTemp( iniFileR["SBS"]["Insect Temp High"]);
            thresholds.InsectTempLow            = GetTemp( iniFileR["SBS"]["Insect Temp Low"]);
            thresholds.InsectVectorThreshold    = GetDD( iniFileR["SBS"]["Insect Vector Threshold"]);
            thresholds.SbsDevelopmentThreshold  = GetDD( iniFileR["SBS"]["Development Threshold"]);
            thresholds.SbsTempHigh              = GetTemp( iniFileR["SBS"]["Temp High"]);
            thresholds.SbsTempLow               = GetTemp( iniFileR["SBS"]["Temp Low"]);

            // TBS
            thresholds.TbsDevelopmentThreshold  = GetDD( iniFileR["TBS"]["Development Threshold"]);
            thresholds.TbsTempHigh              = GetTemp( iniFileR["TBS"]["Temp High"]);
            thresholds.TbsTempLow               = GetTemp( iniFileR["TBS"]["Temp Low"]);

            // Restores the culture saved at the start, so the caller's thread returns to its own
            // number formatting.
            Thread.CurrentThread.CurrentCulture = originalCulture;

        }
    }
}
