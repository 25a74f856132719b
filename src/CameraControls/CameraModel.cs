/*
 * Holds the shared camera references, tuning values and one stored camera position and rotation
 * per supported qubit count. CameraController.SetCameraTransform picks oneQbit, twoQbit or
 * threeQbit config by app.model.NQbits and copies it onto mainCamera. UpdateCameraViewportRect
 * reads the width of currentGUIWidth and the height of infoPanelTform to size the viewport.
 */
using UnityEngine;
using Quatabex.Application;

namespace Quatabex.CameraControls
{
    public class CameraModel : CubeSimElement
    {
        /// <summary>
        /// These references are public so other code can assign them, but they are hidden from the
        /// Inspector; mainCamera must be set before CameraController's Start runs, because that
        /// reads it.
        /// </summary>
        [HideInInspector]
        public Camera mainCamera;                  // current camera
        [HideInInspector]
        public RectTransform infoPanelTform;       // InfoPanelTransform for ancoring camera
        [HideInInspector]
        public RectTransform currentGUIWidth;      // Width of the current GUI

        public float lookSpeedH = 2f;                    // Horizontal look speed
        public float lookSpeedV = 2f;                    // Vertical look speed
        public float zoomSpeed = 2f;                    // Zoom Speed

        public float dragSpeed = 6f;                    // Vertical look speed
        public float rotationSpeed = 2f;                // CentripedalSpeed
        public int rotationDegreePerSecond = 5;         // RotationAngle for constant Rotation


        // camera transformation factors for fov and camera-transformation of different cube cameras
        public CameraConfigurationModel oneQbitCameraConfig = new CameraConfigurationModel(0.7032f, -1.692f, -7.8f, 0.0f, 0.0f, 0.0f, 1.0f);
        /// <summary>
        /// Arguments are position x, y, z followed by the rotation quaternion x, y, z, w; the one-
        /// and two-qubit entries use the identity rotation (0, 0, 0, 1).
        /// </summary>
        public CameraConfigurationModel twoQbitCameraConfig = new CameraConfigurationModel(0.612f, -0.515f, -6.883f, 0.0f, 0.0f, 0.0f, 1.0f);
        public CameraConfigurationModel threeQbitCameraConfig = new CameraConfigurationModel(4.426f, 2.492f, -5.073f, 0.16f, -0.271f, 0.046f, 0.944f);
    }

    public class CameraConfigurationModel
    {
        public float x_position { get; set; }
        public float y_position { get; set; }
        public float z_position { get; set; }

        public float x_rotation { get; set; }
        public float y_rotation { get; set; }
        public float z_rotation { get; set; }

        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }

        /// <summary>
        /// Quaternion components are stored exactly as given, so the caller supplies a unit
        /// quaternion.
        /// </summary>
        public CameraConfigurationModel(float x_pos, float y_pos, float z_pos, float x_rota, float y_rota, float z_rota, float w_rota)
        {
            position = new Vector3(x_pos, y_pos, z_pos);
            rotation = new Quaternion(x_rota, y_rota, z_rota, w_rota);
        }
        public CameraConfigurationModel(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }

}
