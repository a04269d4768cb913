/*
 * Writes a DataFile's input records as a quoted, comma-separated text file with a fixed header
 * row, CRLF line endings and invariant-culture formatting, in the column order the version 7
 * reader parses. The whole file is built in memory and written with one File.WriteAllText call,
 * which replaces any existing file after only a trace warning. The private Get overloads turn
 * trauma and wetness values into short letter codes and wrap every field in double quotes.
 */
using System.IO;
using System.Threading;
using System.Globalization;
using System.Text;
using System.Diagnostics;

namespace Maryblyt71.Core
{
    public class FileWriter
    {
        const string DELIMITER = ",";

        public static void WriteFile(DataFile dataFile, string filename)
        {
            if (File.Exists(filename))
            {
                Trace.WriteLine("Warning: FileWriter.WriteFile: overwriting " + filename);
            }
            
            // The culture is switched before any formatting, so dates and decimals come out the
            // same on every machine.
            CultureInfo ci = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            StringBuilder sb = new StringBuilder();
            sb.Append(Get("Date")).Append(DELIMITER);
            sb.Append(Get("Phenology")).Append(DELIMITER);
            sb.Append(Get("Max Temp (F)")).Append(DELIMITER);
            sb.Append(Get("Min Temp (F)")).Append(DELIMITER);
            sb.Append(Get("Wetness (in)")).Append(DELIMITER);
            sb.Append(Get("Trauma")).Append(DELIMITER);
            sb.Append(Get("Spray")).Append(DELIMITER);
            sb.Append(Get("Notes"));
            sb.Append("\r\n");

            foreach (InputRecord record in dataFile.Records) 
            {
                // Dates use a two-digit year in M/d/yy form, such as 4/5/21, and temperatures are
                // written in Fahrenheit with one decimal place.
                sb.Append(Get(record.Date.ToString("M/d/yy"))).Append(DELIMITER);
                sb.Append(Get(record.PhenologyCode)).Append(DELIMITER);
                sb.Append(Get(record.MaximumTemperature.DegF.ToString("0.0"))).Append(DELIMITER);
                sb.Append(Get(record.MinimumTemperature.DegF.ToString("0.0"))).Append(DELIMITER);
                // Non-rain wetness is written as the D or F letter from the WetnessType overload.
                sb.Append(Get(record.Wetness)).Append(DELIMITER);
                sb.Append(Get(record.Trauma)).Append(DELIMITER);
                // Spray is written as S or as an empty quoted field.
                sb.Append(Get(record.SprayApplied ? "S" : "")).Append(DELIMITER);
                sb.Append(Get(record.Notes));
                sb.Append("\r\n");
            }

            try
            {
                File.WriteAllText(filename, sb.ToString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = ci;
            }
        }

        /// <summary>
        /// Hail, wind and frost become H, W and F, no trauma becomes an empty field, and any other
        /// value is written as its enum name.
        /// </summary>
        private static string Get(Trauma w)
        {
            switch (w)
            {
                case Trauma.Hail:
                    return Get("H");
                case Trauma.Wind:
                    return Get("W");
                case Trauma.Frost:
                    return Get("F");
                case Trauma.None:
                    return Get("");
                default:
                    return Get(w.ToString());
            }
        }

        private static string Get(Wetness w)
        {
            // Rain is written as inches with two decimals, such as 0.25.
            if (w.Cause == WetnessType.Rain)
                return Get(w.Inches.ToString("0.00"));
            else
                return Get(w.Cause);
        }

        private static string Get(WetnessType w)
        {
            switch (w)
            {
                case WetnessType.Rain:
                    return Get("R");
                case WetnessType.Dew:
                    return Get("D");
                case WetnessType.Fog:
                    return Get("F");
                default:
                    return Get(w.ToString());
            }
        }

        /// <summary>
        /// Every field passes through here; null becomes an empty quoted string.
        /// </summary>
        private static string Get(object o)
        {
            if (o == null) o = "";
            return string.Format("\"{0}\"", o);
        }
    }
}
