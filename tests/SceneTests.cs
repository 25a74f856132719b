/*
 * Starts each scene in a new PlayerSession and checks what its startup prints and builds. The
 * tests cover the start menu loading Main, Main's balanced register and first history entry, the
 * tutorial scene's hidden cube, and a Hadamard applied through UI commands.
 */
using System.Linq;
using Quatabex.Tutorials;
using UnityEngine;
using Xunit;

namespace Quatabex.Tests
{
    /// <summary>Each scene's start through the player's own composition.</summary>
    public class SceneTests
    {
        /// <summary>
        /// Eight equal amplitudes of √(1/8) ≈ 0.35355, written with decimal commas as the player
        /// prints them.
        /// </summary>
        private const string Balanced = "currentRegisterStateText: \"0,35355 / 0,35355 / 0,35355 / 0,35355 / 0,35355 / 0,35355 / 0,35355 / 0,35355\"";

        [Fact]
        public void StartingSceneOpensTheStartMenuAndLoadsMain()
        {
            using var session = new PlayerSession("StartingScene");
            Assert.Contains("settingsMenu: panel hidden", session.Output);

            string main = session.Run("SceneManagementComponent.LoadMainScene");

            Assert.Contains("Scene: Main", main);
            Assert.Contains(Balanced, main);
        }

        [Fact]
        public void MainStartsWithTheBalancedThreeQbitRegisterCubeAndFirstHistoryEntry()
        {
            using var session = new PlayerSession("Main");
            // Lets the player advance time before the checks below read the output and the scene.
            session.Run("wait 1");

            Assert.Contains(Balanced, session.Output);
            Assert.Contains("Hist Log Basic Item(Clone)/0/2: \"INITIALIZED WITH MODE : default/balanced\"", session.Output);
            // Every vertex state is scaled to √0.125, the same 0.35355 the register text shows.
            Assert.All(session.App.model.cubeModel.states, v => Assert.Equal(System.Math.Sqrt(0.125), v.transform.localScale.x, 5));
            // Exactly one history entry exists after startup.
            Assert.Equal(1, session.App.model.historizationModel.histLogContent.transform.childCount);
        }

        [Fact]
        public void TutorialSceneStartsWithItsCubeHidden()
        {
            using var session = new PlayerSession("TutorialScene");

            Assert.True(session.App.isTutorial);
            Assert.False(GameObject.Find("View").transform.GetChild(0).gameObject.activeSelf);
            Assert.NotNull(Object.FindObjectOfType<TutorialManager>());
        }

        [Fact]
        public void ReadmeExampleAppliesAHadamardOnQbitOneOfTwo()
        {
            using var session = new PlayerSession("Main");

            // Switches to two qbits, opens the transformation form, picks Hadamard, selects qbit 1
            // and applies it.
            string output = session.Run("NavBarController.SubMenuBtnQbit2", "TransformController.OpenTransformationForm",
                "TransformController.TransformationsGateHadamard", "TransformController.TransformationsQbitSel1",
                "TransformController.QbitSelApplyButton");

            Assert.Contains("currentRegisterStateText: \"0,70711 / 0,70711 / 0 / 0\"", output);
        }
    }
}
