/*
 * Animates two measurements on the cube in a 12-second loop: after 1 s the x axis splits, after
 * another 1 s the z axis splits, and after 10 s ResetCube restores the post-Hadamard state. Each
 * split moves the shared cube edges, swaps in scaled-up amplitudes and hides a block of eight edge
 * line renderers. splitx and splitz track what was moved, so ResetCube and OnDisable undo each
 * move exactly once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quatabex.Cube.Edges;
using Quatabex.QuantumRegisterSimulation;
using Quatabex.Application;

namespace Quatabex.Tutorials.Teleport
{



public class Teleport5Controller : CubeSimElement
{
    /// <summary>
    /// Squares sum to 1: 4 × 0.0625 + 4 × 0.1875.
    /// </summary>
    double[] postHadState = {0.25, 0.25, -0.43301, 0.43301, -0.43301, 0.43301, 0.25, 0.25};
    /// <summary>
    /// Each value is postHadState's value times √2, e.g. 0.25 × 1.41421 ≈ 0.35355 and 0.43301 ×
    /// 1.41421 ≈ 0.61238.
    /// </summary>
    double[] postMeasure1State = {0.35355, 0.35355, -0.61238, 0.61238, -0.61238, 0.61238, 0.35355, 0.35355};
    /// <summary>
    /// Scaled by √2 again, e.g. 0.35355 × 1.41421 ≈ 0.5 and 0.61238 × 1.41421 ≈ 0.86603.
    /// </summary>
    double[] postMeasure3State = {0.50000, 0.50000, -0.86603, 0.86603, -0.86603, 0.86603, 0.50000, 0.50000};

    private UnityEngine.Rect camViewport = new UnityEngine.Rect(0.5f, 0.05f, 0.5f, 0.6f);

    private bool splitx = false;
    private bool splitz = false;
    void Start()
    {
    }
    

    void Update()
    {
    }

    void OnEnable() {
        GameObject.Find("UI Manager").GetComponent<uiManager>().ShowCube();
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeCameraViewportRect(camViewport);
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeStateNoTransition(postHadState);
        splitx = false;
        splitz = false;
        StartCoroutine(MeasureCoroutine());
    }

    /// <summary>
    /// Undoes any split and shows the hidden edges again, so the shared cube is back to normal for
    /// other steps; the flags themselves are reset in OnEnable.
    /// </summary>
    void OnDisable() {
        StopAllCoroutines();
        if(splitx) {
            app.controller.cubeController.edges.MoveXAxis(-1);
            for(int i = 0; i <= 7; i++)
                {
                    app.controller.cubeController.edges.lRenderers[i].enabled = true;
                }
        }
        if(splitz) {
            app.controller.cubeController.edges.MoveZAxis(-1);
            for(int i = 16; i <= 23; i++)
                {
                    app.controller.cubeController.edges.lRenderers[i].enabled = true;
                }
        }
    }

    /// <summary>
    /// Unlike OnDisable, this re-enables both renderer ranges whether or not they were hidden.
    /// </summary>
    void ResetCube() {
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeStateNoTransition(postHadState);
        if(splitx) {
            app.controller.cubeController.edges.MoveXAxis(-1);
            splitx = false;
        }
        if(splitz) {
            app.controller.cubeController.edges.MoveZAxis(-1);
            splitz = false;
        }
        for(int i = 0; i <= 7; i++)
        {
            app.controller.cubeController.edges.lRenderers[i].enabled = true;
        }
        for(int i = 16; i <= 23; i++)
            {
                app.controller.cubeController.edges.lRenderers[i].enabled = true;
            }
    }

    IEnumerator MeasureCoroutine() {
        while(this.gameObject.activeSelf) {
            yield return new WaitForSeconds(1f);
            // The flags are false after ResetCube, so each cycle splits again and never moves an
            // axis twice.
            if(!splitx) {
                app.controller.cubeController.edges.MoveXAxis(1);
                GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeStateNoTransition(postMeasure1State);
                splitx = true;
                // Hides renderers 0 through 7, which lRenderers must contain.
                for(int i = 0; i <= 7; i++)
                {
                    app.controller.cubeController.edges.lRenderers[i].enabled = false;
                }
            }
            yield return new WaitForSeconds(1);
            if(!splitz) {
                app.controller.cubeController.edges.MoveZAxis(1);
                GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeStateNoTransition(postMeasure3State);
                splitz = true;
                // Hides renderers 16 through 23, so lRenderers needs at least 24 entries.
                for(int i = 16; i <= 23; i++)
                {
                    app.controller.cubeController.edges.lRenderers[i].enabled = false;
                }
            }
            yield return new WaitForSeconds(10f);
            ResetCube();
        }
    }

    
}







}
