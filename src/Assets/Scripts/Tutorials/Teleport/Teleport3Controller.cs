/*
 * Loops a CNOT animation on the cube while enabled. Every 2.5 seconds it alternates between
 * applying the step (a shake plus a jump to the post-CNOT amplitudes) and snapping back to the
 * starting state. OnEnable resets the cycle so the first tick applies the gate, and OnDisable
 * stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quatabex.Cube.Vertices;
using Quatabex.QuantumRegisterSimulation;
using Quatabex.Application;


namespace Quatabex.Tutorials.Teleport
{


public class Teleport3Controller : CubeSimElement
{
    

    double[] startingStateTP = {0.353550, -0.61237, 0.0, 0.0, 0.0, 0.0, 0.353550, -0.61237};
    
    /// <summary>
    /// Compared with startingStateTP, the amplitude at index 1 moves to index 3 and the one at
    /// index 7 moves to index 5, while indices 0 and 6 are unchanged.
    /// </summary>
    double[] endStateStep3 = {0.353550, 0.0, 0.0, -0.61237, 0.0, -0.61237, 0.353550, 0.0};

    private UnityEngine.Rect camViewport = new UnityEngine.Rect(0.5f, 0f, 0.5f, 0.6f);

    private bool shaked = false;
    void Start()
    {
    }
    

    void Update()
    {
    }

    void OnEnable() {
        GameObject.Find("UI Manager").GetComponent<uiManager>().ShowCube();
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeCameraViewportRect(camViewport);
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeStateNoTransition(startingStateTP);
        shaked = false;
        StartCoroutine(CNOTCoroutine());
    }

    void OnDisable() {
        StopAllCoroutines();
    }

    void ApplyTPStep1() 
    {
        // The gate is never run through the simulator. Only QbitsAffected[1] is used, as the
        // argument to ShakeCubeFrameIndependent, and the scale comes straight from endStateStep3.
        Gate CNOT = new Gate();
            CNOT.Name = "CNOT";
            CNOT.NumberOfQbits = 2;
            CNOT.QbitsAffected = new int[] {3,1};
            CNOT.UnitaryTransformationMatrix = null;
            StartCoroutine(app.controller.cubeController.vertices.ShakeCubeFrameIndependent(CNOT.QbitsAffected[1])); 
            app.controller.cubeController.vertices.UpdateCubeScaleFromArray(endStateStep3);
    }

    IEnumerator CNOTCoroutine() {
        // The loop also ends through StopAllCoroutines in OnDisable.
        while(this.gameObject.activeSelf) {
            yield return new WaitForSeconds(2.5f);
            if(shaked) {
                GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeStateNoTransition(startingStateTP);
            } else {
                ApplyTPStep1();
            }
            // The first tick after enabling applies the gate, the second restores the start, and
            // so on.
            shaked = !shaked;
        }
    }

    
}












}
