using UnityEngine;
using Quatabex.Application;
using Quatabex.Components;
using Quatabex.QuantumRegisterSimulation;
using UnityEngine.UI;

namespace Quatabex.Tutorials
{
    /// <summary>
    /// Handles thje viewpotr rect for each chapter by button and canvas scaler
    /// </summary>
    public class uiManager : CubeSimElement
    {

        // canvas scaler for multi resolution scaling
        private CanvasScaler canvasScaler;

        // sidebar for tutorial selection with children
        public RectTransform tutSelectionSidebar;
        public GameObject[] selectableItems;

        // background panel for changing the tutorial content
        public RectTransform currentChapterPanel;

        // variables to contain the collapsed state of the scrollbars and the camera
        public bool collapsed;
        private Rect defaultCubeCamViewport = new Rect(0.65f, 0f, 0.5f, 0.5f);

        // Gets the Screenscale by saving the canvasscaler component to adjust the background and tutorial fields etc. to different screens
        private Vector2 ScreenScale
        {
            get
            {
                // The scaler is looked up once and cached.
                if (canvasScaler == null)
                {
                    canvasScaler = GameObject.Find("UI").GetComponent<CanvasScaler>();
                }
                if (canvasScaler)
                {
                    // Ratio of reference to actual resolution. Example: a 1400x1050 reference on a
                    // 2800x2100 screen gives (0.5, 0.5).
                    return new Vector2(canvasScaler.referenceResolution.x / Screen.width, canvasScaler.referenceResolution.y / Screen.height);
                }
                return Vector2.one;
            }
        }

        void Start()
        {
        }

        // escape application
        private void Update()
        {
            // GetKey is true on every frame the key is held, so the load can be requested
            // repeatedly.
            if (Input.GetKey(KeyCode.Escape))
            {
                GameObject.FindObjectOfType<SceneManagementComponent>().LoadStartingScene();
            }
            // Recomputed every frame, so the panel follows the sidebar whenever it collapses or
            // expands.
            if (currentChapterPanel != null)
            {
                AdjustChapterBackground();
            }
        }

        /// <summary>
        /// Closes tutorial selection scrollbar
        /// </summary>
        public void CollapseTutorialSelectionScrollbar()
        {

            // set position and scale of panel
            RectTransform rect_trans = tutSelectionSidebar;

            // scale panel
            Vector2 sizeDelta = rect_trans.sizeDelta;
            // 45 is the collapsed width. With a centered pivot, half the width as x keeps the left
            // edge at the anchor.
            sizeDelta.x = 45;

            Vector2 anchoredPositon = rect_trans.anchoredPosition;
            anchoredPositon.x = sizeDelta.x / 2;

            // close button
            GameObject.Find("Tutorial Selection Sidebar").transform.GetChild(0).GetChild(1).gameObject.SetActive(false);

            // change chapter-fields name and size
            Vector2 chapterSizeDelta = GameObject.Find("Tutorial Selection Sidebar").transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta;
            chapterSizeDelta.x = 45;

            Vector2 chapterAnchoredPositon = GameObject.Find("Tutorial Selection Sidebar").transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition;
            chapterAnchoredPositon.x = chapterSizeDelta.x / 2;

            GameObject.Find("Tutorial Selection Sidebar").transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = chapterSizeDelta;
            GameObject.Find("Tutorial Selection Sidebar").transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition = chapterAnchoredPositon;

            // deavtivate text fields
            foreach (GameObject item in selectableItems)
            {
                item.SetActive(false);
            }

            // The sidebar's new size is applied after its children have been changed.
            rect_trans.sizeDelta = sizeDelta;
            rect_trans.anchoredPosition = anchoredPositon;

            collapsed = true;
        }


        /// <summary>
        /// Opens tutorial selection scrollbar
        /// </summary>
        public void DecollapseTutorialSelectionScrollbar()
        {
            // set position and scale of panel
            RectTransform rect_trans = tutSelectionSidebar;

            // scale panel
            Vector2 sizeDelta = rect_trans.sizeDelta;
            // 200 is the expanded width, halved for x as in the collapse.
            sizeDelta.x = 200;

            Vector2 anchoredPositon = rect_trans.anchoredPosition;
            anchoredPositon.x = sizeDelta.x / 2;

            // close button
            GameObject.Find("Tutorial Selection Sidebar").transform.GetChild(0).GetChild(1).gameObject.SetActive(true);

            // change chapter-fields name and size
            Vector2 chapterSizeDelta = GameObject.Find("Tutorial Selection Sidebar").transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta;
            chapterSizeDelta.x = 200;

            Vector2 chapterAnchoredPositon = GameObject.Find("Tutorial Selection Sidebar").transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition;
            chapterAnchoredPositon.x = chapterSizeDelta.x / 2;

            GameObject.Find("Tutorial Selection Sidebar").transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = chapterSizeDelta;
            GameObject.Find("Tutorial Selection Sidebar").transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().anchoredPosition = chapterAnchoredPositon;

            // Activate the label of the desired selectable items
            foreach (GameObject item in selectableItems)
            {
                // The General and Gates items are never reactivated here, so they stay hidden
                // after a collapse.
                if (item.name != "Tutorial Selection Item General" && item.name != "Tutorial Selection Item Gates")
                {
                    item.SetActive(true);
                }
            }

            rect_trans.sizeDelta = sizeDelta;
            rect_trans.anchoredPosition = anchoredPositon;

            collapsed = false;
        }

        /// <summary>
        /// Recalculates the Background sidebar for the tutorial content
        /// It also moves the background sidebar and the canvas-fields relative to the tutorial selections scrollbar
        /// </summary>
        public void AdjustChapterBackground()
        {
            float widthBG = GameObject.Find("Tutorial Selection Sidebar").GetComponent<RectTransform>().rect.width;
            float heightBG = GameObject.Find("Tutorial Content Selection Scrollbar").GetComponent<RectTransform>().rect.height;

            // Fixed canvas units, not the screen size.
            float widthVP = 1400f;
            float heightVP = 1050f;

            // Example: a sidebar width of 200 and a scrollbar height of 150 give a 600 x 900
            // panel.
            float widthResult = (widthVP - widthBG) / 2;
            float heightResult = heightVP - heightBG;

            Vector2 chapterFinalScale = new Vector2(widthResult, heightResult);
            // With the same numbers, x = 300 + the sidebar's sizeDelta.x of 200 = 500.
            Vector3 adjustPosition = new Vector3((widthResult * 0.5f) + tutSelectionSidebar.sizeDelta.x, 0f, 0f);

            currentChapterPanel.sizeDelta = chapterFinalScale;
            currentChapterPanel.anchoredPosition = adjustPosition;
        }


        #region CallableActivationEvents

        /// <summary>
        /// Hides Cube 
        /// </summary>
        public void HideCube()
        {
            GameObject.Find("View").transform.GetChild(0).gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows Cube
        /// </summary>
        public void ShowCube()
        {
            GameObject.Find("View").transform.GetChild(0).gameObject.SetActive(true);
        }

        /// <summary>
        /// Sets the cube into the camViewportRect from given rect
        /// </summary>
        /// <param name="newCamViewportRect"></param>
        public void SetCubeCameraViewportRect(Rect newCamViewportRect)
        {
            // Camera rect set directly. CameraController skips its own rect calculation when
            // app.isTutorial is set.
            app.model.cameraModel.mainCamera.rect = newCamViewportRect;
        }

        /// <summary>
        /// Sets the cube into the default camViewportRect
        /// </summary>
        public void SetCubeCameraViewportRect()
        {
            app.model.cameraModel.mainCamera.rect = defaultCubeCamViewport;
        }

        /// <summary>
        /// Sets State from given array
        /// </summary>
        /// <param name="newState"></param>
        public void SetCubeState(double[] newState)
        {
            // The register is rebuilt with the current NQbits, and the cube scale is updated after
            // that.
            app.model.qbitRegisterSimModel.RecreateObject(app.model.NQbits, QbitRegisterSimModel.MODE_REGISTER_STATE, newState, false);
            app.controller.cubeController.vertices.UpdateCubeScale();
        }

        /// <summary>
        /// Hard sets Cube overwriting the buffer adjust the colors of vertices and edges
        /// </summary>
        /// <param name="values"></param>
        public void SetCubeStateNoTransition(double[] values)
        {
            app.controller.cubeController.vertices.SetCubeStateNoTransition(values);
        }

        /// <summary>
        /// Configures the cube to single qubit mode and set model to given state
        /// </summary>
        /// <param name="state"></param>
        public void Set1Qbit(double[] state)
        {
            // The cube is switched to one qubit and its labels adjusted before the register is
            // rebuilt with 1 qubit.
            app.controller.cubeController.SetOneQbit();
            app.controller.cubeController.AdjustStateLabels();
            app.model.qbitRegisterSimModel.RecreateObject(1, QbitRegisterSimModel.MODE_REGISTER_STATE, state, false);
            app.controller.cubeController.vertices.UpdateCubeScaleFromArray(state);
        }

        #endregion
    }
}
