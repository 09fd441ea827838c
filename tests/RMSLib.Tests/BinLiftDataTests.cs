/*
 * Tests that a new BinLiftData starts in Lifting with a first-signal time set and no missing data.
 * Once tag, arm lift and weight are expected, HasMissingData stays true until each has arrived.
 */
using System;
using RMSLib.AppData.BinCollecting;
using Xunit;

namespace RMSLib.Tests
{
    public class BinLiftDataTests
    {
        [Fact]
        public void HasMissingData_UntilEachExpectedSignalArrives()
        {
            var lift = new BinLiftData("General");
            Assert.Equal(BinLiftStatus.Lifting, lift.Status);
            Assert.NotEqual(DateTime.MinValue, lift.FirstSignalTime);
            Assert.False(lift.HasMissingData);

            lift.ExpectingRfidTag = true;
            lift.ExpectingArmLift = true;
            lift.ExpectingWeight = true;
            Assert.True(lift.HasMissingData);
            lift.HasRfidTag = true;
            Assert.True(lift.HasMissingData);
            lift.ArmLifted = true;
            Assert.True(lift.HasMissingData);
            // A weight of 0 still counts as received.
            lift.WeightInKg = 0;
            Assert.False(lift.HasMissingData);
        }
    }
}
