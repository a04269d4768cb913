/*
 * Writes a data file's input records as a quoted, comma separated table in the version 7 column
 * order, with a header row first and CRLF line endings. Every field passes through an overloaded
 * Get, which maps enums to one-letter codes and wraps the text in double quotes. This lets
 * V7FileReader strip the quotes when it reads the file back. The whole table is built in memory
 * and written in one call, which replaces any existing file.
 */
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Globalization;

namespace Maryblyt7.Core
{
    /// <summary>
    /// A class that writes file data to a file.
    /// </summary>
    public class FileWriter
    {
        /// <summary>
        /// the delimiter value used for outputting
        /// csv data.
        /// </summary>
        private const string DELIMITER = ",";

        public static void WriteFile(DataFile dataFile, string filename)
        {
            //just a warning...
            if(File.Exists(filename))
            {
                // An existing file only triggers a trace warning; it is still overwritten below.
                Trace.WriteLine("Warning: FileWriter.WriteFile: overwriting " + filename);
            }

            CultureInfo culture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            // Invariant culture keeps a dot as the decimal separator so the comma delimited output
            // stays parseable. It is restored even if the write throws.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            StringBuilder str = new StringBuilder();

            str.Append(Get("Date")).Append(DELIMITER)
               .Append(Get("Phenology")).Append(DELIMITER)
               .Append(Get("Max Temp (F)")).Append(DELIMITER)
               .Append(Get("Min Temp (F)")).Append(DELIMITER)
               .Append(Get("Wetness (in)")).Append(DELIMITER)
               .Append(Get("Trauma")).Append(DELIMITER)
               .Append(Get("Spray")).Append(DELIMITER)
               .Append(Get("Notes")).Append("\r\n");


            foreach(InputRecord rec in dataFile.Records)
            {            
                // Dates use M/d/yy and temperatures are written in Fahrenheit with one decimal,
                // whatever units the input used; a sprayed day is written as S and an unsprayed
                // one as an empty field.
                str.Append(Get(rec.Date.ToString("M/d/yy"))).Append(DELIMITER)
                   .Append(Get(rec.PhenologyCode)).Append(DELIMITER)
                   .Append(Get(rec.MaximumTemperature.DegF.ToString("0.0"))).Append(DELIMITER)
                   .Append(Get(rec.MinimumTemperature.DegF.ToString("0.0"))).Append(DELIMITER)
                   .Append(Get(rec.Wetness)).Append(DELIMITER)
                   .Append(Get(rec.Trauma)).Append(DELIMITER)
                   .Append(Get(rec.SprayApplied ? "S" : "")).Append(DELIMITER)
                   .Append(Get(rec.Notes)).Append("\r\n");
            }

            try
            {
                //just overwrite - it is what it is
                File.WriteAllText(filename, str.ToString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }


        private static string Get(Trauma w)
        {
            switch(w)
            {
                case Trauma.Hail:
                    return Get("H");
                case Trauma.Wind:
                    return Get("W");
                // Frost here and fog in the wetness codes both write F, so only the column tells
                // them apart.
                case Trauma.Frost:
                    return Get("F");
                case Trauma.None:
                    return Get("");
                default:
                    // A value with no code falls back to its enum name.
                    return Get(w.ToString());
            }
        }

        private static string Get(Wetness w)
        {
            if (w.Cause == WetnessType.Rain)
            {
                // Rain is written as a number of inches, while dew and fog are written as their
                // D/F codes.
                return Get(w.Inches.ToString("0.00"));
            }
            else
            {
                return Get(w.Cause);
            }
        }

        private static string Get(WetnessType w)
        {
            switch(w)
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
        /// Null becomes an empty quoted field, so every field, even an empty one, is written as a
        /// pair of quotes; for example 65.0 becomes "65.0".
        /// </summary>
        private static string Get(object o)
        {
            if (o == null)
            {
                o = "";
            }

            return string.Format("\"{0}\"", o.ToString());
                
        }
    }
}
