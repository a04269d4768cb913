/*
 * Reads comma separated weather and bloom rows into InputRecord lists through one abstract
 * ReadFile call, with two column layouts. Both readers switch the thread to the invariant culture
 * while parsing, strip one pair of surrounding quotes from each field, and put the caller's
 * culture back afterwards. The version 7 reader keeps only rows whose first field starts with a
 * digit and drops later rows that repeat an earlier date. It numbers the remaining records by
 * their day offset from the earliest date. The version 5 reader builds each date from month and
 * day columns plus a supplied year, and numbers rows in file order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Globalization;

namespace Maryblyt7.Core
{
    public abstract class FileReader
    {
        public abstract IList<InputRecord> ReadFile(string file);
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

            // The caller's culture is cloned so the finally block can restore it, while
            // DateTime.Parse reads dates in the invariant month-first format.
            CultureInfo original = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            try
            {
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    string[] parts = line.Split(',');

                    if (parts.Length == 0)
                    {
                        continue;
                    }

                    for (int i = 0; i < parts.Length; i++)
                    {
                        // A field such as "65" becomes 65; a lone quote character has length 1 and
                        // is left as it is.
                        if (parts[i].Length > 1 && parts[i].StartsWith("\"") && parts[i].EndsWith("\""))
                        {
                            parts[i] = parts[i].Substring(1, parts[i].Length - 2);
                        }
                    }

                    
                    
                    if (parts[0].Length == 0) continue;
                    // Rows whose first field doesn't start with a digit are skipped, such as the
                    // "Date" header row that FileWriter writes (its quotes are already stripped
                    // here).
                    if ("0123456789".IndexOf(parts[0][0]) == -1)
                    {
                        continue;
                    }
                            
                    InputRecord rec = new InputRecord();
                    
                    int fileIndex = 0;
                    // Columns are read in fixed order: date, phenology code, max, min, wetness,
                    // trauma, spray, notes. A row with fewer than eight fields throws
                    // IndexOutOfRangeException, which reaches the caller after the finally block
                    // has run.
                    rec.Date = DateTime.Parse(parts[fileIndex++]);
                    rec.PhenologyCode = parts[fileIndex++];
                    rec.MaximumTemperature = Parser.ParseTemp(parts[fileIndex++], false, false);
                    rec.MinimumTemperature = Parser.ParseTemp(parts[fileIndex++], false, false);
                    rec.Wetness = Parser.ParseWetness(parts[fileIndex++], false, false);
                    rec.Trauma = Parser.ParseTrauma(parts[fileIndex++]);
                    rec.SprayApplied = Parser.ParseSpray(parts[fileIndex++]);
                    rec.Notes = parts[fileIndex++];
                    
                    records.Add(rec);
                    
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = original;
                reader.Close();
            }

            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            //verify that we don't have dup records
            SortedList<DateTime, InputRecord> uniqueRecords = new SortedList<DateTime, InputRecord>();

            foreach (InputRecord rec in records)
            {
                // The SortedList keyed by date keeps the first record read for each date and
                // orders the records chronologically; later rows with the same date are dropped
                // without notice.
                if (uniqueRecords.IndexOfKey(rec.Date) == -1)
                {
                    uniqueRecords.Add(rec.Date, rec);
                }
            }

            //record others id's and spacing properly
            if (uniqueRecords.Count > 0)
            {
                // Ids are day offsets from the earliest date, so gaps in the data stay as gaps in
                // the ids: dates 4/1, 4/2 and 4/5 get ids 0, 1 and 4.
                uniqueRecords.Values[0].RecordId = 0;

                for (int i = 1; i < uniqueRecords.Count; i++)
                {
                    DateTime previousDate = uniqueRecords.Values[i - 1].Date;
                    TimeSpan timeDifference = uniqueRecords.Values[i].Date - previousDate;

                    int dayDifference = timeDifference.Days;
                    // Two distinct date keys less than a day apart (the same day at different
                    // times) give Days == 0, so the step is forced to 1 to keep ids unique for the
                    // id-keyed SortedList below.
                    if (dayDifference == 0)
                    {
                        dayDifference = 1;
                    }

                    uniqueRecords.Values[i].RecordId = uniqueRecords.Values[i - 1].RecordId + dayDifference;
                }
            }

            //create sorted list by record id that was assigned to fill-in gaps.
            SortedList<int, InputRecord> sortedRecords = new SortedList<int, InputRecord>();
            foreach (InputRecord rec in uniqueRecords.Values)
            {
                sortedRecords.Add(rec.RecordId, rec);
            }

            Thread.CurrentThread.CurrentCulture = original;

            // The values of the id-keyed list come back in id order, which matches date order.
            return sortedRecords.Values;
        }
    }


    public class V5FileReader : FileReader
    {
        /// <summary>
        /// Year, units and format flags are fixed at construction and applied to every row of the
        /// file.
        /// </summary>
        private int Year;
        private bool FileIsInMetric;
        private bool FileIsInternational;

        public V5FileReader(int year, bool metric, bool international)
        {
            Year = year;
            FileIsInMetric = metric;
            FileIsInternational = international;
        }

        public override IList<InputRecord> ReadFile(string file)
        {
            return ReadVersion5File(file, this.Year, this.FileIsInMetric, this.FileIsInternational);
        }

        private static IList<InputRecord> ReadVersion5File(string file, int year, bool metric, bool international)
        {
            StreamReader reader = File.OpenText(file);
            List<InputRecord> records = new List<InputRecord>();

            CultureInfo original = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            try
            {
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    string[] parts = line.Split(',');

                    // A blank line splits into one empty field and is skipped.
                    if (parts.Length == 0 || parts[0].Length == 0)
                    {
                        continue;
                    }

                    for (int i = 0; i < parts.Length; i++)
                    {
                        if ((parts[i].Length > 1 && parts[i].StartsWith("\"") && parts[i].EndsWith("\"")))
                        {
                            parts[i] = parts[i].Substring(1, parts[i].Length - 2);
                        }
                    }

                    InputRecord rec = new InputRecord();

                    int fileIndex = 0;
                    // Month and day come from the first two columns and the year from the
                    // constructor, joined as month/day/year, which the invariant culture parses
                    // month first.
                    rec.Date = DateTime.Parse(string.Format("{0}/{1}/{2}", parts[fileIndex++], parts[fileIndex++], year));
                    rec.MaximumTemperature = Parser.ParseTemp(parts[fileIndex++], metric, international);
                    rec.MinimumTemperature = Parser.ParseTemp(parts[fileIndex++], metric, international);
                    rec.Wetness = Parser.ParseWetness(parts[fileIndex++], metric, international);
                    rec.Trauma = Parser.ParseTrauma(parts[fileIndex++]);
                    rec.SprayApplied = Parser.ParseSpray(parts[fileIndex++]);
                    rec.Notes = parts[fileIndex++];
                    // Here the phenology code is the ninth column, not the second as in version 7,
                    // and the metric and international flags go to the temperature and wetness
                    // parsers.
                    rec.PhenologyCode = parts[fileIndex++];

                    // Ids follow row order, with no gap filling and no duplicate-date check,
                    // unlike the version 7 reader.
                    rec.RecordId = records.Count;

                    records.Add(rec);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = original;
                reader.Close();
            }

            Thread.CurrentThread.CurrentCulture = original;
            return records;
        }
    }
}
