/*
 * Drives the main navigation bar. It switches between the main UI and side panels by toggling
 * canvas groups and telling the camera which rect to leave room for. It also rebuilds the register
 * and cube at a chosen size, resets the simulation, opens export, and writes register and camera
 * values into the information texts. Panel-opening methods hide the main UI through
 * DeactivateMainUI with their own rect, and ActivateMainUI restores the nav bar rect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Quatabex.Application;

using Quatabex.Components.UtilityFunctions;

namespace Quatabex.NavigationBar
{
    public class NavBarController : CubeSimElement
    {
        /// <summary>
        /// Unity calls Start once before the first frame, so the qbit count label is filled at
        /// launch.
        /// </summary>
        private void Start()
        {
            app.view.informationView.mainUINQbitsText.text = app.model.NQbits.ToString();
        }

        /// <summary>
        /// Deactivates Qbit Register Sim UI and Resizes VC CUI Viewport Rect
        /// </summary>
        public void DeactivateMainUI(RectTransform current = null)
        {
            // A null rect keeps the previously stored GUI width; the camera viewport is recomputed
            // either way.
            if (current != null)
            {
                app.model.cameraModel.currentGUIWidth = current;
            }
            
            app.view.navBarView.uiCanvasGroup.DisableCanvasGroup();
            app.controller.cameraController.UpdateCameraViewportRect();
        }

        /// <summary>
        /// Activates Qbit Register Sim UI and Resizes VC CUI Viewport Rect
        /// </summary>
        public void ActivateMainUI()
        {
            // The width is set back to the nav bar rect before the viewport update, so the camera
            // uses it.
            app.model.cameraModel.currentGUIWidth = app.view.navBarView.navBarRect;
            app.controller.cameraController.UpdateCameraViewportRect();

            app.view.navBarView.uiCanvasGroup.EnableCanvasGroup();
            app.view.informationView.infoViewCanvasGroup.EnableCanvasGroup();
        }

        /// <summary>
        /// Closes NQbits CanvasGroup Panel and opens input panel depending on Register Qbit Size
        /// </summary>
        public void SubMenuBtnEnterQbits()
        {
            // All three panels are disabled first, then the first NQbits are re-enabled, so panels
            // left on from a larger register are hidden. With two qbits, panels 1 and 2 show.
            DeactivateMainUI(app.view.enterQbitsView.enterQbitsRect);
            app.view.enterQbitsView.qbit1_panel.DisableCanvasGroup();
            app.view.enterQbitsView.qbit2_panel.DisableCanvasGroup();
            app.view.enterQbitsView.qbit3_panel.DisableCanvasGroup();
            app.view.enterQbitsView.enterQubitsCanvasGroup.EnableCanvasGroup();

            if (app.model.NQbits >= 1)
            {
                app.view.enterQbitsView.qbit1_panel.EnableCanvasGroup();
            }
            if (app.model.NQbits >= 2)
            {
                app.view.enterQbitsView.qbit2_panel.EnableCanvasGroup();

            }
            if (app.model.NQbits >= 3)
            {
                app.view.enterQbitsView.qbit3_panel.EnableCanvasGroup();

            }

            app.controller.enterQbitsController.CheckFormCondition();
            app.controller.cameraController.UpdateCameraViewportRect();
        }

        /// <summary>
        /// Triggers Register Qbit Sim Element Generation
        /// </summary>
        public void SubMenuBtnQbit1()
        {
            // The label is written before RecreateObject runs, so it shows NQbits as it stands at
            // that moment.
            app.view.informationView.mainUINQbitsText.text = app.model.NQbits.ToString();

            // QbitRegister Instance generation and cube setup
            app.model.qbitRegisterSimModel.RecreateObject(1);
            // After the register is rebuilt, the cube scale, register texts, one-qbit layout and
            // state labels are refreshed from it. The camera is then placed and its viewport
            // recomputed.
            app.controller.cubeController.vertices.UpdateCubeScale();
            app.controller.navBarController.UpdateRegisterStateUi();
            app.controller.cubeController.SetOneQbit();
            app.controller.cubeController.AdjustStateLabels();

            app.controller.cameraController.SetCameraTransform();
            app.controller.cameraController.UpdateCameraViewportRect();
        }


        /// <summary>
        /// Triggers Register Qbit Sim Element Generation
        /// </summary>
        public void SubMenuBtnQbit2()
        {
            // Same sequence as SubMenuBtnQbit1, for a two-qbit register.
            app.view.informationView.mainUINQbitsText.text = app.model.NQbits.ToString();

            // QbitRegister Instance generation and cube setup
            app.model.qbitRegisterSimModel.RecreateObject(2);
            app.controller.cubeController.vertices.UpdateCubeScale();
            app.controller.navBarController.UpdateRegisterStateUi();
            app.controller.cubeController.SetTwoQbit();
            app.controller.cubeController.AdjustStateLabels();

            app.controller.cameraController.SetCameraTransform();
            app.controller.cameraController.UpdateCameraViewportRect();
        }


        /// <summary>
        /// Triggers Register Qbit Sim Element Generation
        /// </summary>
        public void SubMenuBtnQbit3()
        {
            // Same sequence for three qbits; this handler also enables the measure and
            // transformations buttons.
            app.view.informationView.mainUINQbitsText.text = app.model.NQbits.ToString();

            // QbitRegister Instance generation and cube setup
            app.model.qbitRegisterSimModel.RecreateObject(3);
            app.controller.cubeController.vertices.UpdateCubeScale();
            app.controller.navBarController.UpdateRegisterStateUi();
            app.controller.cubeController.SetThreeQbit();
            app.controller.cubeController.AdjustStateLabels();

            app.controller.cameraController.SetCameraTransform();
            app.controller.cameraController.UpdateCameraViewportRect();

            app.view.navBarView.measureButton.EnableBtn();
            app.view.navBarView.transformationsButton.EnableBtn();
        }

        /// <summary>
        /// Closes Enter NQbits Panel and Opens Enter Register States Panel depending on Register Qbit Size
        /// </summary>
        public void SubMenuBtnEnterRegisterStates()
        {
            // State labels are adjusted before the panel opens. Panels are reset as in
            // SubMenuBtnEnterQbits, so the first NQbits state panels show.
            app.controller.enterStatesController.AdjustStateLabels();
            DeactivateMainUI(app.view.enterStatesView.enterStatesRect);
            app.view.enterStatesView.qbit1_state_panels.DisableCanvasGroup();
            app.view.enterStatesView.qbit2_state_panels.DisableCanvasGroup();
            app.view.enterStatesView.qbit3_state_panels.DisableCanvasGroup();
            app.view.enterStatesView.enterStatesCanvasGroup.EnableCanvasGroup();

            if (app.model.NQbits >= 1)
            {
                app.view.enterStatesView.qbit1_state_panels.EnableCanvasGroup();
            }
            if (app.model.NQbits >= 2)
            {
                app.view.enterStatesView.qbit2_state_panels.EnableCanvasGroup();

            }
            if (app.model.NQbits >= 3)
            {
                app.view.enterStatesView.qbit3_state_panels.EnableCanvasGroup();
            }
            // The probability is computed once the panels are visible, and the success message is
            // hidden for a fresh entry.
            app.controller.enterStatesController.CalculateCurrentRegisterProb();
            app.view.enterStatesView.SuccessText.HideText();
        }




        /// <summary>
        /// Stops all cube scaling, reinitialises the cube and recreates the register with the current Qbit size
        /// </summary>
        public void ResetBtnFunc()
        {
            // Scaling coroutines are ended before the cube is reinitialised. The register is then
            // recreated at the current size and its values written to the UI.
            app.controller.cubeController.vertices.EndAllScalingCoroutines();
            app.controller.cubeController.vertices.InitCube(app.model.NQbits);
            app.model.qbitRegisterSimModel.RecreateObject(app.model.NQbits);
            app.controller.navBarController.UpdateRegisterStateUi();

            // Both history navigation buttons are disabled after a reset.
            app.view.historizationView.backButton.DisableBtn();
            app.view.historizationView.forwardButton.DisableBtn();
        }

        #region export
        public void ExportBtnFunc()
        {
            // openedFromMeasurement is read here without being cleared; OpenExportForm sets it to
            // true.
            app.controller.exportController.SetMeasureOnlyToggles(app.model.exportModel.openedFromMeasurement);
            // Old success and error messages are hidden before the panel opens.
            app.view.exportView.exceptionExportText.gameObject.SetActive(false);
            app.view.exportView.successfulExportText.gameObject.SetActive(false);
            DeactivateMainUI(app.view.exportView.exportRect);
            app.view.exportView.exportCanvasGroup.EnableCanvasGroup();

        }

        #endregion
        #region UpdateGUI



        /// <summary>
        /// updates the UI Text values for the current register state prop from the internal register
        /// </summary>
        public void UpdateRegisterStateUi()
        {
            // Writes one line per register value rounded to five decimals, so 0.7071068 becomes
            // 0.70711. An empty register gives an empty text.
            var tmp = "";

            foreach (double qbitReg in app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities.values) 
            {
                tmp += Math.Round(qbitReg,5).ToString() + "\n";
            }
            app.view.informationView.currentRegisterStateText.text = tmp;
        }

        /// <summary>
        /// Updates the Camera Information UI Values from the Camera Views Transform
        /// </summary>
        public void UpdateCameraInformationUI()
        {
            // transform.rotation is a quaternion, so these are its x, y and z components rounded
            // to three decimals, not Euler angles, and w is not shown.
            app.view.informationView.cameraRotationText.text = Math.Round(app.model.cameraModel.mainCamera.transform.rotation.x,3) + "\n" + Math.Round(app.model.cameraModel.mainCamera.transform.rotation.y,3) + "\n" + Math.Round(app.model.cameraModel.mainCamera.transform.rotation.z,3);
            app.view.informationView.cameraPositionText.text = Math.Round(app.model.cameraModel.mainCamera.transform.position.x,3) + "\n" + Math.Round(app.model.cameraModel.mainCamera.transform.position.y,3) + "\n" + Math.Round(app.model.cameraModel.mainCamera.transform.position.z,3);
        }
        #endregion

    }
}
