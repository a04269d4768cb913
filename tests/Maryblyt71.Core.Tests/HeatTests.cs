/*
 * Checks degree-day calculation: the single-sine method with lower and upper thresholds, its
 * rejection of a minimum above the maximum, null comparisons on DegreeDay, and how the double-sine
 * clock revises a day once the next day's minimum is known.
 */
using System;
using Xunit;

namespace Maryblyt71.Core.Tests
{
    public class HeatTests
    {
        [Theory]
        [InlineData(40, 45, 0)]
        [InlineData(60, 70, 15)]
        [InlineData(85, 95, 30)]
        [InlineData(40, 60, 3)]
        [InlineData(70, 90, 27)]
        [InlineData(40, 100, 17)]
        public void SingleSineCutsTheDayBetweenThresholds(double tmin, double tmax, double degreeDays)
        {
            SingleSineHeatCalculation calculation = new SingleSineHeatCalculation(Temperature.InDegF(50), Temperature.InDegF(80));

            // With thresholds 50 and 80, a 60..70 day lies between them and gives its mean 65 − 50
            // = 15. An 85..95 day is capped at 80 − 50 = 30, and 40..45 stays below and gives 0.
            Assert.Equal(degreeDays, calculation.CalculateDegreeDays(Temperature.InDegF(tmin), Temperature.InDegF(tmax)).DegDaysF);
        }

        [Fact]
        public void SingleSineRejectsMinimumAboveMaximum()
        {
            SingleSineHeatCalculation calculation = new SingleSineHeatCalculation(Temperature.InDegF(50), Temperature.InDegF(80));

            // Assert.Throws needs exactly Exception, not a subclass.
            Assert.Throws<Exception>(() => calculation.CalculateDegreeDays(Temperature.InDegF(61), Temperature.InDegF(60)));
        }

        [Fact]
        public void DegreeDayComparesWithNull()
        {
            DegreeDay none = null;

            Assert.True(none == null);
            Assert.False(DegreeDay.InDegF(5) == null);
            Assert.True(DegreeDay.InDegF(5) != null);
            Assert.False(DegreeDay.InDegF(5) != DegreeDay.InDegF(5));
        }

        [Fact]
        public void DoubleSineClockCorrectsThePreviousDayWithTheNextMinimum()
        {
            IHeatClock clock = new HeatClockFactory(HeatClockType.DoubleSine).GetHeatClock(Temperature.InDegF(50), Temperature.InDegF(90));

            clock.Add(Temperature.InDegF(50), Temperature.InDegF(70));
            // On its own, the first day counts its mean of 60 minus the 50 threshold.
            Assert.Equal(10, clock.GetDegreeDaysOverThreshold().DegDaysF);

            // The first day becomes half of 50..70 plus half of 60..70: 5 + 7.5; the new day counts 20.
            clock.Add(Temperature.InDegF(60), Temperature.InDegF(80));
            Assert.Equal(32.5, clock.GetDegreeDaysOverThreshold().DegDaysF);
        }
    }
}
