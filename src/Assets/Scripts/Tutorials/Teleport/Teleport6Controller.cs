/*
 * Shows four one-qubit states side by side, each with its own camera, line and pair of vertex
 * objects, and lets the user apply Pauli corrections to three of them. OnEnable hides the main
 * cube, then draws the lines, resets the four states, recolors the vertices and places the
 * cameras. Each Eval method multiplies one state by a Pauli matrix and recolors all vertices, so
 * the display follows the current state fields.
 */
using UnityEngine;
using Quatabex.Cube.Vertices;
using Quatabex.QuantumRegisterSimulation;

namespace Quatabex.Tutorials.Teleport
{
public class Teleport6Controller : MonoBehaviour
{
    public Camera camR00;
    public Camera camR01;
    public Camera camR10;
    public Camera camR11;

    /// <summary>
    /// Two amplitudes each; SetProbsToStartingState writes the same values again on every enable.
    /// </summary>
    private Matrix stateR00 = new Matrix(new double[]{0.5, -0.866030}, 1);
    private Matrix stateR01 = new Matrix(new double[]{0.5, 0.866030}, 1);
    private Matrix stateR10 = new Matrix(new double[]{-0.866030, 0.5}, 1);
    private Matrix stateR11 = new Matrix(new double[]{0.866030, 0.5}, 1);

    // Linerenderer
    public Transform start00;
    public Transform end00;
    public Transform start01;
    public Transform end01;
    public Transform start10;
    public Transform end10;
    public Transform start11;
    public Transform end11;
    /// <summary>
    /// Applied to both ends of all four line renderers.
    /// </summary>
    public float lineRendererWidth = .1f;
    public LineRenderer lineRenderer00;
    public LineRenderer lineRenderer01;
    public LineRenderer lineRenderer10;
    public LineRenderer lineRenderer11;

    public GameObject verticesR00;
    public GameObject verticesR01;
    public GameObject verticesR10;
    public GameObject verticesR11;

    /// <summary>
    /// Stacked in one column at x 0.7, with bottoms at 0.65, 0.5, 0.35 and 0.2 and a height of
    /// 0.15, so the four views touch without overlapping.
    /// </summary>
    private UnityEngine.Rect camViewport00 = new UnityEngine.Rect(0.7f, 0.65f, 0.25f, 0.15f);
    private UnityEngine.Rect camViewport01 = new UnityEngine.Rect(0.7f, 0.5f, 0.25f, 0.15f);
    private UnityEngine.Rect camViewport10 = new UnityEngine.Rect(0.7f, 0.35f, 0.25f, 0.15f);
    private UnityEngine.Rect camViewport11 = new UnityEngine.Rect(0.7f, 0.2f, 0.25f, 0.15f);
    /// <summary>
    /// Shared by all four cameras.
    /// </summary>
    private float fieldOfView = 47f;


    private bool calculated = false;

    Matrix pauli_z = new Matrix(UnitaryTransformationArrModel.pauliz, 2);
    Matrix pauli_x = new Matrix(UnitaryTransformationArrModel.paulix, 2);

    void Start()
    {
    }
    

    void Update()
    {
    }

    void OnEnable() {
        GameObject.Find("UI Manager").GetComponent<uiManager>().HideCube();
        InitializeObjects();
    }

    void OnDisable() {
        StopAllCoroutines();
    }


    public void InitializeObjects()
    {
        InitLineRenderers();
        // SetProbsToStartingState already calls UpdateProbs, so the next line recolors the same
        // values a second time.
        SetProbsToStartingState();
        UpdateProbs();
        SetCameraViewports();
    }

    public void SetProbsToStartingState()
    {
        // The Eval methods replace the Matrix objects with Multiply results, so the reset writes
        // fresh arrays into whichever object each field holds now.
        stateR00.values = new double[]{0.5, -0.866030};
        stateR01.values = new double[]{0.5, 0.866030};
        stateR10.values = new double[]{-0.866030, 0.5};
        stateR11.values = new double[]{0.866030, 0.5};
        UpdateProbs();
    }


    public void InitLineRenderers()
    {
        lineRenderer00.startWidth = lineRendererWidth;
        lineRenderer00.endWidth = lineRendererWidth;
        lineRenderer01.startWidth = lineRendererWidth;
        lineRenderer01.endWidth = lineRendererWidth;
        lineRenderer10.startWidth = lineRendererWidth;
        lineRenderer10.endWidth = lineRendererWidth;
        lineRenderer11.startWidth = lineRendererWidth;
        lineRenderer11.endWidth = lineRendererWidth;

        // Endpoints are read once from the transforms' world positions, so the lines do not follow
        // later movement until InitLineRenderers runs again.
        lineRenderer00.SetPosition(0, new Vector3(start00.position.x, start00.position.y, start00.position.z));
        lineRenderer00.SetPosition(1, new Vector3(end00.position.x, end00.position.y, end00.position.z));
        lineRenderer01.SetPosition(0, new Vector3(start01.position.x, start01.position.y, start01.position.z));
        lineRenderer01.SetPosition(1, new Vector3(end01.position.x, end01.position.y, end01.position.z));
        lineRenderer10.SetPosition(0, new Vector3(start10.position.x, start10.position.y, start10.position.z));
        lineRenderer10.SetPosition(1, new Vector3(end10.position.x, end10.position.y, end10.position.z));
        lineRenderer11.SetPosition(0, new Vector3(start11.position.x, start11.position.y, start11.position.z));
        lineRenderer11.SetPosition(1, new Vector3(end11.position.x, end11.position.y, end11.position.z));
    }

    private void UpdateProbs()
    {
        // Each vertex group needs at least two children with a ProbabilityController. Child 0 gets
        // amplitude 0 and child 1 gets amplitude 1, passed as signed values, not squared.
        verticesR00.transform.GetChild(0).gameObject.GetComponent<ProbabilityController>().ColorProb(stateR00.values[0]);
        verticesR00.transform.GetChild(1).gameObject.GetComponent<ProbabilityController>().ColorProb(stateR00.values[1]);
        verticesR01.transform.GetChild(0).gameObject.GetComponent<ProbabilityController>().ColorProb(stateR01.values[0]);
        verticesR01.transform.GetChild(1).gameObject.GetComponent<ProbabilityController>().ColorProb(stateR01.values[1]);
        verticesR10.transform.GetChild(0).gameObject.GetComponent<ProbabilityController>().ColorProb(stateR10.values[0]);
        verticesR10.transform.GetChild(1).gameObject.GetComponent<ProbabilityController>().ColorProb(stateR10.values[1]);
        verticesR11.transform.GetChild(0).gameObject.GetComponent<ProbabilityController>().ColorProb(stateR11.values[0]);
        verticesR11.transform.GetChild(1).gameObject.GetComponent<ProbabilityController>().ColorProb(stateR11.values[1]);
    }

    public void SetCameraViewports()
    {
        camR00.rect = camViewport00;
        camR01.rect = camViewport01;
        camR10.rect = camViewport10;
        camR11.rect = camViewport11;

        camR00.fieldOfView = fieldOfView;
        camR01.fieldOfView = fieldOfView;
        camR10.fieldOfView = fieldOfView;
        camR11.fieldOfView = fieldOfView;
    }

    

    public void Eval01()
    {
        // If pauliz holds diag(1, -1), then {0.5, 0.86603} becomes {0.5, -0.86603}, the starting
        // values of stateR00.
        stateR01 = pauli_z.Multiply(stateR01);
        UpdateProbs();
    }


    public void Eval10()
    {
        // If paulix swaps the two entries, then {-0.86603, 0.5} becomes {0.5, -0.86603}, matching
        // stateR00.
        stateR10 = pauli_x.Multiply(stateR10);
        UpdateProbs();
    }

    public void Eval11Step1()
    {
        // Must run before Eval11Step2: X then Z takes {0.86603, 0.5} to {0.5, 0.86603} and then to
        // {0.5, -0.86603}, while Z then X would end at {-0.5, 0.86603}.
        stateR11 = pauli_x.Multiply(stateR11);
        UpdateProbs();
    }

    public void Eval11Step2()
    {
        stateR11 = pauli_z.Multiply(stateR11);
        UpdateProbs();
    }

    
}

}
