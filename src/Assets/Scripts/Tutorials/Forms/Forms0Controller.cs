/*
 * Tutorial form step that hides the cube each time it is enabled, finding the UI Manager object by
 * name.
 */
using UnityEngine;
using Quatabex.QuantumRegisterSimulation;

namespace Quatabex.Tutorials.Forms
{
public class Forms0Controller : MonoBehaviour
{
    void Start()
    {
    }
    

    void Update()
    {
    }

    void OnEnable() {
        GameObject.Find("UI Manager").GetComponent<uiManager>().HideCube();
    }

    void OnDisable() {
    }

    
}




}
