/*
 * Measurement tutorial step. On enable it shows the cube with a fixed eight-value example, opens
 * the measurement form and narrows the cube camera; on disable it closes the form again.
 */
using UnityEngine;
using Quatabex.QuantumRegisterSimulation;
using Quatabex.Application;

namespace Quatabex.Tutorials.Forms
{
public class Forms3Controller : CubeSimElement
{
    /// <summary>
    /// Squares sum to about 1: 0.70711² + 0.5² + 2 × 0.35355² ≈ 0.5 + 0.25 + 0.25.
    /// </summary>
    double[] measureExampleData = { 
        0.70711, 0, 0, 0,
        0.50000, 0, 0.35355, 0.35355
    };
    private UnityEngine.Rect camViewport = new UnityEngine.Rect(0.65f, 0f, 0.5f, 0.3f);

    void Start()
    {
    }
    

    void Update()
    {
    }

    void OnEnable() {
        GameObject.Find("UI Manager").GetComponent<uiManager>().ShowCube();
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeState(measureExampleData);
        app.controller.measureController.OpenMeasurementFormOnClick();
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeCameraViewportRect(camViewport);
    }

    void OnDisable() {
        app.controller.measureController.CloseMeasurementForm();
    }
    
}

}
