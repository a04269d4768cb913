/*
 * xUnit tests of PredictionModel output on short seasons. They cover EIP accumulation with its
 * window moves and cuts, blossom risk factors, the BBS, CMS/CBS, TBS and SBS clocks, the
 * degree-day method and the error on bad temperatures. Season rows carry phenology, maximum and
 * minimum, then optional wetness, trauma and spray.
 */
using System;
using System.Linq;
using Xunit;

namespace Maryblyt7.Core.Tests
{
    public class ModelTests
    {
        [Fact]
        public void LoadedSeasonGivesEipAndBlossomRisk()
        {
            DataFile file = new DataFile();
            file.LoadFile(Season.Write(
                "3/1/14,GT,60,40,0,,,",
                "3/2/14,,60,40,0,,,",
                "3/3/14,B,80,60,0.20,,,",
                "3/4/14,B,80,60,0.05,,,",
                "3/5/14,PF,70,50,0,,,"));

            var outputs = new PredictionModel().GetPredictionOutputs(file.Records, file.ModelThresholds, true);

            Assert.Equal(new[] { 0, 0, 73, 145, 0 }, outputs.Select(o => o.EIP));
            // On 3/3 EIP is under 100, so three factors give High. On 3/4 EIP 145 adds the fourth
            // factor and gives Infection.
            Assert.Equal("+ - + + H", Parser.GetBhwtrString(outputs[2].BlossomRiskFactors));
            Assert.Equal("+ + + + I", Parser.GetBhwtrString(outputs[3].BlossomRiskFactors));
        }

        [Fact]
        public void EipWindowMovesWhenItsDegreeDaysPassTheBlossomLife()
        {
            var outputs = Season.Run("B,80,60", "B,80,60", "B,80,60", "B,80,60");

            // EIP holds at 218 on the fourth day because the window moves to 3/2, as the note
            // records.
            Assert.Equal(new[] { 73, 145, 218, 218 }, outputs.Select(o => o.EIP));
            Assert.Contains("EIP Window >= 80DD - reduced from 90.0 to 60.0. Window moved to 3/2.", outputs[3].EipNotes);
        }

        [Fact]
        public void EipDiscountsASprayDayUnlessSprayingIsOff()
        {
            DataFile file = Season.Load("B,80,60", "B,80,60,0,,S", "B,80,60");
            file.ModelThresholds.SprayEffectiveness = 50;

            var sprayed = new PredictionModel().GetPredictionOutputs(file.Records, file.ModelThresholds, true);
            var unsprayed = new PredictionModel().GetPredictionOutputs(file.Records, file.ModelThresholds, false);

            // The day after the spray starts a new window and carries the spray day's EIP over.
            Assert.Equal(new[] { 73, 72, 145 }, sprayed.Select(o => o.EIP));
            Assert.Contains("Spray was used with 50% efficacy on 3/2.", sprayed[1].EipNotes);
            Assert.Equal(new[] { 73, 145, 218 }, unsprayed.Select(o => o.EIP));
        }

        [Fact]
        public void EipIsCutOnColdDaysAndResetByAFreeze()
        {
            var outputs = Season.Run("B,80,60", "B,80,60", "B,62,50", "B,62,50", "B,80,30", "B,80,60");

            // Trace: the first day at or below 65 F cuts 145 to 96, and the second halves it to
            // 49. A minimum under 32 F sets it to 0, and the next warm day restarts at 73.
            Assert.Equal(new[] { 73, 145, 96, 49, 0, 73 }, outputs.Select(o => o.EIP));
            Assert.Contains("DH reduced by 1/3 from 288.0 to 192.0 due to 1st day <= 65 F.", outputs[2].EipNotes);
            Assert.Contains(outputs[3].EipNotes, note => note.StartsWith("DH reduced by 1/2") && note.EndsWith("due to 2nd day <= 65 F."));
            Assert.Contains(outputs[4].EipNotes, note => note.StartsWith("DH set to 0.0 due to freezing temp < 32"));
        }

        [Fact]
        public void EipIsZeroOnABlossomKillDay()
        {
            var outputs = Season.Run("B,80,60", "B,80,60", "B,80,20", "B,80,60");

            // A minimum at or below 24 F gives that day an EIP of 0, and the window restarts the
            // next day.
            Assert.Equal(new[] { 73, 145, 0, 73 }, outputs.Select(o => o.EIP));
            Assert.Contains("Window moved to 3/4 due to temp <= 24 F.", outputs[2].EipNotes);
        }

        [Fact]
        public void EipIsZeroBeforeBloomAndFromPetalFall()
        {
            var outputs = Season.Run("GT,80,60", "B,80,60", "PF,80,60", "B,80,60");

            // The bloom record after petal fall still gives 0.
            Assert.Equal(new[] { 0, 73, 0, 0 }, outputs.Select(o => o.EIP));
        }

        [Fact]
        public void BlossomRiskCountsItsFactors()
        {
            // Day 0 is before bloom and has no factors. Day 4 at 60/40 leaves only blossoms, so
            // Low. Day 5 is warm but dry with EIP under the limit, so Medium.
            var outputs = Season.Run("GT,80,60", "B,80,60,0.09", "B,80,60", "B,80,60,0,,S", "B,60,40", "B,80,60", "B,80,60,0.10", "B,80,60");

            // Wetness of 0.09 in the day before is not enough; 0.10 is. A spray counts as wet.
            Assert.Equal(new[] { "-", "+ - + + H", "+ + - + H", "+ - + + H", "+ - - - L", "+ - - + M", "+ + + + I", "+ + + + I" },
                outputs.Select(o => Parser.GetBhwtrString(o.BlossomRiskFactors)));
        }

        [Fact]
        public void BbsClockStartsTheDayAfterAnInfectionAndEndsAt100()
        {
            var outputs = Season.Run("B,80,60,0.05", "B,80,60,0.05", "PF,80,60", ",80,60", ",80,60", ",80,60", ",80,60", ",80,60", ",80,60", ",80,60");

            // Day 1 is the infection day. BBS first shows 15 on day 2, passes 100 with 102 on day
            // 8, and then reports 0 in the retired slot.
            Assert.Equal(RiskLevel.Infection, outputs[1].BlossomRiskFactors.Risk);
            Assert.Empty(outputs[1].BBS);
            Assert.Equal(new[] { 15 }, outputs[2].BBS);
            Assert.Equal(new[] { 102 }, outputs[8].BBS);
            Assert.Equal(new[] { 0 }, outputs[9].BBS);
        }

        [Fact]
        public void CmsRunsTo100ThenCbsFromTheNextDay()
        {
            var outputs = Season.Run(Enumerable.Repeat(",90,70", 13).Prepend("GT,90,70").ToArray());

            // CMS counts from the GreenTip day and stops at 102 on day 7. CBS starts on day 8 and
            // passes 100 with 121 on day 12, and later days are CBS 0.
            Assert.Equal(new[] { "CMS 13", "CMS 89", "CMS 102", "CBS 24", "CBS 121", "CBS 0" },
                new[] { 0, 6, 7, 8, 12, 13 }.Select(i => outputs[i].CBS.Type + " " + outputs[i].CBS.Value));
        }

        [Fact]
        public void TbsClockStartsOnTraumaOrFrostOnceEipReached100()
        {
            var outputs = Season.Run("B,80,60,0,H", "B,80,60,0,H", "B,60,28", "B,80,60");

            // Day 0 has trauma but EIP under 100, so no clock starts. Day 1's trauma with EIP 145
            // starts one that reports 0 that day. Day 2's frost starts a second, listed after the
            // first.
            Assert.Empty(outputs[0].TBS);
            Assert.Equal(new[] { 0 }, outputs[1].TBS);
            Assert.Equal(new[] { 1, 0 }, outputs[2].TBS);
            Assert.Equal(new[] { 16, 15 }, outputs[3].TBS);

            // A frost night on a day whose EIP is still at least 100 starts one clock, not two.
            var frost = Season.Run("B,95,85", "B,95,26", "B,80,60");
            Assert.Equal(new[] { 15 }, frost[2].TBS);
        }

        [Fact]
        public void SbsWaitsForInsectHeatFromGreenTipAndCbs()
        {
            DataFile file = Season.Load(Enumerable.Repeat(",90,70", 12).Prepend("GT,90,70").Append("PF,90,70").Concat(Enumerable.Repeat(",90,70", 3)).ToArray());
            file.ModelThresholds.InsectVectorThreshold = DegreeDay.InDegF(60);

            var outputs = new PredictionModel().GetPredictionOutputs(file.Records, file.ModelThresholds, true);

            // CBS reaches 100 on day 12, and the insect heat passed 60 DD long before.
            Assert.Equal(new[] { 0, 24, 49 }, outputs.Skip(12).Take(3).Select(o => o.SBS));
        }

        [Fact]
        public void DoubleSineGivesOtherEipThanSingleSine()
        {
            DataFile file = Season.Load("B,80,60", "B,80,70");

            var single = new PredictionModel().GetPredictionOutputs(file.Records, file.ModelThresholds, true);
            file.ModelThresholds.DegreeDayCalculationMethod = HeatClockType.DoubleSine;
            var doubleSine = new PredictionModel().GetPredictionOutputs(file.Records, file.ModelThresholds, true);

            // Under double sine, day two's 70 F minimum also revises day one's heat, which raises
            // the second EIP.
            Assert.Equal(new[] { 73, 194 }, single.Select(o => o.EIP));
            Assert.Equal(new[] { 73, 218 }, doubleSine.Select(o => o.EIP));
        }

        [Fact]
        public void ModelRejectsADayWithMinimumAboveMaximum()
        {
            DataFile file = Season.Load("B,80,60", "B,60,61");

            // The minimum-above-maximum check surfaces through the model as a plain Exception with
            // this message.
            var error = Assert.Throws<Exception>(() => new PredictionModel().GetPredictionOutputs(file.Records, file.ModelThresholds, true));
            Assert.Equal("tmin must not be greater than tmax", error.Message);
        }
    }
}
