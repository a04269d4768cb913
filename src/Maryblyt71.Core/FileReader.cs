/*
 * Reads comma-separated weather files into InputRecord lists in two formats behind the shared
 * ReadFile entry point. Both readers split each line on commas, strip one pair of surrounding
 * double quotes from each field, and parse under the invariant culture, restoring the thread's
 * culture in a finally block. The version 5 reader builds dates from month and day columns plus a
 * supplied year and numbers records by line order. The version 7 reader takes full dates, drops
 * repeated dates, numbers records by days elapsed since the first date and returns them in date
 * order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Maryblyt71.Core
{    
    public abstract class FileReader
    {
        public abstract IList<InputRecord> ReadFile(string file);
    }

    public class V5FileReader : FileReader
    {
        /// <summary>
        /// These three values are fixed at construction and passed to every ReadVersion5File call;
        /// the metric and international flags reach only the Parser calls.
        /// </summary>
        private bool FileIsInMetric;
        private bool FileIsInternational;
        private int Year;

        public V5FileReader(int year, bool metric, bool international)
        {
            Year = year;
            FileIsInMetric = metric;
            FileIsInternational = international;
        }

        public override IList<InputRecord> ReadFile(string file)
        {
            return ReadVersion5File(file, Year, FileIsInMetric, FileIsInternational);
        }

        private static IList<InputRecord> ReadVersion5File(string file, int year, bool metric,
            bool international)
        {
            StreamReader reader = File.OpenText(file);
            List<InputRecord> records = new List<InputRecord>();
            // The invariant culture makes DateTime.Parse read the built string as month/day/year,
            // whatever the user's regional settings are.
            CultureInfo originalCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            try
            {
                while (!reader.EndOfStream)
                {
                    string[] array = reader.ReadLine().Split(',');
                    // A blank line splits into one empty field and is skipped. A short line
                    // throws on the indexing below.
                    if (array.Length == 0 || array[0].Length == 0) continue;
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (array[i].Length > 1 && array[i].StartsWith("\"") && array[i].EndsWith("\""))
                        {
                            array[i] = array[i].Substring(1, array[i].Length - 2);
                        }
                    }
                    InputRecord record = new InputRecord();
                    int index = 0;
                    // Columns are month, day, maximum, minimum, wetness, trauma, spray, notes and
                    // phenology code. The year comes from the constructor, so every record in one
                    // file falls in that year, and fields past the ninth are ignored.
                    record.Date = DateTime.Parse(string.Format("{0}/{1}/{2}", array[index++], array[index++], year));
                    record.MaximumTemperature = Parser.ParseTemp(array[index++], metric, international);
                    record.MinimumTemperature = Parser.ParseTemp(array[index++], metric, international);
                    record.Wetness = Parser.ParseWetness(array[index++], metric, international);
                    record.Trauma = Parser.ParseTrauma(array[index++]);
                    record.SprayApplied = Parser.ParseSpray(array[index++]);
                    record.Notes = array[index++];
                    record.PhenologyCode = array[index++];
                    // RecordId is the position among kept lines, so skipped blank lines leave no
                    // gaps.
                    record.RecordId = records.Count;
                    records.Add(record);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = originalCulture;
                reader.Close();
            }
            Thread.CurrentThread.CurrentCulture = originalCulture;
            return records;
        }
    }

    public class V7FileReader : FileReader
    {
        public override IList<InputRecord> ReadFile(string file)
        {
            return ReadVersion7File(file);
        }

        private static IList<InputRecord> ReadVersion7File(string file)
        {
            StreamReader reader = File.OpenText(file);
            List<InputRecord> records = new List<InputRecord>();
            CultureInfo ci = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            try
            {
                while (!reader.EndOfStream)
                {
                    string[] array = reader.ReadLine().Split(',');
                    if (array.Length == 0) continue;
                    for (int i = 0; i < array.Length; i++)
                    {
                        // The length check stops a lone quote from being cut to a negative length.
                        if (array[i].Length > 1 && array[i].StartsWith("\"") && array[i].EndsWith("\""))
                        {
                            array[i] = array[i].Substring(1, array[i].Length - 2);
                        }
                    }
                    if (array[0].Length == 0)
                        continue;

                    // Skips lines whose first field does not begin with a digit, such as the
                    // quoted header row FileWriter writes, which reads Date once its quotes are
                    // stripped.
                    if ("0123456789".IndexOf(array[0][0]) == -1) continue;

                    InputRecord record = new InputRecord();
                    int index = 0;
                    // The columns follow FileWriter's order: date, phenology, maximum, minimum,
                    // wetness, trauma, spray, notes. Temperatures and wetness are always parsed
                    // with both unit flags false.
                    record.Date = DateTime.Parse(array[index++]);
                    record.PhenologyCode = array[index++];
                    record.MaximumTemperature = Parser.ParseTemp(array[index++], false, false);
                    record.MinimumTemperature = Parser.ParseTemp(array[index++], false, false);
                    record.Wetness = Parser.ParseWetness(array[index++], false, false);
                    record.Trauma = Parser.ParseTrauma(array[index++]);
                    record.SprayApplied = Parser.ParseSpray(array[index++]);
                    record.Notes = array[index++];

                    records.Add(record);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = ci;
                reader.Close();
            }

            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // Keyed by date, so the first record for a given date is kept and later duplicates are
            // dropped.
            SortedList<DateTime, InputRecord> dates = new SortedList<DateTime, InputRecord>();
            foreach (InputRecord r in records)
            {
                if (dates.IndexOfKey(r.Date) == -1)
                {
                    dates.Add(r.Date, r);
                }
            }

            if (dates.Count > 0)
            {
                // RecordId becomes the number of days since the earliest date; for example, 4/1,
                // 4/2 and 4/5 get 0, 1 and 4. A gap of less than a whole day, from dates with time
                // parts, still counts as 1, so ids stay distinct.
                dates.Values[0].RecordId = 0;
                for (int i = 1; i < dates.Count; i++)
                {
                    DateTime prevDate = dates.Values[i-1].Date;

                    TimeSpan span = (dates.Values[i].Date) - prevDate;
                    int increment = span.Days;
                    if (increment == 0) increment = 1;
                    dates.Values[i].RecordId = dates.Values[i-1].RecordId + increment;
                }
            }

            // Sorting again by RecordId keeps date order; the returned list is this SortedList's
            // Values view, which does not support adding or removing.
            SortedList<int, InputRecord> sortedRecords = new SortedList<int, InputRecord>();
            foreach (InputRecord r in dates.Values)
            {
                sortedRecords.Add(r.RecordId, r);
            }

            Thread.CurrentThread.CurrentCulture = ci;
            return sortedRecords.Values;
        }
    }
}
