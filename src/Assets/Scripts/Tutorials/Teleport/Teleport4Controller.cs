/*
 * Loops a Hadamard step on the cube every 2.5 seconds. It applies the gate through the register
 * simulator, shakes the cube and rescales it, then on the next tick snaps back to the post-CNOT
 * state. postCNOTstate holds the same values as Teleport3Controller's endStateStep3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quatabex.Cube.Vertices;
using Quatabex.QuantumRegisterSimulation;
using Quatabex.Application;

namespace Quatabex.Tutorials.Teleport
{
    

public class Teleport4Controller : CubeSimElement
{
    
    double[] postCNOTstate = {0.353550, 0.0, 0.0, -0.61237, 0.0, -0.61237, 0.353550, 0.0};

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
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeStateNoTransition(postCNOTstate);
        shaked = false;
        StartCoroutine(HadCoroutine());
    }

    void OnDisable() {
        StopAllCoroutines();
    }

    void ApplyTPStep2() 
    {
        // Unlike the CNOT step, this gate goes through HandleTransformation with a real matrix.
        // UpdateCubeScale runs after it, so any state it reads has already been transformed.
        Gate Had = new Gate();
            Had.Name = "Hadamard";
            Had.NumberOfQbits = 1;
            Had.QbitsAffected = new int[] {3};
            Had.UnitaryTransformationMatrix = new Matrix(UnitaryTransformationArrModel.hadamard, 2);
            app.controller.qbitRegisterSimController.HandleTransformation(1, Had);
            StartCoroutine(app.controller.cubeController.vertices.ShakeCubeFrameIndependent(Had.QbitsAffected[0])); 
            app.controller.cubeController.vertices.UpdateCubeScale();
    }


    IEnumerator HadCoroutine() {
        while(this.gameObject.activeSelf) {
            yield return new WaitForSeconds(2.5f);
            if(shaked) {
                GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeStateNoTransition(postCNOTstate);
            } else {
                ApplyTPStep2();
            }
            // Alternates between applying the gate and restoring postCNOTstate; shaked is reset in
            // OnEnable, so each activation starts with the gate.
            shaked = !shaked;
        }
    }

    
}






}
