/*
 * Transformation tutorial step that opens the transformation form on enable, then shows the cube
 * with a fixed example state and a narrowed camera viewport.
 */
using UnityEngine;
using Quatabex.QuantumRegisterSimulation;
using Quatabex.Application;

namespace Quatabex.Tutorials.Forms
{
public class Forms4Controller : CubeSimElement
{
    /// <summary>
    /// 4 × 0.5² = 1, so the first four entries share the weight equally and the rest are zero.
    /// </summary>
    double[] transformationExampleData = { 
        0.5, 0.5, 0.5, 0.5,
        0.0, 0.0, 0.0, 0.0
    };
    private UnityEngine.Rect camViewport = new UnityEngine.Rect(0.65f, 0f, 0.5f, 0.3f);

    void Start()
    {
    }
    

    void Update()
    {
    }

    public void SetInitialState()
    {
        app.controller.transformController.OpenTransformationForm();
    }

    void OnEnable() {
        SetInitialState();
        GameObject.Find("UI Manager").GetComponent<uiManager>().ShowCube();
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeState(transformationExampleData);
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeCameraViewportRect(camViewport);
    }

    void OnDisable() {
    }
    
}



}
