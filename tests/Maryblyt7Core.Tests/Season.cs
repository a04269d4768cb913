using System.IO;
using System.Linq;

namespace Maryblyt7.Core.Tests
{
    /// <summary>
    /// Writes a season file in the V7 layout to a new temp folder and returns its path.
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
    }
}
