/*
 * Runs the start scene's menus through the CanvasGroup show and hide helpers. currentUiDepth
 * tracks how deep the menus go: OpenSettingsMenu raises it, and BackBtn lowers it while closing
 * the controls and settings menus and showing the start menu.
 */
using UnityEngine;
using UnityEngine.UI;
using static Quatabex.Components.UtilityFunctions.UtilityFunctionsComponent;
namespace Quatabex.Application {
    public class StartingSceneController : MonoBehaviour {
        public CanvasGroup startMenu;
        public CanvasGroup controlsMenu;
        public CanvasGroup settingsMenu;

        public int currentUiDepth;

        void Start() {
            // BackBtn lowers the depth first, so it is reset to 0 afterwards as the start menu's
            // level.
            BackBtn();
            currentUiDepth = 0;
            GetComponents<Button>();
        }

        void Update() {
            // Opening settings gives depth 1. The first Escape frame calls BackBtn and drops the
            // depth to 0, so holding the key does not repeat it.
            if (Input.GetKey(KeyCode.Escape) && currentUiDepth == 1) {
                BackBtn();
            }
        }

        public void CloseControlsMenu() {
            controlsMenu.DisableCanvasGroup();
        }

        public void OpenSettingsMenu() {
            settingsMenu.EnableCanvasGroup();
            currentUiDepth++;
        }

        public void CloseSettingsMenu() {
            settingsMenu.DisableCanvasGroup();
        }

        public void OpenStartMenu() {
            startMenu.EnableCanvasGroup();
        }

        public void CloseStartMenu() {
            startMenu.DisableCanvasGroup();
        }

        public void BackBtn() {
            currentUiDepth--;
            CloseControlsMenu();
            CloseSettingsMenu();
            OpenStartMenu();
        }

        public void ExitProgram() {
            UnityEngine.Application.Quit();
        }      
    }
}
