/*
 * Drives the player's Main scene with the same command lines ScenePlayer reads from the console:
 * "Type.Method argument" calls, "object value" inputs and clicks, "wait" and "key". Each test then
 * checks both the text that Run returns and the model's state afterwards. State, ZeroQbits and
 * Gate build the values and command sequences that recur across tests. Most tests work in a
 * PlayerSession that is disposed at the end, while one starts Player.dll as its own process.
 * Expected text writes numbers with a decimal comma because ScenePlayer sets the de-DE culture.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Quatabex.Application;
using Xunit;

namespace Quatabex.Tests
{
    /// <summary>The free simulation's jobs, typed into the player's Main scene as a user would.</summary>
    public class MainJobTests
    {
        /// <summary>
        /// Rounds to five places so that a literal can be compared exactly: 1/√2 = 0.7071067…
        /// becomes 0.70711.
        /// </summary>
        private static double[] State(CubeSimApplication app) =>
            app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities.values.Select(v => Math.Round(v, 5)).ToArray();

        /// <summary>
        /// Gives alpha 1 to all three qbits and confirms, so the register becomes |000⟩, which is
        /// {1, 0, 0, 0, 0, 0, 0, 0}. Each value is typed first, and then the value-change method
        /// gets the field's name as its argument. ScenePlayer.Convert turns that name into the
        /// field's component.
        /// </summary>
        private static readonly string[] ZeroQbits =
        {
            "NavBarController.SubMenuBtnEnterQbits",
            "Qbit 1 Amplitude Alpha 1", "EnterQbitsController.EnterAmplitudesQbit1AlphaValueChange Qbit 1 Amplitude Alpha",
            "Qbit 2 Amplitude Alpha 1", "EnterQbitsController.EnterAmplitudesQbit2AlphaValueChange Qbit 2 Amplitude Alpha",
            "Qbit 3 Amplitude Alpha 1", "EnterQbitsController.EnterAmplitudesQbit3AlphaValueChange Qbit 3 Amplitude Alpha",
            "EnterQbitsController.EnterQbitsConfirmationButton"
        };

        /// <summary>
        /// Gate("CNOT", "TransformationsQbitSelC1", "TransformationsQbitSelT3") gives six commands:
        /// open the form, pick TransformationsGateCNOT, make both selections with the
        /// TransformController. prefix, apply, and close.
        /// </summary>
        private static string[] Gate(string gate, params string[] selection) =>
            new[] { "TransformController.OpenTransformationForm", "TransformController.TransformationsGate" + gate }
                .Concat(selection.Select(s => "TransformController." + s))
                .Concat(new[] { "TransformController.QbitSelApplyButton", "TransformController.TransformationsCloseButton" }).ToArray();

        [Fact]
        public void RegisterSizeSetsTheCubeAndResetBringsTheBalancedRegisterBack()
        {
            using var session = new PlayerSession("Main");

            string output = session.Run("NavBarController.SubMenuBtnQbit1");
            // The register size change must not hide this history log entry.
            Assert.DoesNotContain("Hist Log Basic Item(Clone)/0/2/0: hidden", output);

            var states = session.App.model.cubeModel.states;
            // With one qbit, state i sits on vertex i << 2, so ShowStateVertices keeps only
            // vertices 0 and 4 (i % 4 == 0).
            Assert.Equal(new[] { true, false, false, false, true, false, false, false }, states.Select(v => v.activeSelf));
            // Vertex 4 is named 100 in binary and carries state 1, so its label reads |1⟩.
            Assert.Contains("Vertex 100/Label: \"|1⟩\"", output);
            Assert.Equal(-7.8f, session.App.model.cameraModel.mainCamera.transform.position.z, 3);

            session.Run(Gate("Hadamard", "TransformationsQbitSel1"));
            // The one-qbit register starts balanced at (0.70711, 0.70711), and Hadamard turns that
            // into (1, 0).
            Assert.Equal(new[] { 1.0, 0 }, State(session.App));
            // "wait 1" runs frames past VerticesController's 0.5 second transition, so the scale
            // checked below is final.
            session.Run("NavBarController.ResetBtnFunc", "wait 1");

            Assert.Equal(new[] { 0.70711, 0.70711 }, State(session.App));
            // After a reset there is no step left to go back to.
            Assert.False(session.App.view.historizationView.backButton.interactable);
            // states[4] is the vertex of state 1, and its scale is the absolute amplitude.
            Assert.Equal(0.70711f, states[4].transform.localScale.x, 4);
        }

        [Fact]
        public void QbitAmplitudesCompleteEachOtherAndBuildTheRegister()
        {
            using var session = new PlayerSession("Main");

            // Only one amplitude of each qbit is entered, and the app fills in the other from the
            // rule alpha² + beta² = 1.
            string output = session.Run("NavBarController.SubMenuBtnEnterQbits",
                "Qbit 1 Amplitude Alpha Sqrt(1/2)", "EnterQbitsController.EnterAmplitudesQbit1AlphaValueChange Qbit 1 Amplitude Alpha",
                "Qbit 2 Amplitude Alpha 1", "EnterQbitsController.EnterAmplitudesQbit2AlphaValueChange Qbit 2 Amplitude Alpha",
                "Qbit 3 Amplitude Beta 0.6", "EnterQbitsController.EnterAmplitudesQbit3BetaValueChange Qbit 3 Amplitude Beta",
                "EnterQbitsController.EnterQbitsConfirmationButton");

            // √(1 − ½) = 0.70711, shown with the de-DE comma.
            Assert.Contains("Qbit 1 Amplitude Beta: \"0,70711\"", output);
            // √(1 − 0.6²) = 0.8.
            Assert.Contains("Qbit 3 Amplitude Alpha: \"0,8\"", output);
            Assert.Contains("enterQubitsCanvasGroup: panel hidden", output);
            // Qbit 1 is the highest bit of the index. Index 0 is alpha1·alpha2·alpha3 =
            // 0.70711·1·0.8 = 0.56569, and index 1 swaps in qbit 3's beta: 0.70711·0.6 = 0.424266,
            // which rounds to 0.42427. Index 4 takes qbit 1's beta. Qbit 2's beta is 0, so indices
            // 2, 3, 6 and 7 are 0.
            Assert.Equal(new[] { 0.56569, 0.42427, 0, 0, 0.56569, 0.42427, 0, 0 }, State(session.App));
        }

        /// <summary>
        /// The three cases are a value above 1, text that is not a number, and an expression that
        /// cannot be read.
        /// </summary>
        [Theory]
        [InlineData("2")]
        [InlineData("abc")]
        [InlineData("Sqrt(2++3)")]
        public void QbitAmplitudeOutOfRangeOrNotANumberIsMarkedRedAndRefused(string value)
        {
            using var session = new PlayerSession("Main");
            // Sets the register to |000⟩ first, so an unchanged state below shows that the
            // confirmation was refused.
            session.Run(ZeroQbits);

            string output = session.Run("NavBarController.SubMenuBtnEnterQbits", "Qbit 1 Amplitude Alpha " + value,
                "EnterQbitsController.EnterAmplitudesQbit1AlphaValueChange Qbit 1 Amplitude Alpha", "EnterQbitsController.EnterQbitsConfirmationButton");

            Assert.Contains("Qbit 1 Amplitude Alpha: \"" + value + "\" red", output);
            Assert.Contains("enterAmplitudesConfirmationButton: button red", output);
            Assert.Equal(new double[] { 1, 0, 0, 0, 0, 0, 0, 0 }, State(session.App));
        }

        [Fact]
        public void RegisterStatesAreCheckedFilledToFitAndConfirmed()
        {
            using var session = new PlayerSession("Main");

            // Two qbits: a point and a decimal comma are both accepted, and Sqrt(1/4) reads as
            // 0.5. Only the first two entries get a value-change call before the confirmation.
            string output = session.Run("NavBarController.SubMenuBtnQbit2", "NavBarController.SubMenuBtnEnterRegisterStates",
                "enterStatesAllStates 0 0.5", "EnterStatesController.EnterStatesStateValueChange enterStatesAllStates 0",
                "enterStatesAllStates 1 Sqrt(1/4)", "EnterStatesController.EnterStatesStateValueChange enterStatesAllStates 1",
                "enterStatesAllStates 2 -0,5", "EnterStatesController.EnterStatesConfirmationButton");

            // The sum of squares after the second entry: 0.25 + 0.25 = 0.5.
            Assert.Contains("enterStatesCurrentProbText: \"0,5\"", output);
            // Adding the third entry gives (−0.5)² = 0.25, so the sum is 0.75, which is short of
            // 1.
            Assert.Contains("enterStatesCurrentProbText: \"0,75\"", output);
            // The refused confirmation leaves the balanced two-qbit register, 1/√4 = 0.5 for each
            // state.
            Assert.Equal(new[] { 0.5, 0.5, 0.5, 0.5 }, State(session.App));

            // Fill to fit gives the last state √(1 − 0.75) = 0.5, which makes the sum exactly 1.
            output = session.Run("EnterStatesController.FillToFitCondition enterStatesAllStates 3", "EnterStatesController.EnterStatesConfirmationButton");

            Assert.Contains("enterStatesAllStates 3: \"0,5\"", output);
            Assert.Contains("enterStatesCurrentProbLabel: \"Sum of squares\" green", output);
            Assert.Equal(new[] { 0.5, 0.5, -0.5, 0.5 }, State(session.App));
        }

        [Fact]
        public void AmplitudesAndSavesAreReadWithTheirDecimalCommaOnAMachineThatWritesAPoint()
        {
            using var session = new PlayerSession("Main");
            // Set after the session starts, because ScenePlayer's constructor sets de-DE.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");

            session.Run("NavBarController.SubMenuBtnEnterQbits",
                "Qbit 1 Amplitude Alpha 0.6", "EnterQbitsController.EnterAmplitudesQbit1AlphaValueChange Qbit 1 Amplitude Alpha",
                "Qbit 2 Amplitude Alpha 1", "EnterQbitsController.EnterAmplitudesQbit2AlphaValueChange Qbit 2 Amplitude Alpha",
                "Qbit 3 Amplitude Alpha 1", "EnterQbitsController.EnterAmplitudesQbit3AlphaValueChange Qbit 3 Amplitude Alpha",
                "EnterQbitsController.EnterQbitsConfirmationButton");
            // Qbit 1's alpha 0.6 leaves its beta at 0.8. The other qbits sit at alpha 1, so only
            // indices 0 and 4 are non-zero.
            Assert.Equal(new[] { 0.6, 0, 0, 0, 0.8, 0, 0, 0 }, State(session.App));

            // Save 1 is the Teleportation line that the next test finds in savedStates.txt, stored
            // with decimal commas.
            session.Run("NavBarController.SubMenuBtnEnterRegisterStates", "EnterStatesController.DropdownIndexChanged 1",
                "EnterStatesController.LoadSaveBtnOnClick", "EnterStatesController.EnterStatesConfirmationButton");
            // Under en-US a comma is a group separator, so this only matches if the save is read
            // with its comma as the decimal mark.
            Assert.Equal(new[] { 0.35355, -0.61237, 0, 0, 0, 0, 0.35355, -0.61237 }, State(session.App));
        }

        [Fact]
        public void SavedRegisterStatesAreSavedLoadedAndDeleted()
        {
            using var session = new PlayerSession("Main");
            string file = Path.Combine(session.DataFolder, "savedStates.txt");
            // Each save line is the name, a semicolon, then the amplitudes separated by points,
            // each amplitude written with a decimal comma.
            Assert.Equal(new[] { "Teleportation;0,35355.-0,61237.0.0.0.0.0,35355.-0,61237" }, File.ReadAllLines(file));

            // Loading before any save is picked is refused. The later save under an existing name
            // is refused too.
            string output = session.Run("NavBarController.SubMenuBtnEnterRegisterStates", "EnterStatesController.LoadSaveBtnOnClick",
                "EnterStatesController.DropdownIndexChanged 1", "EnterStatesController.LoadSaveBtnOnClick",
                "saveNameInput Teleportation", "EnterStatesController.SaveCurrentInputBtnOnClick");

            Assert.Contains("allSavesDropdown/Label: \"\" red", output);
            Assert.Contains("enterStatesAllStates 1: \"-0,61237\"", output);
            Assert.Contains("DuplicateError: \"This name is already saved\"", output);
            // The refused duplicate leaves the file with its single line.
            Assert.Single(File.ReadAllLines(file));

            // The name holds a semicolon, which is also the field separator. The dropdown and the
            // file both keep it whole.
            output = session.Run("saveNameInput Mine;1", "EnterStatesController.SaveCurrentInputBtnOnClick");
            Assert.Contains("allSavesDropdown: [Select Save... | Teleportation | Mine;1]", output);
            Assert.Equal("Mine;1;0,35355.-0,61237.0.0.0.0.0,35355.-0,61237", File.ReadAllLines(file)[1]);

            // Once the first delete has removed save 1, the second delete has no save selected and
            // removes nothing.
            output = session.Run("EnterStatesController.DropdownIndexChanged 1", "EnterStatesController.DeleteSaveBtnOnClick", "EnterStatesController.DeleteSaveBtnOnClick");
            Assert.Contains("allSavesDropdown: [Select Save... | Mine;1]", output);
            Assert.Equal(new[] { "Mine;1;0,35355.-0,61237.0.0.0.0.0,35355.-0,61237" }, File.ReadAllLines(file));
            Assert.Contains("allSavesDropdown/Label: \"\" red", output);

            // Switches to two qbits and saves four amplitudes without calling the value-change
            // methods.
            session.Run("NavBarController.SubMenuBtnQbit2", "NavBarController.SubMenuBtnEnterRegisterStates", "enterStatesAllStates 0 0,5",
                "enterStatesAllStates 1 -0,5", "enterStatesAllStates 2 0,5", "enterStatesAllStates 3 0,5", "saveNameInput Two", "EnterStatesController.SaveCurrentInputBtnOnClick");
            // Overwrites state 1 in the field, then loads "Two". The field shows the saved −0,5
            // again.
            output = session.Run("enterStatesAllStates 1 0", "EnterStatesController.DropdownIndexChanged 2", "EnterStatesController.LoadSaveBtnOnClick");
            Assert.Equal("Two;0,5.-0,5.0,5.0,5", File.ReadAllLines(file)[1]);
            Assert.Contains("enterStatesAllStates 1: \"-0,5\"", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void SavedStatesAndConfigGoToTheDataFolderOfANewUser()
        {
            string home = Directory.CreateTempSubdirectory("quatabex").FullName;
            // A new process gets a HOME of its own. Removing XDG_DATA_HOME makes the data folder
            // fall back to $HOME/.local/share.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll") + " Main") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.Environment["HOME"] = home;
            start.Environment.Remove("XDG_DATA_HOME");
            using (var player = Process.Start(start))
            {
                // Closing stdin makes Console.ReadLine return null, which ends Main's loop, so the
                // process exits.
                player.StandardInput.Close();
                // Reads all output before WaitForExit. Otherwise the child could block on a full
                // output pipe and never exit.
                player.StandardOutput.ReadToEnd();
                player.WaitForExit();
            }

            Assert.Equal(new[] { "config.txt", "savedStates.txt" }, Directory.GetFiles(Path.Combine(home, ".local/share/Quatabex")).Select(Path.GetFileName).Order());
            Directory.Delete(home, true);
        }

        [Fact]
        public void GatesPreviewAndApplyEachTransformationInQbitOrder()
        {
            using var session = new PlayerSession("Main");
            session.Run(ZeroQbits);
            // Rest positions of the vertices, taken before any gate moves them.
            var rest = session.App.model.cubeModel.states.Select(v => v.transform.localPosition).ToArray();

            string preview = session.Run("TransformController.OpenTransformationForm", "TransformController.TransformationsGatePauliX", "TransformController.TransformationsQbitSel1");
            // The preview shows PauliX on qbit 1 taking |000⟩ to |100⟩, index 4, without applying
            // it.
            Assert.Contains("nextRegisterStateText: \"0 / 0 / 0 / 0 / 1 / 0 / 0 / 0\"", preview);
            session.Run("TransformController.QbitSelApplyButton", "TransformController.TransformationsCloseButton");
            session.Run(Gate("CNOT", "TransformationsQbitSelC1", "TransformationsQbitSelT3"));
            // CNOT with qbit 1 as control flips qbit 3: |100⟩ becomes |101⟩, index 5.
            Assert.Equal(new double[] { 0, 0, 0, 0, 0, 1, 0, 0 }, State(session.App));
            session.Run(Gate("Toffoli", "TransformationsSel3QbitC1_1", "TransformationsSel3QbitC2_3", "TransformationsSel3QbitT2"));
            // Toffoli with controls 1 and 3, both 1, flips qbit 2: |101⟩ becomes |111⟩, index 7.
            Assert.Equal(new double[] { 0, 0, 0, 0, 0, 0, 0, 1 }, State(session.App));
            session.Run(Gate("PauliY", "TransformationsQbitSel2"));
            // PauliY on qbit 2 flips it back to |101⟩ and the amplitude comes out as −1.
            Assert.Equal(new double[] { 0, 0, 0, 0, 0, -1, 0, 0 }, State(session.App));
            session.Run(Gate("PauliZ", "TransformationsQbitSel1"));
            // PauliZ on qbit 1, which is 1, turns −1 into +1. Hadamard on qbit 3 then splits |101⟩
            // into (|100⟩ − |101⟩)/√2.
            session.Run(Gate("Hadamard", "TransformationsQbitSel3"));

            Assert.Equal(new[] { 0, 0, 0, 0, 0.70711, -0.70711, 0, 0 }, State(session.App));
            // One entry for each applied gate: PauliX, CNOT, Toffoli, PauliY, PauliZ and Hadamard.
            Assert.Equal(6, session.App.model.historizationModel.GateHistory.Count);

            string[] pauliX = { "TransformController.TransformationsGatePauliX", "TransformController.TransformationsQbitSel1", "TransformController.QbitSelApplyButton" };
            // Applies PauliX twice in a row with no wait between them. After the final wait every
            // vertex must be back at its rest position.
            session.Run(new[] { "wait 1", "TransformController.OpenTransformationForm" }.Concat(pauliX).Concat(pauliX).Append("wait 1").ToArray());
            Assert.Equal(rest, session.App.model.cubeModel.states.Select(v => v.transform.localPosition));
        }

        [Fact]
        public void GateWithAnIncompleteSelectionIsRefused()
        {
            using var session = new PlayerSession("Main");

            // CNOT with a control but no target is an incomplete selection.
            string output = session.Run("TransformController.OpenTransformationForm", "TransformController.TransformationsGateCNOT",
                "TransformController.TransformationsQbitSelC1", "TransformController.QbitSelApplyButton");

            Assert.Contains("transformations_tarQbitsText: \"1, 0\"", output);
            Assert.Contains("transformationsQbitSelectionApplyButton: button red", output);
            Assert.Equal(Color(session), UnityEngine.Color.red);
            // The refused gate adds no history, so the back button stays disabled.
            Assert.Empty(session.App.model.historizationModel.GateHistory);
            Assert.False(session.App.view.historizationView.backButton.interactable);
        }

        /// <summary>
        /// The colour of the target-qbit label, which a refused selection turns red.
        /// </summary>
        private static UnityEngine.Color Color(PlayerSession session) => session.App.view.transformView.transformations_tarQbitsLabel.color;

        [Fact]
        public void HistoryStepsBackAndForthAndANewGateDropsTheStepsAfterIt()
        {
            using var session = new PlayerSession("Main");
            session.Run("NavBarController.SubMenuBtnQbit1");
            // Hadamard gives (1, 0), and the next PauliX gives (0, 1).
            session.Run(Gate("Hadamard", "TransformationsQbitSel1"));
            session.Run(Gate("PauliX", "TransformationsQbitSel1"));
            var history = session.App.view.historizationView;

            // Hovering over the back button previews undoing PauliX: the state before it and the
            // PauliX matrix.
            string preview = session.Run("HistorizationController.OnPointerEnterBackButton");
            Assert.Contains("nextRegisterStateText: \"1 / 0\"", preview);
            Assert.Contains("unitaryTransformationText: \"0  1   / 1  0  \"", preview);
            // Two reverts undo both gates and leave the balanced register, with only forward steps
            // remaining.
            session.Run("HistorizationController.RevertHistory", "HistorizationController.RevertHistory");
            Assert.Equal(new[] { 0.70711, 0.70711 }, State(session.App));
            Assert.False(history.backButton.interactable);
            Assert.True(history.forwardButton.interactable);

            session.Run("HistorizationController.ForwardHistory");
            // Going forward redoes Hadamard only.
            Assert.Equal(new[] { 1.0, 0 }, State(session.App));
            // A new gate at this point drops the undone PauliX, so there is nothing left to go
            // forward to.
            session.Run(Gate("PauliZ", "TransformationsQbitSel1"));

            Assert.Equal(new[] { "Hadamard", "Pauli-Z" }, session.App.model.historizationModel.GateHistory.Select(g => g.Name));
            Assert.False(history.forwardButton.interactable);
            Assert.Equal(3, session.App.model.historizationModel.histLogContent.transform.childCount);
        }

        [Fact]
        public void EnteringTheRegisterAnewWithTheCircuitToggleAppliesTheGatesOverTime()
        {
            using var session = new PlayerSession("Main");
            session.Run("NavBarController.SubMenuBtnQbit1");
            session.Run(Gate("Hadamard", "TransformationsQbitSel1"));

            // With the circuit toggle on, the entered register (0, 1) is set at once and the
            // history's Hadamard is applied over the following frames.
            session.Run("NavBarController.SubMenuBtnEnterQbits", "circuitToggle on", "Qbit 1 Amplitude Beta 1",
                "EnterQbitsController.EnterAmplitudesQbit1BetaValueChange Qbit 1 Amplitude Beta", "EnterQbitsController.EnterQbitsConfirmationButton");
            Assert.Equal(new[] { 0, 1.0 }, State(session.App));
            // After the wait, H|1⟩ = (0.70711, −0.70711). Replaying the gate adds no new history
            // entry.
            session.Run("wait 1");

            Assert.Equal(new[] { 0.70711, -0.70711 }, State(session.App));
            Assert.Single(session.App.model.historizationModel.GateHistory);

            // "enterStatesView/circuitToggle" names the toggle under that parent, because more
            // than one object is called circuitToggle. Then H|0⟩ gives the balanced register.
            session.Run("NavBarController.SubMenuBtnEnterRegisterStates", "enterStatesView/circuitToggle on", "enterStatesAllStates 0 1",
                "enterStatesAllStates 1 0", "EnterStatesController.EnterStatesConfirmationButton", "wait 1");
            Assert.Equal(new[] { 0.70711, 0.70711 }, State(session.App));
        }

        [Fact]
        public void MeasurementSplitsTheCubeAndMeasuresTheNextQbitFromWhatIsLeft()
        {
            using var session = new PlayerSession("Main");
            session.Run(ZeroQbits);
            // Hadamard on qbits 1 and 2 of |000⟩ gives 0.5 on indices 0, 2, 4 and 6.
            session.Run(Gate("Hadamard", "TransformationsQbitSel1"));
            session.Run(Gate("Hadamard", "TransformationsQbitSel2"));

            string output = session.Run("MeasureController.OpenMeasurementFormOnClick", "MeasureController.MeasurementQbit1OnClick");
            // Qbit 1 is 1 with probability 0.5² + 0.5² = 0.5.
            Assert.Contains("measureResult1Prob: \"0,5\"", output);
            // The outcome where qbit 1 is 1 is renormalised: 0.5 / √0.5 = 0.70711 on |100⟩ and
            // |110⟩.
            Assert.Contains("measureResult2State: \"0,70711|100⟩ / +0|101⟩ / +0,70711|110⟩ / +0|111⟩\"", output);

            // Picks the outcome where qbit 1 is 1 and then measures qbit 2 from what is left. Each
            // of its outcomes holds a single state.
            output = session.Run("MeasureController.MeasurementPickStateOne measureSelectedQbitText", "MeasureController.MeasurementQbit2OnClick");
            Assert.Contains("Vertex 000: hidden", output);
            Assert.Contains("measureResult1State: \"1|100⟩ / +0|101⟩\"", output);
            Assert.Contains("measureResult2State: \"1|110⟩ / +0|111⟩\"", output);

            // Closing the form shows every vertex again and leaves the register as it was before
            // measuring.
            output = session.Run("MeasureController.CloseMeasurementForm");
            Assert.Contains("Vertex 000: shown", output);
            Assert.Contains("measureSelectedQbitText: \"1/2/3\"", output);
            Assert.Equal(new[] { 0.5, 0, 0.5, 0, 0.5, 0, 0.5, 0 }, State(session.App));
        }

        [Fact]
        public void ExportWritesTheDisplayedModelAndAMeasurementWithItsPanes()
        {
            using var session = new PlayerSession("Main");
            string folder = Directory.CreateDirectory(Path.Combine(session.DataFolder, "export")).FullName + "/";
            session.App.cfgComponent.SetNewExportPath(folder);

            session.Run("NavBarController.ExportBtnFunc", "ExportController.ConfirmExport", "ExportController.CloseExportFormBtn");
            string model = File.ReadAllText(Directory.GetFiles(folder).Single());
            // The balanced three-qbit register has 1/√8 = 0.35355 in each of its eight states.
            Assert.Contains("dataarray = [0.35355,0.35355,0.35355,0.35355,0.35355,0.35355,0.35355,0.35355];", model);
            Assert.Contains("$vpr = [71, 0, 28];", model);
            Assert.Contains("mode = 3;", model);
            Assert.Contains("include<../lib_source/qubit_visualization_library.scad>", model);
            File.Delete(Directory.GetFiles(folder).Single());

            session.Run("MeasureController.OpenMeasurementFormOnClick", "MeasureController.MeasurementQbit1OnClick",
                "MeasureController.MeasurementPickStateOne measureSelectedQbitText", "MeasureController.CloseMeasurementForm");
            // A second measurement, of qbit 2, is exported with the panes toggle on, so only the
            // middle flag is true.
            string output = session.Run("MeasureController.OpenMeasurementFormOnClick", "MeasureController.MeasurementQbit2OnClick",
                "MeasureController.MeasurementPickStateOne measureSelectedQbitText", "MeasureController.OpenExportForm", "panesToggle on", "ExportController.ConfirmExport");
            Assert.Contains("panesToggle: shown", output);
            Assert.Contains("successfulExportText: shown", output);
            string measured = File.ReadAllText(Directory.GetFiles(folder).Single());
            Assert.Contains("measuringfs = [false,true,false];", measured);
            Assert.Contains("measured = [false,true,false];", measured);
            Assert.Contains("measureResults = [false,true,false];", measured);
            // Closing the export form that was opened from the measurement returns to the
            // measurement panel.
            Assert.Contains("measureCanvasGroup: panel shown", session.Run("ExportController.CloseExportFormBtn"));
        }

        [Fact]
        public void ExportToAFolderThatCannotBeWrittenShowsTheException()
        {
            using var session = new PlayerSession("Main");
            // The folder does not exist, so the export fails and its exception's type is shown.
            session.App.cfgComponent.SetNewExportPath(Path.Combine(session.DataFolder, "missing") + "/");

            string output = session.Run("NavBarController.ExportBtnFunc", "ExportController.ConfirmExport");

            Assert.Contains("exceptionExportText: \"Export failed:System.IO.DirectoryNotFoundException\"", output);
            Assert.False(session.App.view.exportView.successfulExportText.gameObject.activeSelf);
        }

        [Fact]
        public void ExportFolderFromTheUserIsKeptInConfigAndReadBackAtTheNextStart()
        {
            string data = Directory.CreateTempSubdirectory("quatabex").FullName;
            string config = Path.Combine(data, "config.txt");
            string folder = Directory.CreateDirectory(Path.Combine(data, "ex=port")).FullName;
            // The data folder is given explicitly, so config.txt starts with the default export
            // path.
            using (var session = new PlayerSession("Main", data))
            {
                Assert.EndsWith("openSCAD Library/simulation_output_files/", File.ReadAllLines(config).Single());
                var stdin = Console.In;
                // GetPathFromUser reads the folder from the console. The input is swapped for one
                // line and then restored.
                Console.SetIn(new StringReader(folder + "\n"));
                string output = session.Run("ExportController.GetPathFromUser");
                Console.SetIn(stdin);

                // The path is stored and shown with a trailing slash.
                Assert.Contains("currentExportPathText: \"" + folder + "/\"", output);
                // The folder name holds "=", the same character that separates the config key from
                // its value. The second session must still read the whole path back.
                Assert.Equal(new[] { "exportPath=" + folder + "/" }, File.ReadAllLines(config));
            }
            using (var again = new PlayerSession("Main", data))
            {
                Assert.Equal(folder + "/", again.App.view.exportView.currentExportPathText.text);
            }
            Directory.Delete(data, true);
        }

        [Fact]
        public void CameraFollowsTheRegisterSizeAndPanelsAndEscapeReturnsToTheMenu()
        {
            using var session = new PlayerSession("StartingScene");
            // Starts in StartingScene and loads Main the way its button would.
            session.Run("SceneManagementComponent.LoadMainScene");
            var camera = session.App.model.cameraModel.mainCamera;
            float wide = camera.rect.width;

            session.Run("NavBarController.SubMenuBtnEnterQbits");
            // Opening a panel narrows the camera's viewport, and declining the panel restores the
            // full width.
            Assert.True(camera.rect.width < wide);
            string output = session.Run("EnterQbitsController.EnterQubitsDeclineButton", "NavBarController.UpdateCameraInformationUI");
            Assert.Equal(wide, camera.rect.width);
            Assert.Contains("cameraPositionText: \"4,426 / 2,492 / -5,073\"", output);

            // Escape returns to StartingScene. RunFrames then runs the new scene's first frame,
            // and the scene change appears in the output.
            Assert.Contains("Scene: StartingScene", session.Run("key Escape"));
        }
    }
}
