/*
 * Command-line example for the 7.1 core. It loads the season file named by the first argument into
 * a DataFile and runs PredictionModel over its records and thresholds. It then prints a header row
 * and one fixed-width row per output day. With no argument it prints a usage line and exits with
 * 1; otherwise it exits with 0.
 */
using System;
using System.Collections.Generic;
using Maryblyt71.Core;

namespace Season71
{
    /// <summary>
    /// Opens a season file with the 7.1 core, runs the prediction model and prints one line per day.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: Season71 <season file>");
                return 1;
            }

            DataFile file = new DataFile();
            file.LoadFile(args[0]);
            IList<OutputRecord> days = new PredictionModel().GetPredictionOutputs(file.Records, file.ModelThresholds, true);

            Console.WriteLine("{0,-8} {1,-3} {2,5} {3,5} {4,4}  {5,-9}  {6,-16} {7,-8} {8,-8} {9,3}",
                "Date", "Ph", "Max", "Min", "EIP", "Risk", "BBS", "CBS", "TBS", "SBS");
            foreach (OutputRecord day in days)
            {
                // The header and the rows share one format string, so the columns line up. BBS and
                // TBS can hold several values a day and are joined with spaces.
                Console.WriteLine("{0,-8} {1,-3} {2,5} {3,5} {4,4}  {5,-9}  {6,-16} {7,-8} {8,-8} {9,3}",
                    day.Date.ToString("M/d/yy"), day.PhenologyCode, day.MaximumTemperature.DegF, day.MinimumTemperature.DegF,
                    day.EIP, Parser.GetBhwtrString(day.BlossomRiskFactors), string.Join(" ", day.BBS),
                    day.CBS.Type + " " + day.CBS.Value, string.Join(" ", day.TBS), day.SBS);
            }
            return 0;
        }
    }
}
