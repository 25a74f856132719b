/*
 * Draws the 24 edges of the state cube with LineRenderers and moves or hides them in groups. Edge
 * i runs from startPoints[i] to endPoints[i]. Indices 0-7, 8-15 and 16-23 form the groups that
 * MoveXAxis, MoveYAxis and MoveZAxis split apart and that HideCubePart hides for qubits 1, 2 and
 * 3. Start caches the renderers and sets their first positions, and the Move methods then shift
 * renderer points from where they are, so repeated calls add up. HideCubePart also deactivates
 * objects in app.model.cubeModel.states, and ShowCube, Show1Qubit and Show2Qubit turn everything
 * back on.
 */
using UnityEngine;

namespace Quatabex.Cube.Edges
{
    /// <summary>
    /// Contains the ControllFunctions of the cubes Edges
    /// </summary>
    public class EdgesController : Quatabex.Application.CubeSimElement
    {
        /// <summary>
        /// Shift per unit of split used by the Move methods; with split 1 two paired edges end up
        /// 1.0 further apart.
        /// </summary>
        private const float offset = 0.5f;
        private const float lineWidth = 0.1f;

        // References of the start and endpoints, the linerendereres gameObjects and theyr linerendereres
        public GameObject[] startPoints;
        /// <summary>
        /// These are parallel arrays indexed by edge number; the Move and Hide methods address
        /// indices up to 23, so each needs at least 24 entries.
        /// </summary>
        public GameObject[] endPoints;
        public GameObject[] lRendererObects;

        /// <summary>
        /// Filled in Start from lRendererObects in the same order, so lRenderers[i] draws edge i.
        /// </summary>
        [HideInInspector]
        public LineRenderer[] lRenderers;

        // e bool to contain information aout if it"s shakeing
        public bool shakingf;

        #region SetupFunctions
        /// <summary>
        /// Sets Up the Script and calls the InitLineRenderer and RenderEdges()
        /// </summary>
        private void Start() { InitLineRenderer(); RenderEdges(); }

        /// <summary>
        /// Initializes the LineRenderers
        /// </summary>
        private void InitLineRenderer()
        {
            // This must run before RenderEdges, which loops over this array; GetComponent leaves a
            // null slot for an object that has no LineRenderer.
            lRenderers = new LineRenderer[lRendererObects.Length];

            for (int i = 0; i < lRendererObects.Length; i++)
            {
                lRenderers[i] = lRendererObects[i].GetComponent<LineRenderer>();
            }
        }

        /// <summary>
        /// Sets the LineRenderer width and position
        /// </summary>
        public void RenderEdges()
        {
            // Only positions 0 and 1 are written, so each renderer is expected to hold at least
            // two points.
            for (int i = 0; i < lRenderers.Length; i++)
            {
                lRenderers[i].startWidth = lineWidth;
                lRenderers[i].endWidth = lineWidth;
                // Both points are taken from the anchors' transform.position, so calling this
                // again resets a renderer to its anchors and drops any shift made on the renderer
                // alone.
                lRenderers[i].SetPosition(0, new Vector3(startPoints[i].transform.position.x, startPoints[i].transform.position.y, startPoints[i].transform.position.z));
                lRenderers[i].SetPosition(1, new Vector3(endPoints[i].transform.position.x, endPoints[i].transform.position.y, endPoints[i].transform.position.z));
            }
        }
        #endregion
        /// <summary>
        /// Moves the Edges in a x axis (left and right)
        /// </summary>
        /// <param name="split"></param>
        public void MoveXAxis(int split)
        {
            #region SingleQuibitReqular
            // Qubit 1's own edges: even indices move toward -x and odd ones toward +x, so with
            // split 1 edge 0 goes from x to x - 0.5 and edge 1 to x + 0.5; split -1 moves them
            // back and 0 changes nothing.
            for (int i = 0; i <= 7; i++)
            {
                switch (i)
                {
                    case 0:
                    case 2:
                    case 4:
                    case 6:
                        ShiftLRx(i, 0, -offset * split);
                        ShiftLRx(i, 1, -offset * split);
                        // Besides the renderer, even edges move their start anchor and odd edges
                        // their end anchor by the same amount.
                        Vector3 vec1 = startPoints[i].transform.position;
                        vec1.x -= offset * split;
                        startPoints[i].transform.position = vec1;
                        break;
                    default:
                        ShiftLRx(i, 0, offset * split);
                        ShiftLRx(i, 1, offset * split);
                        Vector3 vec2 = endPoints[i].transform.position;
                        vec2.x += offset * split;
                        endPoints[i].transform.position = vec2;
                        break;
                }
            }
            #endregion
            #region MultiQuibitedge
            // The other two groups move without their anchors: edges 8-11, 16, 17, 20 and 21 go to
            // -x, the same set HideImpossibleState(1, false) disables, and the other eight go to
            // +x.
            for (int i = 8; i < 24; i++)
            {
                switch (i)
                {
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 16:
                    case 17:
                    case 20:
                    case 21:
                        ShiftLRx(i, 0, -offset * split);
                        ShiftLRx(i, 1, -offset * split);
                        break;
                    default:
                        ShiftLRx(i, 0, offset * split);
                        ShiftLRx(i, 1, offset * split);
                        break;
                }
            }
            #endregion
        }

        /// <summary>
        /// Moves the line renderes in the x axis
        /// </summary>
        /// <param name="lridx"></param>
        /// <param name="idx"></param>
        /// <param name="offset"></param>
        private void ShiftLRx(int lridx, int idx, float offset)
        {
            // The current point is read first, so shifts accumulate: two calls with 0.5 move the
            // point by 1.0. The offset parameter hides the class constant inside this method.
            Vector3 posHolder = lRenderers[lridx].GetPosition(idx);
            Vector3 newPos = new Vector3(posHolder.x + offset, posHolder.y, posHolder.z);
            lRenderers[lridx].SetPosition(idx, newPos);
        }

        /// <summary>
        /// Moves the Edges in a y axis (up and down)
        /// </summary>
        /// <param name="split"></param>
        public void MoveYAxis(int split)
        {
            #region SingleQuibitEdge
            // Qubit 2's own edges 8-15 split along y: 8, 10, 12 and 14 move down together with
            // their start anchors, and the odd ones move up with their end anchors.
            for (int i = 8; i <= 15; i++)
            {
                switch (i)
                {
                    case 8:
                    case 10:
                    case 12:
                    case 14:
                        ShiftLRy(i, 0, -offset * split);
                        ShiftLRy(i, 1, -offset * split);
                        Vector3 vec1 = startPoints[i].transform.position;
                        vec1.y -= offset * split;
                        startPoints[i].transform.position = vec1;
                        break;
                    default:
                        ShiftLRy(i, 0, offset * split);
                        ShiftLRy(i, 1, offset * split);
                        Vector3 vec2 = endPoints[i].transform.position;
                        vec2.y += offset * split;
                        endPoints[i].transform.position = vec2;
                        break;
                }
            }
            #endregion
            #region MultiQuibitedge
            // Edges 0-3 go to -y and 4-7 to +y, with their anchors left in place.
            for (int i = 0; i <= 7; i++)
            {
                switch (i)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                        ShiftLRy(i, 0, -offset * split);
                        ShiftLRy(i, 1, -offset * split);
                        break;
                    default:
                        ShiftLRy(i, 0, offset * split);
                        ShiftLRy(i, 1, offset * split);
                        break;
                }
            }
            // Edges 16-19 go to -y and 20-23 to +y; together with 0-3 the downward set is what
            // HideImpossibleState(2, false) disables.
            for (int i = 16; i <= 23; i++)
            {
                switch (i)
                {
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                        ShiftLRy(i, 0, -offset * split);
                        ShiftLRy(i, 1, -offset * split);
                        break;
                    default:
                        ShiftLRy(i, 0, offset * split);
                        ShiftLRy(i, 1, offset * split);
                        break;
                }
            }
            #endregion
        }

        /// <summary>
        /// Moves the line renderes in y axis
        /// </summary>
        /// <param name="lridx"></param>
        /// <param name="idx"></param>
        /// <param name="offset"></param>
        private void ShiftLRy(int lridx, int idx, float offset)
        {
            Vector3 posHolder = lRenderers[lridx].GetPosition(idx);
            Vector3 newPos = new Vector3(posHolder.x, posHolder.y + offset, posHolder.z);
            lRenderers[lridx].SetPosition(idx, newPos);
        }

        /// <summary>
        /// Moves the Edges in a z axis (near and far away)
        /// </summary>
        /// <param name="split"></param>
        public void MoveZAxis(int split)
        {
            #region SingleQuibitEdge
            // Qubit 3's own edges 16-23 split along z: even indices move toward -z with their
            // start anchors, and odd ones toward +z with their end anchors.
            for (int i = 16; i <= 23; i++)
            {
                switch (i)
                {
                    case 16:
                    case 18:
                    case 20:
                    case 22:
                        ShiftLRz(i, 0, -offset * split);
                        ShiftLRz(i, 1, -offset * split);
                        Vector3 vec1 = startPoints[i].transform.position;
                        vec1.z -= offset * split;
                        startPoints[i].transform.position = vec1;
                        break;
                    default:
                        ShiftLRz(i, 0, offset * split);
                        ShiftLRz(i, 1, offset * split);
                        Vector3 vec2 = endPoints[i].transform.position;
                        vec2.z += offset * split;
                        endPoints[i].transform.position = vec2;
                        break;
                }
            }
            #endregion
            #region MultiQuibitedge
            // Edges 0, 1, 4, 5, 8, 9, 12 and 13 go to -z, matching HideImpossibleState(3, false);
            // the other eight of 0-15 go to +z.
            for (int i = 0; i <= 15; i++)
            {
                switch (i)
                {
                    case 0:
                    case 1:
                    case 4:
                    case 5:
                    case 8:
                    case 9:
                    case 12:
                    case 13:
                        ShiftLRz(i, 0, -offset * split);
                        ShiftLRz(i, 1, -offset * split);
                        break;
                    default:
                        ShiftLRz(i, 0, offset * split);
                        ShiftLRz(i, 1, offset * split);
                        break;
                }
            }
            #endregion
        }

        /// <summary>
        /// Moves the line renderes in the z axis
        /// </summary>
        /// <param name="lridx"></param>
        /// <param name="idx"></param>
        /// <param name="offset"></param>
        private void ShiftLRz(int lridx, int idx, float offset)
        {
            Vector3 posHolder = lRenderers[lridx].GetPosition(idx);
            Vector3 newPos = new Vector3(posHolder.x, posHolder.y, posHolder.z + offset);
            lRenderers[lridx].SetPosition(idx, newPos);
        }

        /// <summary>
        /// Calls the hideimpossibleState with the corect index
        /// </summary>
        /// <param name="qbit"></param>
        /// <param name="state"></param>
        public void HideCubePart(int qbit, bool state)
        {
            // lb and ub bound the qubit's own edge group, which the loop below disables after
            // HideImpossibleState has removed one side of the other two groups.
            int ub = 0;
            int lb = 0;
            switch (qbit)
            {
                // Q1
                case 1:
                    lb = 0; ub = 7;
                    HideImpossibleState(qbit, state);
                    break;
                // Example: HideCubePart(2, true) disables edges 4-7 and 20-23 and states 2, 3, 6
                // and 7, then edges 8-15 below, so only edges 0-3 and 16-19 stay drawn.
                case 2:
                    lb = 8; ub = 15;
                    HideImpossibleState(qbit, state);
                    break;
                case 3:
                    lb = 16; ub = 23;
                    HideImpossibleState(qbit, state);
                    break;
                default:
                    break;
            }
            // Nothing is re-enabled here; hidden edges and states come back only through ShowCube,
            // Show1Qubit or Show2Qubit.
            for (int i = lb; i <= ub; i++)
            {
                lRenderers[i].enabled = false;
            }
        }


        /// <summary>
        /// Shows Cube
        /// </summary>
        public void ShowCube()
        {
            // Turns every edge renderer and every state object back on, undoing all earlier
            // HideCubePart calls at once.
            for (int i = 0; i < lRenderers.Length; i++)
            {
                lRenderers[i].enabled = true;
            }
            for (int i = 0; i < app.model.cubeModel.states.Length; i++)
            {
                app.model.cubeModel.states[i].SetActive(true);
            }
        }


        /// <summary>
        /// Shows 2 Qubit Cube
        /// </summary>
        public void Show2Qubit()
        {
            // Runs the same two loops as ShowCube, enabling every edge and state whatever the
            // qubit count.
            for (int i = 0; i < lRenderers.Length; i++)
            {
                lRenderers[i].enabled = true;
            }
            for (int i = 0; i < app.model.cubeModel.states.Length; i++)
            {
                app.model.cubeModel.states[i].SetActive(true);
            }
        }

        /// <summary>
        /// Shows 1 Qubit Cube
        /// </summary>
        public void Show1Qubit()
        {
            // Same loops again: all edges and all states become visible.
            for (int i = 0; i < lRenderers.Length; i++)
            {
                lRenderers[i].enabled = true;
            }
            for (int i = 0; i < app.model.cubeModel.states.Length; i++)
            {
                app.model.cubeModel.states[i].SetActive(true);
            }
        }

        /// <summary>
        /// Hides the corect cube part to represent the possible states of the quibit
        /// </summary>
        /// <param name="qbit"></param>
        /// <param name="state"></param>
        private void HideImpossibleState(int qbit, bool state)
        {
            // For qubit n, state false hides the states whose index has the qubit's bit clear and
            // true hides those with it set, where the bit is 4 for qubit 1, 2 for qubit 2 and 1
            // for qubit 3. Each case also disables the four matching edges in each of the other
            // two groups.
            switch (qbit)
            {
                // Q1
                case 1:
                    if (!state)
                    {
                        // These eight are the edges MoveXAxis shifts toward -x.
                        lRenderers[8].enabled = false;
                        lRenderers[9].enabled = false;
                        lRenderers[10].enabled = false;
                        lRenderers[11].enabled = false;

                        lRenderers[16].enabled = false;
                        lRenderers[17].enabled = false;
                        lRenderers[20].enabled = false;
                        lRenderers[21].enabled = false;

                        app.model.cubeModel.states[0].SetActive(false);
                        app.model.cubeModel.states[1].SetActive(false);
                        app.model.cubeModel.states[2].SetActive(false);
                        app.model.cubeModel.states[3].SetActive(false);
                    }
                    else
                    {
                        // These are the edges MoveXAxis shifts toward +x.
                        lRenderers[12].enabled = false;
                        lRenderers[13].enabled = false;
                        lRenderers[14].enabled = false;
                        lRenderers[15].enabled = false;

                        lRenderers[18].enabled = false;
                        lRenderers[19].enabled = false;
                        lRenderers[22].enabled = false;
                        lRenderers[23].enabled = false;

                        app.model.cubeModel.states[4].SetActive(false);
                        app.model.cubeModel.states[5].SetActive(false);
                        app.model.cubeModel.states[6].SetActive(false);
                        app.model.cubeModel.states[7].SetActive(false);
                    }
                    break;
                case 2:
                    if (!state)
                    {
                        // These are the edges MoveYAxis shifts toward -y.
                        lRenderers[0].enabled = false;
                        lRenderers[1].enabled = false;
                        lRenderers[2].enabled = false;
                        lRenderers[3].enabled = false;

                        lRenderers[18].enabled = false;
                        lRenderers[19].enabled = false;
                        lRenderers[16].enabled = false;
                        lRenderers[17].enabled = false;

                        app.model.cubeModel.states[0].SetActive(false);
                        app.model.cubeModel.states[1].SetActive(false);
                        app.model.cubeModel.states[4].SetActive(false);
                        app.model.cubeModel.states[5].SetActive(false);
                    }
                    else
                    {
                        // These are the edges MoveYAxis shifts toward +y.
                        lRenderers[4].enabled = false;
                        lRenderers[5].enabled = false;
                        lRenderers[6].enabled = false;
                        lRenderers[7].enabled = false;

                        lRenderers[20].enabled = false;
                        lRenderers[21].enabled = false;
                        lRenderers[22].enabled = false;
                        lRenderers[23].enabled = false;

                        app.model.cubeModel.states[2].SetActive(false);
                        app.model.cubeModel.states[3].SetActive(false);
                        app.model.cubeModel.states[6].SetActive(false);
                        app.model.cubeModel.states[7].SetActive(false);
                    }
                    break;
                case 3:
                    if (!state)
                    {
                        // These are the edges MoveZAxis shifts toward -z.
                        lRenderers[0].enabled = false;
                        lRenderers[1].enabled = false;
                        lRenderers[4].enabled = false;
                        lRenderers[5].enabled = false;

                        lRenderers[8].enabled = false;
                        lRenderers[9].enabled = false;
                        lRenderers[12].enabled = false;
                        lRenderers[13].enabled = false;

                        app.model.cubeModel.states[0].SetActive(false);
                        app.model.cubeModel.states[2].SetActive(false);
                        app.model.cubeModel.states[4].SetActive(false);
                        app.model.cubeModel.states[6].SetActive(false);
                    }
                    else
                    {
                        // These are the edges MoveZAxis shifts toward +z.
                        lRenderers[2].enabled = false;
                        lRenderers[3].enabled = false;
                        lRenderers[6].enabled = false;
                        lRenderers[7].enabled = false;

                        lRenderers[10].enabled = false;
                        lRenderers[11].enabled = false;
                        lRenderers[14].enabled = false;
                        lRenderers[15].enabled = false;

                        app.model.cubeModel.states[1].SetActive(false);
                        app.model.cubeModel.states[3].SetActive(false);
                        app.model.cubeModel.states[5].SetActive(false);
                        app.model.cubeModel.states[7].SetActive(false);
                    }
                    break;
            }
        }
    }
}
