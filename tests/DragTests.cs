using Xunit;

namespace RepairMachine.Tests
{
    /// <summary>The drag-and-drop and ordering task forms (issue 9) through the start: the scores the exam server gets.</summary>
    [Collection("exam")]
    public class DragTests
    {
        readonly ExamServer server;
        public DragTests(ExamServer server) { this.server = server; }

        /// <summary>Drags from the first path of each pair to the second.</summary>
        static string[] Drags(params string[] pairs) =>
            Enumerable.Range(0, pairs.Length / 2).Select(i => $"drag @{pairs[2 * i]} @{pairs[2 * i + 1]}").ToArray();

        // the installation step cards "1".."4" lie in P2, P4, P1, P3
        static string[] Install(string order) => Drags(order.SelectMany((c, i) => new[] { "Cards/P" + "2413"[c - '1'], "Steps/S" + (i + 1) }).ToArray());

        /// <summary>
        /// Each good goes to its own place; PlacementRules swaps two of them.
        /// </summary>
        static readonly string[] Worksite = Drags("Goods/工作台", "Places/Bench", "Goods/工具车", "Places/ToolCart", "Goods/零件车", "Places/PartsCart",
            "Goods/灭火器", "Places/Extinguisher");
        /// <summary>
        /// The i-th action goes to rubbish R{i+1}: the first click opens its menu and the second
        /// picks the action.
        /// </summary>
        static string[] Clutter(params string[] actions) =>
            actions.SelectMany((a, i) => new[] { $"click @Rubbish/R{i + 1}", $"click @Rubbish/R{i + 1}/Do/{a}" }).ToArray();

        /// <summary>
        /// The Common tab is opened first so that its grid cells exist to drop onto.
        /// </summary>
        static readonly string[] ToolsHome = new[] { "click @ToolBox/Tabs/Common" }.Concat(Drags("Tools/T1", "ToolBox/Common/Content/Grid(Clone)#5",
            "Tools/T2", "ToolBox/Common/Content/Grid(Clone)#8", "Tools/T3", "ToolBox/Common/Content/Grid(Clone)#9")).ToArray();

        [Fact]
        public void WorkSitePreparationScoresPlacesAndClutter() =>
            Assert.Equal("1", server.Scores(54, "WorkSitePreparationTaskForm", Worksite.Concat(Clutter("SortOut", "Clean", "SortOut", "Clean", "Clean")).ToArray()));

        [Fact]
        public void VehicleConsultationScoresTheFiveRelevantQuestions() =>
            // the seeded shuffle puts questions 0..4 at cards 1, 2, 7, 9, 10
            Assert.Equal("1", server.Scores(51, "VehicleConsultationTaskForm", new[] { 10, 9, 7, 2, 1 }.Select(i => $"drag @Items/Item(Clone)#{i} @Answer").ToArray()));

        [Fact]
        public void InstallationStepsScoreTheOrder() => Assert.Equal("1", server.Scores(31, "InstallationStepsTaskForm", Install("1234")));

        [Fact]
        public void RemoveSortScoresOrderAndSwitch() =>
            Assert.Equal("0.5 0.5", server.Scores(40, "RemoveSortTaskForm", Drags("Sort/Cards/P3", "Sort/Steps/S1", "Sort/Cards/P2", "Sort/Steps/S2",
                "Sort/Cards/P4", "Sort/Steps/S3", "Sort/Cards/P1", "Sort/Steps/S4").Append("click @Switch/OFF").ToArray()));

        [Fact]
        public void PlaceItemsScoresDisassemblyCleaningAndPlacement() =>
            Assert.Equal("0.1 0.3 0.6", server.Scores(38, "PlaceItemsTaskForm", new[] { "click @Dis/DisBtn", "click @Next", "click @Clean/Socket",
                "click @Clean/Ratchet", "click @Clean/Rod", "click @Next" }.Concat(Drags("Place/Ratchet", "Place/ToolsArea", "Place/Socket", "Place/ToolsArea",
                "Place/Rod", "Place/ToolsArea", "Place/Camera", "Place/PartsArea", "Place/Bolt", "Place/PartsArea", "Place/Bracket", "Place/PartsArea")).ToArray()));

        [Fact]
        public void CalibrationStepsScoreTheOrder() =>
            Assert.Equal("1", server.Scores(13, "CalibrationstepsequenceForm", Drags("Left/B", "Right/R1", "Left/D", "Right/R2", "Left/A", "Right/R3",
                "Left/E", "Right/R4", "Left/C", "Right/R5")));

        [Fact]
        public void ToolHomingScoresReturnedToolsAndTheBonus() => Assert.Equal("1", server.Scores(48, "ToolHomingTaskForm", ToolsHome));

        [Fact]
        public void FaultTreeScoresBothTrees() =>
            Assert.Equal("0.5 0.5", server.Scores(26, "FaulttreeForm", Drags("Options1/O2", "Tree1/G1", "Options1/O4", "Tree1/G2", "Options1/O1", "Tree1/G3",
                "Options1/O3", "Tree1/G4").Append("click @Next").Concat(Drags("Options2/O3", "Tree2/G1", "Options2/O2", "Tree2/G2",
                "Options2/O4", "Tree2/G3", "Options2/O1", "Tree2/G4")).ToArray()));

        [Fact]
        public void VehicleLocationScoresBothLines() =>
            Assert.Equal("0.5 0.5", server.Scores(52, "VehicleLocationTaskForm", Drags("RightQuestion/BG/CarImage", "RightQuestion/BG/Cross")));

        /// <summary>Ordering: either of the two right installation orders; per-slot marks in the fault tree, which stays on its first tree
        /// until that is full.</summary>
        [Fact]
        public void OrderingRules()
        {
            // 2-1-3-4 counts as right as well as 1-2-3-4.
            Assert.Equal("1", server.Scores(31, "InstallationStepsTaskForm", Install("2134")));
            // Any other order scores nothing; there is no partial credit.
            Assert.Equal("0", server.Scores(31, "InstallationStepsTaskForm", Install("3124")));
            // G1 and G2 are swapped on the first tree: two of four slots wrong halve its 0.5 to
            // 0.25. The second tree keeps its 0.5.
            Assert.Equal("0.25 0.5", server.Scores(26, "FaulttreeForm", Drags("Options1/O4", "Tree1/G1", "Options1/O2", "Tree1/G2", "Options1/O1", "Tree1/G3",
                "Options1/O3", "Tree1/G4").Append("click @Next").Concat(Drags("Options2/O3", "Tree2/G1", "Options2/O2", "Tree2/G2",
                "Options2/O4", "Tree2/G3", "Options2/O1", "Tree2/G4")).ToArray()));
            // Next with G4 still empty stays on the first tree, and the later drag still lands in
            // Tree1/G4, so both trees score in full.
            Assert.Equal("0.5 0.5", server.Scores(26, "FaulttreeForm", Drags("Options1/O2", "Tree1/G1", "Options1/O4", "Tree1/G2", "Options1/O1", "Tree1/G3")
                .Append("click @Next").Concat(Drags("Options1/O3", "Tree1/G4")).Append("click @Next").Concat(Drags("Options2/O3", "Tree2/G1",
                "Options2/O2", "Tree2/G2", "Options2/O4", "Tree2/G3", "Options2/O1", "Tree2/G4")).ToArray()));
        }

        /// <summary>Placement: wrong places and actions lose their share; a full answer slot takes no more; no bonus after 30 s, counted from the last opening.</summary>
        [Fact]
        public void PlacementRules()
        {
            // ToolCart and PartsCart are swapped and the fifth piece of rubbish is kept instead of
            // cleaned: 1 drops to 0.65.
            Assert.Equal("0.65", server.Scores(54, "WorkSitePreparationTaskForm", Drags("Goods/工作台", "Places/Bench", "Goods/工具车", "Places/PartsCart",
                "Goods/零件车", "Places/ToolCart", "Goods/灭火器", "Places/Extinguisher").Concat(Clutter("SortOut", "Clean", "SortOut", "Clean", "Keep")).ToArray()));
            // The same first item is dragged six times; the drag once the answer slot is full is
            // not taken, leaving 0.4.
            Assert.Equal("0.4", server.Scores(51, "VehicleConsultationTaskForm", Enumerable.Repeat("drag @Items/Item(Clone) @Answer", 6).ToArray()));
            // 31 s before the drags is past the 30 s limit, so the bonus is lost: 0.9.
            Assert.Equal("0.9", server.Scores(48, "ToolHomingTaskForm", ToolsHome.Prepend("wait 31").ToArray()));
            // Leaving and reopening restarts the 30 s, so the same drags after the same wait score
            // 1.
            Assert.Equal("1", server.Scores(48, "ToolHomingTaskForm", new[] { "wait 31", "click @ExitBtn", "wait 0.5", "worldclick TaskTrigger" }
                .Concat(ToolsHome).ToArray()));
        }

        [Fact]
        public void ExitClosesWithoutSubmitting()
        {
            // Run does not substitute "@", so the form path is put in here.
            var (host, srv) = server.Run(ExamServer.Login("task31").Append("worldclick TaskTrigger")
                .Concat(Install("1234").Append("click @ExitBtn").Select(c => c.Replace("@", "InstallationStepsTaskForm/"))).Concat(new[] { "wait 1", "show", "quit" }));
            Assert.DoesNotContain("SCORE", srv);
            // Only the output after the last "> show" is checked, since the form's name appears
            // earlier while it is open.
            Assert.DoesNotContain("InstallationStepsTaskForm", host.Substring(host.LastIndexOf("> show")));
        }
    }
}
