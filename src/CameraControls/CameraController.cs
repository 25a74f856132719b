/*
 * Places the main camera according to the current qubit count, fits its viewport beside the GUI
 * panels, and returns to the starting scene while Escape is held. Start calls SetCameraTransform
 * once. SetCameraTransform copies the matching configuration from the camera model onto the camera
 * transform and then calls UpdateCameraViewportRect, so the viewport is recomputed after every
 * placement.
 */
using UnityEngine;
using Quatabex.Application;
using Quatabex.Components;

namespace Quatabex.CameraControls
{
    public class CameraController : CubeSimElement
    {

        int infoPanelHeight = 175;
        Rect standaloneRect = new Rect(0.14f, 0.15f, 0.86f, 0.85f);

        void Start()
        {
            SetCameraTransform();
        }

        public void UpdateCameraViewportRect()
        {
            // In tutorial mode the camera rect is left as it is here.
            if (!app.isTutorial)
            {
                float panelWidth = app.model.cameraModel.currentGUIWidth.rect.width;
                float panelHeight = app.model.cameraModel.infoPanelTform.rect.height;
                float x;
                float screen_width = Screen.width;
                float screen_height = Screen.height;
                float y;
                // normalizing the panel width to the video width
                float right = (100.0f / screen_width) * (screen_width - panelWidth) / 100.0f;
                // right reduces to (screen_width - panelWidth) / screen_width, the fraction of the
                // width the panel leaves free; a 1920 px screen with a 480 px panel gives 0.75, so
                // x = 1 - 0.75 - 0.1 = 0.15.
                x = 1.0f - right - 0.1f;

                // normalizing the panel height to the video height
                float top = (100.0f / screen_height) * (screen_height - panelHeight) / 100.0f;
                // With a 1080 px screen and a 270 px panel, top = 0.75 and y = 0.25 + 0.1 = 0.35.
                y = (1.0f - top) + 0.1f;

                // Rect takes x, y, width, height in normalized viewport units, so the example
                // yields (0.15, 0.35, 0.75, 0.75).
                Rect newRect = new Rect(x, y, right, top);
                app.model.cameraModel.mainCamera.rect = newRect;
            }
        }

        public void SetCameraTransform()
        {
            CameraConfigurationModel camCM = null;
            // Only 1, 2 or 3 qubits select a configuration, and the reads below need camCM to be
            // set.
            switch (app.model.NQbits)
            {
                case 1:
                    camCM = app.model.cameraModel.oneQbitCameraConfig;
                    break;
                case 2:
                    camCM = app.model.cameraModel.twoQbitCameraConfig;
                    break;
                case 3:
                    camCM = app.model.cameraModel.threeQbitCameraConfig;
                    break;
                default:
                    break;
            }

            Vector3 pos = app.model.cameraModel.mainCamera.transform.position;
            pos.x = camCM.position.x;
            pos.y = camCM.position.y;
            pos.z = camCM.position.z;
            Quaternion rot = app.model.cameraModel.mainCamera.transform.rotation;
            rot.x = camCM.rotation.x;
            rot.y = camCM.rotation.y;
            rot.z = camCM.rotation.z;
            rot.w = camCM.rotation.w;
            // Position and rotation are applied together after all components have been replaced
            // from the configuration.
            app.model.cameraModel.mainCamera.transform.SetPositionAndRotation(pos, rot);

            // adjust viewport correctly
            UpdateCameraViewportRect();
        }

        private void Update()
        {
            // GetKey is true on every frame the key is held, not just the first one.
            if (Input.GetKey(KeyCode.Escape))
            {
                GameObject.FindObjectOfType<SceneManagementComponent>().LoadStartingScene();
            }
        }
    }
}
