/*
 * xUnit tests of season file handling in the 7 core. They cover loading a file with its companion
 * .props settings, reading V5 and V7 files, edit events and the dirty flag, and a save that loads
 * back unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Maryblyt7.Core.Tests
{
    public class FileTests
    {
        [Fact]
        public void LoadFileOrdersRecordsAndReadsItsSettings()
        {
            // The file lists 3/4 before 3/1 and holds two 3/1 records. Loading sorts by date,
            // keeps only the first 3/1 record and sets RecordId to the days since the earliest
            // date, so 3/4 gets 3.
            string path = Season.Write("3/4/14,B,70,50,0.1,,,", "3/1/14,GT,60,40,Dew,,,first", "3/1/14,ST,61,41,0,,,second");
            ModelThresholds thresholds = new ModelThresholds(SeasonType.Pears);
            thresholds.SprayEffectiveness = 50;
            // Settings are saved beside the season file as the path plus .props, which LoadFile
            // reads back.
            SettingsWriter.WriteSettings(new SeasonProperties { SeasonType = SeasonType.Pears, Variety = "Bartlett" }, thresholds, path + ".props");
            string plain = Season.Write("3/9/14,GT,60,40,0,,,");

            DataFile file = new DataFile();
            file.LoadFile(path);

            Assert.Equal(new[] { "0 GT first", "3 B " }, file.Records.Select(r => r.RecordId + " " + r.PhenologyCode + " " + r.Notes));
            Assert.Equal("Bartlett", file.SeasonProperties.Variety);
            Assert.Equal(SeasonType.Pears, file.SeasonProperties.SeasonType);
            // A Pears season gives a blossom life of 120 degree days, against 80 for Apples.
            Assert.Equal(120, file.ModelThresholds.EipBlossomLifeThreshold.DegDaysF);
            Assert.Equal(50, file.ModelThresholds.SprayEffectiveness);

            // LoadFromFile on a file with no .props falls back to Apples defaults and a spray
            // effectiveness of 100. Filename keeps the earlier path.
            file.LoadFromFile(plain);

            Assert.Equal(path, file.Filename);
            Assert.Equal(new DateTime(2014, 3, 9), file.Records.Single().Date);
            Assert.Equal(SeasonType.Apples, file.SeasonProperties.SeasonType);
            Assert.Equal(80, file.ModelThresholds.EipBlossomLifeThreshold.DegDaysF);
            Assert.Equal(100, file.ModelThresholds.SprayEffectiveness);
        }

        [Fact]
        public void V5FileIsReadInFileOrderWithTheGivenYear()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllLines(path, new[] { "3,15,20,5,12.7,H,S,first,B", "\"3\",\"10\",\"10\",\"0\",\"D\",\"\",\"\",\"\",\"AG\"", "" });

            // A V5 line holds month, day, maximum, minimum, wetness, trauma, spray, notes and
            // phenology, and the year comes from the constructor. Records keep file order, with
            // RecordIds 0 and 1 although 3/10 is earlier, and the blank last line yields no
            // record.
            var records = new V5FileReader(2014, true, false).ReadFile(path);

            Assert.Equal(new[] { new DateTime(2014, 3, 15), new DateTime(2014, 3, 10) }, records.Select(r => r.Date));
            Assert.Equal(new[] { 0, 1 }, records.Select(r => r.RecordId));
            // Values are converted: 20 C gives 68 F, 5 C gives 41 F and 12.7 mm gives 0.5 in.
            Assert.Equal(68, records[0].MaximumTemperature.DegF, 6);
            Assert.Equal(41, records[0].MinimumTemperature.DegF, 6);
            Assert.Equal(0.5, records[0].Wetness.Inches, 6);
            Assert.Equal(Trauma.Hail, records[0].Trauma);
            Assert.True(records[0].SprayApplied);
            Assert.Equal("first", records[0].Notes);
            Assert.Equal(Phenology.Bloom, records[0].Phenology);
            Assert.Equal(WetnessType.Dew, records[1].Wetness.Cause);
            Assert.Equal(Phenology.GreenTip, records[1].Phenology);
        }

        [Fact]
        public void V7FieldOfOneQuoteIsReadAsItIs()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllLines(path, new[] { Season.Header, "3/1/14,B,80,60,0,,,\"" });

            Assert.Equal("\"", new V7FileReader().ReadFile(path).Single().Notes);
        }

        [Fact]
        public void EditingMarksTheSeasonDirtyAndRaisesEvents()
        {
            DataFile file = new DataFile();
            var events = new List<string>();
            // IsDirty is read inside the handler to check that the flag is already set when the
            // event fires.
            file.DirtyStatusChanged += (s, e) => events.Add("dirty " + file.IsDirty);
            file.DataUpdated += (s, e) => events.Add("updated");
            file.DataRemoved += (s, e) => events.Add("removed");

            file.CreateNew();
            file.SetSeasonProperties(new SeasonProperties { SeasonType = SeasonType.Pears });
            file.UpdateData(new[] { new InputRecord { RecordId = 0 }, new InputRecord { RecordId = 1 } });
            file.RemoveData(7);
            file.RemoveData(0);

            // All the edits raise a single dirty event. CreateNew raises none of these events, and
            // RemoveData with an unknown id raises nothing.
            Assert.Equal(new[] { "dirty True", "updated", "removed" }, events);
            Assert.Equal(new[] { 1 }, file.Records.Select(r => r.RecordId));
            Assert.Equal(120, file.ModelThresholds.EipBlossomLifeThreshold.DegDaysF);

            DataFile apples = new DataFile();
            apples.SetSeasonProperties(new SeasonProperties());
            Assert.Equal(80, apples.ModelThresholds.EipBlossomLifeThreshold.DegDaysF);
        }

        [Fact]
        public void SavedSeasonLoadsBackTheSame()
        {
            DataFile file = Season.Load("GT,60,40.5,Dew,,,first", "B,70,50,Fog,H,S,second", "PF,75,55,0.25,W,,");
            file.SetSeasonProperties(new SeasonProperties { Description = "Block 4\r\nnorth rows", DefaultUnitsToUS = false });
            file.ModelThresholds.DegreeDayCalculationMethod = HeatClockType.DoubleSine;
            file.ModelThresholds.SprayEffectiveness = 60;
            string opened = file.Filename;
            string copy = Path.Combine(Path.GetDirectoryName(opened), "copy.csv");
            string saved = Path.Combine(Path.GetDirectoryName(opened), "saved.csv");

            // SaveCopy writes the CSV and its .props but leaves Filename and the dirty flag
            // unchanged. Save then takes the new name and clears the flag.
            file.SaveCopy(copy);

            Assert.True(File.Exists(copy) && File.Exists(copy + ".props"));
            Assert.Equal(opened, file.Filename);
            Assert.True(file.IsDirty);

            file.Save(saved);
            DataFile loaded = new DataFile();
            loaded.LoadFile(saved);

            // The saved form quotes every field, writes temperatures with one decimal and writes
            // dew as D in the wetness column.
            Assert.Equal("\"3/1/14\",\"GT\",\"60.0\",\"40.5\",\"D\",\"\",\"\",\"first\"", File.ReadAllLines(saved)[1]);
            Assert.Equal(saved, file.Filename);
            Assert.False(file.IsDirty);
            Func<InputRecord, string> show = r => $"{r.Date:d} {r.PhenologyCode} {r.MaximumTemperature.DegF} {r.MinimumTemperature.DegF} {r.Wetness.Cause} {r.Wetness.Inches} {r.Trauma} {r.SprayApplied} {r.Notes}";
            Assert.Equal(file.Records.Select(show), loaded.Records.Select(show));
            Assert.Equal("Block 4\r\nnorth rows", loaded.SeasonProperties.Description);
            Assert.False(loaded.SeasonProperties.DefaultUnitsToUS);
            Assert.Equal(HeatClockType.DoubleSine, loaded.ModelThresholds.DegreeDayCalculationMethod);
            Assert.Equal(60, loaded.ModelThresholds.SprayEffectiveness);
        }
    }
}
