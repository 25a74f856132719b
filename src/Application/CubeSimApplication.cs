/*
 * Boots the cube simulation and picks the starting UI for the active scene. Awake builds a
 * three-qubit register in balanced mode, rescales the cube and refreshes the register display,
 * then sets isTutorial from the scene name. Start, which Unity calls after Awake, reads that flag.
 * In the main scene it shows the nav bar and information view and hides the other panels; in the
 * tutorial scene it hides the cube and locks the delete button.
 */
using Quatabex.Components;
using Quatabex.Components.UtilityFunctions;
using Quatabex.QuantumRegisterSimulation;
using Quatabex.Tutorials;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Quatabex.Application {
    public class CubeSimApplication : MonoBehaviour {
        public CubeSimModel model;
        public CubeSimView view;
        public CubeSimController controller;
        public ConfigComponent cfgComponent;
        
        public bool isTutorial;

        /// <summary>
        /// The simulation is set up the same way in both scenes; a scene with any other name leaves
        /// isTutorial at its serialized value.
        /// </summary>
        private void Awake() {
            InitializeCubeSimulation();

            if (SceneManager.GetActiveScene().name == "Main") {
                isTutorial = false;
            }else if(SceneManager.GetActiveScene().name == "TutorialScene") {
                isTutorial = true;
            }
        }

        private void Start() {
            InitializeApplicationUI();
        }

        /// <summary>
        /// initalizes application
        /// </summary>
        private void InitializeApplicationUI() {
            // This relies on Awake having already set isTutorial.
            if (!isTutorial) {

            UtilityFunctionsComponent.DisableBtn(view.historizationView.backButton);
            UtilityFunctionsComponent.DisableBtn(view.historizationView.forwardButton);

            UtilityFunctionsComponent.EnableCanvasGroup(view.navBarView.uiCanvasGroup);
            UtilityFunctionsComponent.EnableCanvasGroup(view.informationView.infoViewCanvasGroup);
            // Disabling sets alpha to 0 and turns off interaction and raycasts, so these panels
            // neither show nor catch clicks.
            UtilityFunctionsComponent.DisableCanvasGroup(view.enterQbitsView.enterQubitsCanvasGroup);
            UtilityFunctionsComponent.DisableCanvasGroup(view.enterStatesView.enterStatesCanvasGroup);
            UtilityFunctionsComponent.DisableCanvasGroup(view.transformView.transformationsCanvasGroup);
            UtilityFunctionsComponent.DisableCanvasGroup(view.measureView.measureCanvasGroup);
            UtilityFunctionsComponent.DisableCanvasGroup(view.exportView.exportCanvasGroup);
            controller.transformController.DisableNextRegisterStateDisplay();
            controller.transformController.DisableUnitaryTransformationDisplay();
            }
            else {
                // disable some ui before tutorial appears
                GameObject.Find("UI Manager").gameObject.GetComponent<uiManager>().HideCube();
                view.enterStatesView.deleteButton.interactable = false;
            }
        }
        /// <summary>
        /// initializes cube simulation
        /// </summary>
        private void InitializeCubeSimulation() {
            // The cube scale and register UI are updated after the register is recreated, so they
            // read the new three-qubit state.
            model.qbitRegisterSimModel.RecreateObject(3, QbitRegisterSimModel.MODE_BALANCED);
            controller.cubeController.vertices.UpdateCubeScale();
            controller.navBarController.UpdateRegisterStateUi();
        }
    }
}
