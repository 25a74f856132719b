/*
 * Export tutorial step that mirrors the export view's toggles on the cube each frame: the plain
 * model, the model split along the x axis, or neither. isSplit records whether the shared cube
 * edges were moved out with MoveXAxis(1). This makes sure each move is undone exactly once with
 * MoveXAxis(-1), including when the step is disabled.
 */
using UnityEngine;
using Quatabex.QuantumRegisterSimulation;
using Quatabex.Application;


namespace Quatabex.Tutorials.Forms
{
public class Forms5Controller : CubeSimElement
{
    private GameObject cubeNoPane;
    private GameObject cubePane;
    /// <summary>
    /// Eight equal amplitudes, so 8 × 0.35355² ≈ 1.
    /// </summary>
    double[] exportExampleData = { 
        0.35355f, 0.35355f, 0.35355f, 0.35355f, 0.35355f, 0.35355f, 0.35355f, 0.35355f
    };
    private UnityEngine.Rect camViewport = new UnityEngine.Rect(0.75f, 0f, 0.4f, 0.4f);

    private bool isSplit = false;

    /// <summary>
    /// Looked up here while the objects are still active, since OnEnable and Update later toggle
    /// them.
    /// </summary>
    void Awake()
    {
        cubeNoPane = GameObject.Find("Cube no Pane");
        cubePane = GameObject.Find("Cube Pane x Axis");
    }
        

    void Update()
    {
        if(app.view.exportView.displayedModelToggle.isOn && !app.view.exportView.panesToggle.isOn)
        {
            // Moves the edges back before the plain cube is shown.
            if(isSplit)
            {
                app.controller.cubeController.edges.MoveXAxis(-1);
                isSplit = false;
            }
            cubeNoPane.SetActive(true);
            cubePane.SetActive(false);
        }
        else if(app.view.exportView.panesToggle.isOn)
        {
            cubePane.SetActive(true);
            cubeNoPane.SetActive(false);
            // The guard keeps the edges from moving out again on every frame.
            if(!isSplit)
            {
                app.controller.cubeController.edges.MoveXAxis(1);
                isSplit = true;
            }
        }
        else if(!app.view.exportView.panesToggle.isOn && !app.view.exportView.displayedModelToggle.isOn)
        {
            if(isSplit)
            {
                app.controller.cubeController.edges.MoveXAxis(-1);
                isSplit = false;
            }
            cubePane.SetActive(false);
            cubeNoPane.SetActive(false);
        }
    }

    void OnEnable() {
        GameObject.Find("UI Manager").GetComponent<uiManager>().ShowCube();
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeCameraViewportRect(camViewport);
        cubeNoPane.SetActive(false);
        cubePane.SetActive(false);
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeState(exportExampleData);
        // The step starts unsplit because OnDisable moves the edges back.
        isSplit = false;
    }

    void OnDisable() {
        if(isSplit)
        {
            app.controller.cubeController.edges.MoveXAxis(-1);
        }
    }

    
}




}
