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
            Assert.Equal("+ - + + H", Parser.GetBhwtrString(outputs[2].BlossomRiskFactors));
            Assert.Equal("+ + + + I", Parser.GetBhwtrString(outputs[3].BlossomRiskFactors));
        }
    }
}
