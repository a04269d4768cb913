/*
 * Checks how Parser turns single CSV tokens into typed values, with each token type tried on valid
 * codes and on input it cannot read, and how it prints a set of blossom risk factors.
 */
using Xunit;

namespace Maryblyt7.Core.Tests
{
    public class ParserTests
    {
        [Fact]
        public void ParseTempReadsMetricAndInternationalDecimals()
        {
            // With the second argument set, the value is read as Celsius: 20 × 9/5 + 32 = 68 F.
            Assert.Equal(68, Parser.ParseTemp("20", true, false).DegF, 6);
            Assert.Equal(12.5, Parser.ParseTemp("12,5", false, true).DegF, 6);
            Assert.Equal(54.5, Parser.ParseTemp("12,5", true, true).DegF, 6);
            Assert.Equal(0, Parser.ParseTemp("", false, false).DegF);
        }

        [Fact]
        public void ParseWetnessReadsDewFogMillimetresAndFallsBackToZero()
        {
            Assert.Equal(WetnessType.Dew, Parser.ParseWetness("D", false, false).Cause);
            Assert.Equal(WetnessType.Fog, Parser.ParseWetness("fog", false, false).Cause);
            // With the metric flag, wetness is read in millimetres: 12.7 / 25.4 = 0.5 inches.
            Assert.Equal(0.5, Parser.ParseWetness("12.7", true, false).Inches, 6);
            Wetness unparsable = Parser.ParseWetness("x", false, false);
            Assert.Equal(WetnessType.Rain, unparsable.Cause);
            Assert.Equal(0, unparsable.Inches);
        }

        [Theory]
        [InlineData("true", true)]
        [InlineData("FALSE", false)]
        [InlineData(" ", false)]
        [InlineData("?", false)]
        [InlineData("No", false)]
        [InlineData("S", true)]
        public void ParseSprayReadsBooleansAndLetters(string token, bool sprayed)
        {
            // Spelled-out booleans in any case and the letter S count as sprayed; blanks, unknown
            // marks and No do not.
            Assert.Equal(sprayed, Parser.ParseSpray(token));
        }

        [Theory]
        [InlineData("h", Trauma.Hail)]
        [InlineData("Wind", Trauma.Wind)]
        [InlineData("F", Trauma.Frost)]
        [InlineData("", Trauma.None)]
        [InlineData("x", Trauma.None)]
        public void ParseTraumaReadsTheFirstLetter(string token, Trauma trauma)
        {
            Assert.Equal(trauma, Parser.ParseTrauma(token));
        }

        [Theory]
        [InlineData("AG", Phenology.GreenTip)]
        [InlineData("pg", Phenology.GreenTip)]
        [InlineData("BL", Phenology.Bloom)]
        [InlineData("pf", Phenology.PetalFall)]
        [InlineData("XYZ", Phenology.Other)]
        [InlineData(null, Phenology.Other)]
        public void ParsePhenologyReadsCodes(string token, Phenology phenology)
        {
            // Codes are matched without regard to case, so AG and PG both mean green tip; unknown
            // codes and null give Other.
            Assert.Equal(phenology, Parser.ParsePhenology(token));
        }

        [Fact]
        public void BhwtrStringShowsTheFactorsAndRisk()
        {
            BlossomInfectionRiskFactors factors = new BlossomInfectionRiskFactors { BlossomsArePresent = true, PreviousWetnessThresholdMet = true, Risk = RiskLevel.Medium };

            // The two set flags give + in the first and third places, the unset factors give -,
            // and the risk letter ends the string.
            Assert.Equal("+ - + - M", Parser.GetBhwtrString(factors));
            // With no factors the string is a single dash.
            Assert.Equal("-", Parser.GetBhwtrString(null));
        }
    }
}
