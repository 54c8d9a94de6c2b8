using Xunit;

namespace RepairMachine.Tests
{
    /// <summary>The multimeter and oscilloscope task forms (issue 7) through the start: the scores the exam server gets.</summary>
    [Collection("exam")]
    public class MeterTests
    {
        readonly ExamServer server;
        public MeterTests(ExamServer server) { this.server = server; }

        /// <summary>Drags from the first path of each pair to the second (paths under `at`).</summary>
        static string[] Drags(string at, params string[] pairs) =>
            Enumerable.Range(0, pairs.Length / 2).Select(i => $"drag @{at}{pairs[2 * i]} @{at}{pairs[2 * i + 1]}").ToArray();

        /// <summary>
        /// The knob opens a popup, and the range is picked in that popup.
        /// </summary>
        static string[] Range(string meter, string range) => new[] { $"click @{meter}Multimeter/Knob", $"click @{meter}Multimeter/KnobPop/{range}" };

        /// <summary>Leads into VΩ/COM, Ω range, red probe tip on the black one.</summary>
        static string[] Calibrate(string at = "") =>
            Drags(at, "RedLead", "VΩ", "BlackLead", "COM").Concat(Range(at, "Ω")).Concat(Drags(at, "RedProbe", "BlackProbe")).ToArray();

        /// <summary>
        /// The probes go onto the posts before the 20 V range is set.
        /// </summary>
        static readonly string[] Battery = Drags("", "RedProbe", "Positive", "BlackProbe", "Negative").Concat(Range("", "20V")).ToArray();

        const string Oscilloscope = "DetectCANlinevoltageForm";
        /// <summary>
        /// Time base and volts are set after the probes. Unity names dropdown items "Item n: text",
        /// so the labels must match the list.
        /// </summary>
        static string[] Scope(params string[] probes) => new[]
        {
            "click @Tool/Oscilloscope", "click @Tool/Sure", "wait 1.2", "click @Power/Open", "wait 1.2",
            "click @Locker/ON", "click @Locker/Sure", "wait 1.2",
        }.Concat(probes).Concat(new[] { "click @Probe/Time", "click @Probe/Time/Dropdown List/Item 1: 2µs", "click @Probe/Volts", "click @Probe/Volts/Dropdown List/Item 5: 1V" }).ToArray();

        [Fact]
        public void BatteryVoltageScoresLeadsCheckRangeAndReading() =>
            Assert.Equal("0.1 0.3 0.2 0.4", server.Scores(11, "BatteryvoltagecheckForm",
                Calibrate().Concat(new[] { "wait 1.5", "click @Task/Choice/Normal", "click @Task/Sure" }).Concat(Battery).ToArray()));

        /// <summary>A jack that is taken sends the part back and keeps what is in it (the black lead tried on VΩ first).</summary>
        [Fact]
        public void MultimeterSelfCheckScoresOhmRangeAndJoinedTips() =>
            Assert.Equal("0.5 0.5", server.Scores(36, "MultimeterCalibrationTaskForm",
                Drags("", "RedLead", "VΩ", "BlackLead", "VΩ").Concat(Calibrate()).Concat(Battery).ToArray()));

        /// <summary>The black lead tried on the negative post and put back in COM leaves the red probe counted on the positive one.</summary>
        [Fact]
        public void MultimeterReadsTheBatteryAfterALeadTriedOnTheNegativePost() =>
            Assert.Contains("> show MultimeterCalibrationTaskForm/Multimeter/Value\nValue [\"13.7\"]", server.Submit(36, "MultimeterCalibrationTaskForm",
                Drags("", "RedLead", "VΩ", "BlackLead", "COM", "RedProbe", "Positive", "BlackLead", "Negative", "BlackLead", "COM", "BlackProbe", "Negative")
                .Concat(Range("", "20V")).Append("show @Multimeter/Value").ToArray()).host);

        [Fact]
        public void CanTerminalResistanceScoresEveryStep() =>
            Assert.Equal("0.1 0.1 0.1 0.1 0.1 0.1 0.15 0.15 0.1", server.Scores(22, "DetectionofCANbusterminalresistanceForm",
                new[] { "click @Locker/LOCK", "click @Locker/Sure" }.Concat(Calibrate("Meter/"))
                .Concat(Drags("Meter/", "RedProbe", "CAN-H", "BlackProbe", "CAN-L"))
                .Concat(new[] { "click @Meter/Result/60Ω", "click @Meter/Result/Sure", "click @Result1/Normal", "click @Result1/Sure" }).ToArray()));

        [Fact]
        public void VisionSensorSupplyScoresIgnitionRangeAndProbes() =>
            Assert.Equal("0.3 0.2 0.5", server.Scores(16, "CheckthepowersupplyvoltageofthevisionsensorForm", new[] { "click @Locker/ON", "click @Locker/Sure" }
                .Concat(Range("Check/", "20V")).Concat(Drags("Check/", "RedProbe", "Supply", "BlackProbe", "Ground")).ToArray()));

        [Fact]
        public void VisionSensorSignalScoresIgnitionRangeAndSignalPin() =>
            Assert.Equal("0.3 0.2 0.5", server.Scores(18, "CheckthesignalvoltageofthevisionsensorForm", new[] { "click @Locker/ON", "click @Locker/Sure" }
                .Concat(Range("Check/", "20V")).Concat(Drags("Check/", "RedProbe", "Signal", "BlackProbe", "Ground")).ToArray()));

        [Fact]
        public void VisionSensorHarnessScoresBothEndsOfOneWire() =>
            Assert.Equal("0.2 0.2 0.1 0.1 0.4", server.Scores(17, "ChecktheresistancelofthevisionsensorForm", new[] { "click @Locker/LOCK", "click @Locker/Sure",
                "click @Cut1/Disconnected", "click @Cut1/Sure", "click @Cut2/Disconnected", "click @Cut2/Sure" }
                .Concat(Range("Check/", "Ω")).Concat(Drags("Check/", "RedProbe", "ModuleSignal", "BlackProbe", "SensorSignal")).ToArray()));

        /// <summary>CH2's red probe, sent back from the taken CAN_H, leaves CH1's red probe counted there.</summary>
        [Fact]
        public void CanLineVoltageScoresDeviceProbesAndSettings() =>
            Assert.Equal("0.1 0.1 0.1 0.1 0.1 0.1 0.1 0.15 0.15", server.Scores(21, Oscilloscope,
                Scope(Drags("Probe/", "CH1Red", "CAN_H", "CH2Red", "CAN_H", "CH2Red", "CAN_L", "CH1Black", "Ground", "CH2Black", "Ground"))));

        // ---- shared rules ----

        /// <summary>One black probe grounded (twice) earns one ground line; a range changed away from the right one loses its score.</summary>
        [Fact]
        public void OscilloscopeScoresEachGroundAndTheLastVoltsSetting() =>
            Assert.Equal("0.1 0.1 0.1 0.1 0.1 0.1 0 0 0.15", server.Scores(21, Oscilloscope,
                Scope(Drags("Probe/", "CH1Red", "CAN_H", "CH2Red", "CAN_L", "CH1Black", "Ground", "CH1Black", "Ground"))
                .Concat(new[] { "click @Probe/Volts", "click @Probe/Volts/Dropdown List/Item 6: 2V" }).ToArray()));

        /// <summary>The L_ multimeter's form: its self-check scores as its sibling's, a lead refused by a taken jack first;
        /// the display goes back to 0 when the red probe leaves the battery.</summary>
        [Fact]
        public void LMultimeterSelfCheckScoresOhmRangeAndJoinedTips()
        {
            // The red probe is moved from the battery onto the meter, and the display shows 0
            // again.
            var (host, srv) = server.Submit(55, "DynamicCheck", Drags("", "RedLead", "VΩ", "BlackLead", "VΩ")
                .Concat(Calibrate()).Concat(Battery).Concat(Drags("", "RedProbe", "Multimeter")).Append("show @Multimeter/Value").ToArray());
            Assert.Equal("0.5 0.5", ExamServer.Scores(srv));
            Assert.Contains("> show DynamicCheck/Multimeter/Value\nValue [\"0\"]", host);
        }
    }
}
