using UnityEngine;
using UnityEngine.UI;
using Quatabex.Components.UtilityFunctions;
using Quatabex.Cube.Edges;
using Quatabex.Cube.Vertices;

namespace Quatabex.Cube
{
    /// <summary>
    /// Sets the cube up for the register size
    /// </summary>
    public class CubeController : Quatabex.Application.CubeSimElement
    {
        public VerticesController vertices;
        public EdgesController edges;

        #region RegisterSize
        /// <summary>
        /// Shows the x edge through vertex 0 for one qbit
        /// </summary>
        public void SetOneQbit()
        {
            edges.Show1Qubit();
            ShowStateVertices(1);
        }

        /// <summary>
        /// Shows the front face for two qbits
        /// </summary>
        public void SetTwoQbit()
        {
            edges.Show2Qubit();
            ShowStateVertices(2);
        }

        /// <summary>
        /// Shows the whole cube for three qbits
        /// </summary>
        public void SetThreeQbit()
        {
            edges.ShowCube();
            ShowStateVertices(3);
        }
        #endregion

        /// <summary>
        /// Returns the vertex of a register state: state i of an n-qbit register sits on vertex i << (3 - n)
        /// </summary>
        /// <param name="state"></param>
        public GameObject StateVertex(int state)
        {
            return app.model.cubeModel.states[state << (3 - (int)app.model.NQbits)];
        }

        /// <summary>
        /// Writes the ket of its register state on each shown vertex
        /// </summary>
        public void AdjustStateLabels()
        {
            for (int i = 0; i < (1 << (int)app.model.NQbits); i++)
            {
                StateVertex(i).transform.Find("Label").GetComponent<Text>().text = "|" + i.IntAsBinary(app.model.NQbits) + app.model.cubeModel.angularBracket;
            }
        }

        /// <summary>
        /// Shows the 2^n vertices an n-qbit register uses and hides the others
        /// </summary>
        /// <param name="nQbits"></param>
        public void ShowStateVertices(int nQbits)
        {
            for (int i = 0; i < app.model.cubeModel.states.Length; i++)
            {
                app.model.cubeModel.states[i].SetActive(i % (1 << (3 - nQbits)) == 0);
            }
        }
    }
}
