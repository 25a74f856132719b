/*
 * Single-qubit gate tutorial step. On enable it shows the cube in a one-qubit viewport at state
 * {1, 0} and switches the nav bar to the one-qubit submenu. On disable it switches back to the
 * three-qubit submenu.
 */
using UnityEngine;
using Quatabex.QuantumRegisterSimulation;
using UnityEngine.UI;
using Quatabex.Application;

namespace Quatabex.Tutorials.Gates
{
public class Gates1Controller : CubeSimElement
{
    public Text unitaryTform;
    private UnityEngine.Rect oneQbitViewportRect = new UnityEngine.Rect(0.6f, 0f, 0.6f, 0.6f);
    /// <summary>
    /// All weight on the first basis state: 1² + 0² = 1.
    /// </summary>
    private double[] stateHad = {1.0, 0.0};
    void Start()
    {
    }
    

    void Update()
    {
    }

    void OnEnable() {
        GameObject.Find("UI Manager").GetComponent<uiManager>().ShowCube();
        GameObject.Find("UI Manager").GetComponent<uiManager>().SetCubeCameraViewportRect(oneQbitViewportRect);
        GameObject.Find("UI Manager").GetComponent<uiManager>().Set1Qbit(stateHad);
        // To show Had Btn
        app.controller.navBarController.SubMenuBtnQbit1();
    }

    void OnDisable() {
        app.controller.navBarController.SubMenuBtnQbit3();
    }

    public void SelectHadT1()
    {
    }

    public void SelectHadT2()
    {
    }

    public void SelectHadT3()
    {
    }

    
}



}
