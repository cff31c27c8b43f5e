/*
 * Checks TrainActionModel's range bookkeeping. Readings are judged against a range per measure, a
 * measure with no range is never out, and the model is out when any measure is out. Updating needs
 * an existing range, and Reset clears the ranges and the position.
 */
using Com.Torvafen.ZalroVexPro.Model;
using Xunit;

namespace zalroVexPro.Tests
{
    // The training model: target ranges per body measure and the live readings checked against them.
    public class TrainRangeTests
    {
        [Fact]
        public void AReadingOutsideItsRangeIsOutAndTheEndsAreIn()
        {
            TrainActionModel model = new TrainActionModel();
            model.AddTrainObjectRange(TrainObjectState.Shoulders, -20, 30);
            model.AddTrainObjectRange(TrainObjectState.Head, -5, 5);
            // No readings have been set yet, so nothing counts as out.
            Assert.False(model.IsOutRange());

            model.SetCurrentValue(30f, TrainObjectState.Shoulders);
            model.SetCurrentValue(-5f, TrainObjectState.Head);
            // Both readings sit exactly on a limit (30 and -5), so the limits are inclusive.
            Assert.False(model.IsOutRange());

            // 31 is one past the Shoulders maximum of 30.
            model.SetCurrentValue(31f, TrainObjectState.Shoulders);
            Assert.True(model.IsOutRange(TrainObjectState.Shoulders));
            Assert.False(model.IsOutRange(TrainObjectState.Head));
            // One measure out is enough to make the whole model out.
            Assert.True(model.IsOutRange());

            // A new range for the same measure keeps the reading and judges it again; the limits count
            // either way round.
            model.AddTrainObjectRange(TrainObjectState.Shoulders, 40, -20);
            // Reversed limits give the range -20 to 40, and 31 is inside it.
            Assert.False(model.IsOutRange());
        }

        [Fact]
        public void MeasuresWithoutARangeAreIgnoredAndResetDropsEveryRange()
        {
            TrainActionModel model = new TrainActionModel();
            model.SetCurrentValue(90f, TrainObjectState.Knees);
            // With no Knees range yet, the update adds none, as the next three asserts show.
            model.UpdateTrainObjectRange(TrainObjectState.Knees, 0, 10);
            Assert.False(model.Contains(TrainObjectState.Knees));
            Assert.False(model.IsOutRange(TrainObjectState.Knees));
            Assert.Null(model.GetRangeObject(TrainObjectState.Knees));

            model.AddTrainObjectRange(TrainObjectState.Knees, 0, 10);
            model.SetCurrentValue(12f, TrainObjectState.Knees);
            // Widening the maximum to 15 brings the reading of 12 back inside.
            model.UpdateTrainObjectRange(TrainObjectState.Knees, 0, 15);
            Assert.False(model.IsOutRange());
            // The position moves off Address, so Reset's return to Address can be seen.
            model.position = TrainPositionState.Impact;

            model.Reset();
            Assert.Equal(TrainPositionState.Address, model.position);
            Assert.False(model.Contains(TrainObjectState.Knees));
        }
    }
}
