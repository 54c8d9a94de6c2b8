using System.Text.RegularExpressions;
using Xunit;

namespace RepairMachine.Tests
{
    /// <summary>The vehicle task forms (issue 10, second half) through the start: the scores the exam server gets.</summary>
    [Collection("exam")]
    public class VehicleTests
    {
        readonly ExamServer server;
        public VehicleTests(ExamServer server) { this.server = server; }

        static string[] Times(int n, string command) => Enumerable.Repeat(command, n).ToArray();

        internal static readonly string[] Drive =
        {
            "click @BtnLocker", "click @locker/START", "click @locker/Enter",
            "click @BtnAccelerator", "click @accelerator/Accelerate", "click @accelerator/Enter", "wait 7",
            "click @BtnAccelerator", "click @accelerator/Hold", "click @accelerator/Enter",
        };
        internal static readonly string[] LaneKeepOn = { "click @BtnLanekeepbutton", "click @lanekeepbutton/On", "click @lanekeepbutton/Enter" };
        internal static readonly string[] HandsOff = { "click @BtnSteeringwheel", "click @steeringwheel/Release", "click @steeringwheel/Enter", "wait 5" };

        [Fact]
        public void LaneKeepingCheckScoresStartSpeedAndHandsOff() =>
            Assert.Equal("0.2 0.4 0.4", server.Scores(23, "DynamiccheckForm", Drive.Concat(LaneKeepOn).Concat(HandsOff).ToArray()));

        [Fact]
        public void LaneKeepingRoadTestScoresTheDriveAndTheJudgement() =>
            Assert.Equal("0.2 0.2 0.3 0.1", server.Scores(24, "DynamiccheckResultForm",
                Drive.Concat(LaneKeepOn).Concat(HandsOff).Concat(new[] { "click @result/Normal", "click @result/Enter" }).ToArray()));

        [Fact]
        public void HandsOffWithoutLaneKeepingEarnsNothingForLaneKeeping() =>
            Assert.Equal("0.2 0.2 0 0.1", server.Scores(24, "DynamiccheckResultForm",
                Drive.Concat(HandsOff).Concat(new[] { "click @result/Normal", "click @result/Enter" }).ToArray()));

        /// <summary>The ACC steps, the rear car set to speedUps half km/h.</summary>
        internal static string[] Acc(int speedUps) =>
            new[] { "click @LockerBtn", "click @LockerPanel/START", "click @LockerPanel/Enter", "click @AdaptiveBtn", "click @AdaptiveSet/Switch" }
                .Concat(Times(speedUps, "click @AdaptiveSet/SpeedUp"))
                .Concat(new[] { "click @AdaptiveSet/Enter", "press @Distance", "release @Distance", "click @StartTest", "wait 30",
                    "click @Result/Normal", "click @Result/Enter" }).ToArray();

        /// <summary>
        /// With the fixed seed, 11 steps (5.5 km/h) earn every item.
        /// </summary>
        [Fact]
        public void AccStraightLineScoresSetupAndTheSeededScenario() =>
            Assert.Equal("0.15 0.15 0.25 0.25 0.2", server.Scores(44, "StraightLineAbilityTestForm", Acc(11)));

        /// <summary>Once the cars come close, the rear car slows by one step a frame.</summary>
        [Fact]
        public void AccRearCarSlowsOneStepAFrame()
        {
            // The test stops before "wait 30" and waits 12.5 s instead, long enough for the cars
            // to come close.
            var host = server.Run(ExamServer.Login("task44").Append("worldclick TaskTrigger").Concat(Acc(11).TakeWhile(c => c != "wait 30")
                .Concat(new[] { "wait 12.5", "show @BehindSpeed", "show @BehindSpeed", "show @BehindSpeed" })
                .Select(c => c.Replace("@", "StraightLineAbilityTestForm/"))).Append("quit")).host;
            // Acc(11) sets the rear car to 11 × 0.5 = 5.5 km/h. Once the cars are close it drops
            // 0.05 a frame, so three shows on consecutive frames read 5.45, 5.40 and 5.35.
            Assert.Equal("5.45 5.40 5.35", string.Join(" ", Regex.Matches(host, "后车车速：([0-9.]+)").Select(m => m.Groups[1].Value)));
        }

        /// <summary>Left by ExitBtn and opened again, the form starts its road once: the road drifts as on a first open.</summary>
        [Fact]
        public void AccReopenedRoadRunsOnce() =>
            Assert.Contains("streets at (0.00, 0.00, -0.06)", server.Run(ExamServer.Login("task44").Concat(new[] { "worldclick TaskTrigger",
                "wait 0.1", "click @ExitBtn", "wait 0.5", "worldclick TaskTrigger", "wait 0.1" }).Concat(Acc(11).TakeWhile(c => c != "wait 30"))
                .Select(c => c.Replace("@", "StraightLineAbilityTestForm/")).Concat(new[] { "wait 2", "show StraightLineAbilityTest_road/streets", "quit" })).host);

        [Fact]
        public void SeatScoresIgnitionAdjustingAndThreeSecondHolds() =>
            Assert.Equal("0.2 0.2 0.3 0.3", server.Scores(42, "SeatsettingForm", "click @Locker/ON", "click @Locker/Enter",
                "press @HeightUp", "wait 0.5", "release @HeightUp", "press @BackLeft", "wait 0.5", "release @BackLeft",
                "press @SET", "wait 3", "release @SET", "press @Memory1", "wait 3", "release @Memory1"));

        [Fact]
        public void CalibrationBoardScoresEachGreenBar()
        {
            // Five clicks for each move and three for each tilt. The near/far drag comes between
            // the moves and the tilts.
            var moves = new[] { "MoveLeft", "MoveRight", "MoveUp", "MoveDown" }.SelectMany(b => Times(5, "click @" + b));
            var tilts = new[] { "RotateUp", "RotateDown", "RotateLeft", "RotateRight" }.SelectMany(b => Times(3, "click @" + b));
            Assert.Equal("0.25 0.25 0.25 0.25", server.Scores(12, "CalibrationboardadjustmentForm", moves
                .Concat(new[] { "drag @FarNear @FarNear/Far", "wait 0.5" }).Concat(tilts).Concat(new[] { "click @Calibrate", "click @Save" }).ToArray()));
        }
    }
}
