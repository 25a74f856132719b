/*
 * Drives the start menu, the three tutorials, the teleport correction step and the tooltip by
 * typing commands into a PlayerSession. Each test then checks both the printed lines and the live
 * objects the commands changed. Tutorial tests select a tutorial and wait 0,2 before showing
 * chapters, and wait amounts use a decimal comma like the printed numbers.
 */
using System;
using System.Linq;
using DFTGames.Localization;
using Quatabex.Components;
using Quatabex.Cube.Vertices;
using Quatabex.Tutorials;
using Quatabex.Tutorials.Teleport;
using UnityEngine;
using Xunit;

namespace Quatabex.Tests
{
    /// <summary>The start menu, the tutorials, the teleport correction step and the tooltips, typed into the player.</summary>
    public class TutorialJobTests
    {
        /// <summary>
        /// Rounds to five places so the values compare with the decimals written in the tests.
        /// </summary>
        private static double[] State(PlayerSession session) =>
            session.App.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities.values.Select(v => Math.Round(v, 5)).ToArray();

        [Fact]
        public void StartMenuOpensSettingsGoesBackOnEscapeAndExits()
        {
            using var session = new PlayerSession("StartingScene");

            Assert.Contains("settingsMenu: panel shown", session.Run("StartingSceneController.OpenSettingsMenu"));
            Assert.Contains("settingsMenu: panel hidden", session.Run("key Escape"));
            // A second Escape, with settings already closed, prints nothing.
            Assert.Empty(session.Run("key Escape").Trim());
            session.Run("StartingSceneController.ExitProgram");

            // Exiting is seen as the player's quit flag being set.
            Assert.True(PlayerLoop.quitRequested);
        }

        [Fact]
        public void SceneManagementStaysAcrossTheLoadsOfAllThreeScenes()
        {
            using var session = new PlayerSession("StartingScene");
            // Found once, before any scene is loaded.
            var sceneManagement = UnityEngine.Object.FindObjectOfType<SceneManagementComponent>();

            Assert.Contains("Scene: TutorialScene", session.Run("SceneManagementComponent.LoadTutorialScene"));
            Assert.Contains("Scene: Main", session.Run("SceneManagementComponent.LoadMainScene"));
            Assert.Contains("Scene: StartingScene", session.Run("SceneManagementComponent.LoadStartingScene"));
            // Unity's bool conversion is false for a destroyed object, so this shows the same
            // component outlived all three loads.
            Assert.True(sceneManagement);
        }

        [Fact]
        public void SelectingATutorialListsItsChaptersAndOpensTheFirst()
        {
            using var session = new PlayerSession("TutorialScene");

            session.Run("TutorialManager.SelectFormsTutorial", "wait 0,2");

            var manager = UnityEngine.Object.FindObjectOfType<TutorialManager>();
            // The chapter list items are the children of tut_chapters_tform, in order.
            var items = Enumerable.Range(0, manager.tut_chapters_tform.childCount).Select(manager.tut_chapters_tform.GetChild).ToList();
            // The forms tutorial lists six chapters, keyed tut_forms_0 to tut_forms_5.
            Assert.Equal(Enumerable.Range(0, 6).Select(i => "tut_forms_" + i), items.Select(i => i.GetChild(0).GetChild(0).GetComponent<Localize>().localizationKey));
            // An item's second child is shown only for chapter 0, the one opened first.
            Assert.Equal(new[] { true, false, false, false, false, false }, items.Select(i => i.GetChild(1).gameObject.activeSelf));
            Assert.Equal(0, manager.currentChapter);
            Assert.False(GameObject.Find("View").transform.GetChild(0).gameObject.activeSelf);

            // Clicking item 1 opens chapter 1, which fills qbit 1's fields and shows the cube
            // again.
            items[1].GetChild(0).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.False(manager.forms_tutorial.transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal("Sqrt(1/2)", session.App.view.enterQbitsView.qbit1_alpha.text);
            Assert.Equal("0,70711", session.App.view.enterQbitsView.qbit1_beta.text);
            Assert.True(GameObject.Find("View").transform.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void FormsChaptersSetTheSceneAsTheySay()
        {
            using var session = new PlayerSession("TutorialScene");
            session.Run("TutorialManager.SelectFormsTutorial", "wait 0,2");

            // Index 2 of the dropdown, after the "Select Save..." placeholder and "Teleportation",
            // is "Tutorial".
            string output = session.Run("TutorialManager.ShowChapter 2", "EnterStatesController.DropdownIndexChanged 2");
            // Checked against the whole Output because the dropdown list may already have been
            // printed earlier.
            Assert.Contains("allSavesDropdown: [Select Save... | Teleportation | Tutorial]", session.Output);
            Assert.Contains("Highlight Load Btn: shown", output);
            output = session.Run("EnterStatesController.LoadSaveBtnOnClick");
            Assert.Contains("Highlight State 8: shown", output);
            Assert.Contains("Highlight Load Btn: hidden", output);
            Assert.DoesNotContain("Exception", session.Run("EnterStatesController.DeleteSaveBtnOnClick"));

            output = session.Run("TutorialManager.ShowChapter 3");
            // Qbit 1 = 1 covers indices 4–7: 0.5² + 0.35355² + 0.35355² = 0.5, which is the
            // probability checked next.
            Assert.Equal(new[] { 0.70711, 0, 0, 0, 0.5, 0, 0.35355, 0.35355 }, session.App.model.measureModel.measureRegisterStates);
            Assert.Contains("measureResult1Prob: \"0,5\"", session.Run("MeasureController.MeasurementQbit1OnClick", "TutorialManager.ShowChapter 4"));
            // After chapter 4 opens, the measure panel is fully transparent.
            Assert.Equal(0, session.App.view.measureView.measureCanvasGroup.alpha);
            // All amplitude sits on indices 0–3, where qbit 1 is 0.
            Assert.Equal(new[] { 0.5, 0.5, 0.5, 0.5, 0, 0, 0, 0 }, State(session));

            // Turning panes on shows the x-axis pane and hides the pane-less cube.
            output = session.Run("TutorialManager.ShowChapter 5", "panesToggle on");
            Assert.Contains("Cube Pane x Axis: shown", output);
            Assert.Contains("Cube no Pane: hidden", output);
        }

        [Fact]
        public void GatesChapterSetsOneQbitAndThreeAgainWhenLeft()
        {
            using var session = new PlayerSession("TutorialScene");
            session.Run("TutorialManager.SelectGatesTutorial", "wait 0,2");

            session.Run("TutorialManager.ShowChapter 1");
            // Chapter 1 leaves one qbit, and state 4 is labelled |1⟩.
            Assert.Equal(1u, session.App.model.NQbits);
            Assert.Equal("|1⟩", session.App.model.cubeModel.states[4].transform.Find("Label").GetComponent<UnityEngine.UI.Text>().text);

            // Going back to chapter 0 restores three qbits.
            session.Run("TutorialManager.ShowChapter 0");
            Assert.Equal(3u, session.App.model.NQbits);
        }

        [Fact]
        public void TeleportChaptersRunTheirStepsOverAndOver()
        {
            using var session = new PlayerSession("TutorialScene");
            session.Run("TutorialManager.SelectTeleportTutorial", "wait 0,2");
            Assert.False(GameObject.Find("View").transform.GetChild(0).gameObject.activeSelf);

            session.Run("TutorialManager.ShowChapter 3", "wait 3");
            // localScale.x is compared negated, so the check is that state 3 is scaled to about
            // 0.61237 three seconds in. Another 2,5 later it is at 0 again as the step repeats.
            Assert.Equal(-0.61237f, session.App.model.cubeModel.states[3].transform.localScale.x * -1, 4);
            session.Run("wait 2,5");
            Assert.Equal(0, session.App.model.cubeModel.states[3].transform.localScale.x);

            session.Run("TutorialManager.ShowChapter 4", "wait 3");
            Assert.Equal(new[] { 0.25, 0.25, -0.43301, 0.43301, -0.43301, 0.43301, 0.25, 0.25 }, State(session));

            session.Run("TutorialManager.ShowChapter 5", "wait 2,1");
            // Each value is twice chapter 4's: 0.25 becomes 0.5 and 0.43301 becomes 0.86603.
            Assert.Equal(new[] { 0.5, 0.5, -0.86603, 0.86603, -0.86603, 0.86603, 0.5, 0.5 }, State(session));
            // Edge 16 is still hidden at 2,1 and shown again after another 10.
            Assert.False(session.App.controller.cubeController.edges.lRenderers[16].enabled);
            session.Run("wait 10");
            Assert.True(session.App.controller.cubeController.edges.lRenderers[16].enabled);
        }

        [Fact]
        public void TeleportCorrectionBringsEveryOutcomeToTheTeleportedState()
        {
            using var session = new PlayerSession("TutorialScene");
            session.Run("TutorialManager.SelectTeleportTutorial", "wait 0,2", "TutorialManager.ShowChapter 6");

            // The correction for outcome 11 takes two steps. Afterwards all four outcome cubes,
            // R00 included, must show the same colours.
            session.Run("Teleport6Controller.Eval01", "Teleport6Controller.Eval10", "Teleport6Controller.Eval11Step1", "Teleport6Controller.Eval11Step2");

            var teleport = UnityEngine.Object.FindObjectOfType<Teleport6Controller>();
            foreach (var cube in new[] { teleport.verticesR00, teleport.verticesR01, teleport.verticesR10, teleport.verticesR11 })
            {
                // Vertex 0 must be blue with alpha 0.5 and vertex 1 red with alpha 0.86603 in
                // every outcome cube.
                Assert.Equal(new Color(0, 0, 1, 0.5f), cube.transform.GetChild(0).GetComponent<ProbabilityController>().color);
                Assert.Equal(new Color(1, 0, 0, 0.86603f), cube.transform.GetChild(1).GetComponent<ProbabilityController>().color);
            }
        }

        [Fact]
        public void SidebarCollapsesAndTheChapterBackgroundFollowsIt()
        {
            using var session = new PlayerSession("StartingScene");
            session.Run("SceneManagementComponent.LoadTutorialScene", "TutorialManager.SelectGatesTutorial", "wait 0,2");
            var panel = UnityEngine.Object.FindObjectOfType<uiManager>().currentChapterPanel;
            // The chapter panel is 600 wide while the tutorial sidebar is open.
            Assert.Equal(600, panel.sizeDelta.x);

            string output = session.Run("uiManager.CollapseTutorialSelectionScrollbar");
            Assert.Contains("Tutorial Selection Item Teleport: hidden", output);
            // Collapsing the sidebar widens the panel by 77.5, and opening it again restores 600.
            Assert.Equal(677.5f, panel.sizeDelta.x);

            output = session.Run("uiManager.DecollapseTutorialSelectionScrollbar");
            Assert.Contains("Tutorial Selection Item Teleport: shown", output);
            // Opening the sidebar again shows the Teleport item but not the selected Gates item.
            Assert.DoesNotContain("Tutorial Selection Item Gates: shown", output);
            Assert.Equal(600, panel.sizeDelta.x);

            // Escape in the tutorial scene goes back to the start scene.
            Assert.Contains("Scene: StartingScene", session.Run("key Escape"));
        }

        [Fact]
        public void TooltipWakesHiddenAboveItsParentAndFitsItsText()
        {
            using var session = new PlayerSession("Main");
            var tooltip = UnityEngine.Object.FindObjectOfType<TooltipComponent>();
            // No tooltip exists before ShowTooltip creates one.
            Assert.Null(tooltip);

            string output = session.Run("TooltipComponent.ShowTooltip");

            Assert.Contains("Reset Tooltip: shown", output);
            var shown = UnityEngine.Object.FindObjectOfType<TooltipComponent>();
            // The tooltip sits 150 above its parent.
            Assert.Equal(150, shown.transform.localPosition.y);
            // The expected background size works out to 134 by 22.
            Assert.Equal(new Vector2(18 * 7 + 8, 14 + 8).ToString(), ((RectTransform)shown.transform.Find("Background")).sizeDelta.ToString());
            Assert.Contains("Reset Tooltip: hidden", session.Run("TooltipComponent.HideTooltip"));
        }
    }
}
