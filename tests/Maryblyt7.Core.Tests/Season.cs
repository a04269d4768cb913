using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Maryblyt7.Core.Tests
{
    /// <summary>
    /// Writes season files in the V7 layout to a new temp folder and runs the model on them.
    /// </summary>
    internal static class Season
    {
        public const string Header = "\"Date\",\"Phenology\",\"Max Temp (F)\",\"Min Temp (F)\",\"Wetness (in)\",\"Trauma\",\"Spray\",\"Notes\"";

        /// <summary>
        /// Each row is date, phenology, max, min, wetness, trauma, spray, notes, unquoted.
        /// </summary>
        public static string Write(params string[] rows)
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "season.csv");
            File.WriteAllLines(file, new[] { Header }.Concat(rows.Select(row => "\"" + row.Replace(",", "\",\"") + "\"")));
            return file;
        }

        /// <summary>
        /// Loads rows without dates, one day each from 3/1/14; missing trailing fields are blank.
        /// </summary>
        public static DataFile Load(params string[] rows)
        {
            DataFile file = new DataFile();
            file.LoadFile(Write(rows.Select((row, day) => new DateTime(2014, 3, 1).AddDays(day).ToString("M/d/yy", CultureInfo.InvariantCulture)
                + "," + row + new string(',', 6 - row.Count(c => c == ','))).ToArray()));
            return file;
        }

        public static IList<OutputRecord> Run(params string[] rows)
        {
            DataFile file = Load(rows);
            return new PredictionModel().GetPredictionOutputs(file.Records, file.ModelThresholds, true);
        }
    }
}
