/*
 * Tutorial form step that, on each enable, prefills the qubit amplitude inputs with an example and
 * asks the enter-qubits controller to recheck the form. It then shows the cube with the default
 * camera viewport.
 */
using UnityEngine;
using Quatabex.QuantumRegisterSimulation;
using Quatabex.EnterQbits;
using Quatabex.EnterStates;
using Quatabex.Application;


namespace Quatabex.Tutorials.Forms
{
public class Forms1Controller : MonoBehaviour
{
    private UnityEngine.Rect camViewport = new UnityEngine.Rect(0.7f, 0f, 0.5f, 0.5f);
    public void Start()
    {
    }

    public void SetInitialState()
    {
        // Sqrt(1/2) and 0.70711 give qubit 1 the same value, once as an expression and once as a
        // decimal. Qubit 2 is set to 0 and 1, and qubit 3's fields are cleared.
        GameObject.Find("Qbit 1 Amplitude Alpha").gameObject.GetComponent<UnityEngine.UI.InputField>().text = "Sqrt(1/2)";
        GameObject.Find("Qbit 1 Amplitude Beta").gameObject.GetComponent<UnityEngine.UI.InputField>().text = "0.70711";
        GameObject.Find("Qbit 2 Amplitude Alpha").gameObject.GetComponent<UnityEngine.UI.InputField>().text = "0";
        GameObject.Find("Qbit 2 Amplitude Beta").gameObject.GetComponent<UnityEngine.UI.InputField>().text = "1";
        GameObject.Find("Qbit 3 Amplitude Alpha").gameObject.GetComponent<UnityEngine.UI.InputField>().text = "";
        GameObject.Find("Qbit 3 Amplitude Beta").gameObject.GetComponent<UnityEngine.UI.InputField>().text = "";
        // Runs after all six fields are filled, so the check sees the new text.
        GameObject.Find("Enter qbits controller").gameObject.GetComponent<EnterQbitsController>().CheckFormCondition();
    }

    void OnEnable() {
        SetInitialState();
        GameObject.Find("UI Manager").GetComponent<uiManager>().ShowCube();
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeCameraViewportRect();
    }

    void OnDisable() {
    }

}





}
