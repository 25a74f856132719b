using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quatabex.QuantumRegisterSimulation;

namespace Quatabex.Cube.Vertices
{
    /// <summary>
    /// Sizes and colours the cube's vertices by the amplitudes of the register states
    /// </summary>
    public class VerticesController : Quatabex.Application.CubeSimElement
    {
        /// <summary>
        /// All times are in seconds. shakeOffset is in local units.
        /// </summary>
        private const float transitionTime = 0.5f;
        private const float shakeTime = 0.4f;
        private const float shakeOffset = 0.1f;

        /// <summary>
        /// Handles to running transitions, kept so a new update can stop them. Otherwise two
        /// coroutines would keep writing the same vertex's scale.
        /// </summary>
        private List<Coroutine> scalingCoroutines = new List<Coroutine>();
        /// <summary>
        /// Rest positions of the vertices. They are filled on the first shake and reused by every
        /// later shake.
        /// </summary>
        private Vector3[] start;

        #region Scaling
        /// <summary>
        /// Brings each vertex to the amplitude of its state in the current register state
        /// </summary>
        public void UpdateCubeScale()
        {
            UpdateCubeScaleFromArray(app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities.values);
        }

        /// <summary>
        /// Brings each vertex to the given amplitude of its state over a short transition
        /// </summary>
        /// <param name="values"></param>
        public void UpdateCubeScaleFromArray(double[] values)
        {
            // Old transitions must stop first, or they would keep overwriting the new targets.
            EndAllScalingCoroutines();
            for (int i = 0; i < values.Length; i++)
            {
                scalingCoroutines.Add(StartCoroutine(ScaleVertex(app.controller.cubeController.StateVertex(i), values[i])));
            }
        }

        /// <summary>
        /// Sets the vertices to the current register state at once
        /// </summary>
        public void SetCubeScale()
        {
            EndAllScalingCoroutines();
            double[] values = app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities.values;
            for (int i = 0; i < values.Length; i++)
            {
                SetVertex(app.controller.cubeController.StateVertex(i), values[i]);
            }
        }

        /// <summary>
        /// Hard sets the register state to the values and the cube to them at once
        /// </summary>
        /// <param name="values"></param>
        public void SetCubeStateNoTransition(double[] values)
        {
            // The new values replace the register's probabilities. SetCubeScale then reads them
            // back from the model.
            app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities = new Matrix(values, 1);
            SetCubeScale();
        }

        /// <summary>
        /// Stops all running transitions
        /// </summary>
        public void EndAllScalingCoroutines()
        {
            foreach (Coroutine c in scalingCoroutines)
            {
                StopCoroutine(c);
            }
            scalingCoroutines.Clear();
        }

        /// <summary>
        /// Sets the cube up anew for n qbits: the 2^n vertices at the balanced register's size, the others hidden
        /// </summary>
        /// <param name="nQbits"></param>
        public void InitCube(uint nQbits)
        {
            EndAllScalingCoroutines();
            app.controller.cubeController.ShowStateVertices((int)nQbits);
            // Expects nQbits between 0 and 3, since the cube holds eight vertices. Used vertices
            // are spread by the shift. For example, nQbits = 2 gives used = 4, indices 0, 2, 4, 6,
            // and size 1/√4 = 0.5. nQbits = 1 gives indices 0, 4 and size ≈ 0.707.
            int used = 1 << (int)nQbits;
            for (int i = 0; i < used; i++)
            {
                SetVertex(app.model.cubeModel.states[i << (3 - (int)nQbits)], 1 / Math.Sqrt(used));
            }
        }

        private IEnumerator ScaleVertex(GameObject vertex, double amplitude)
        {
            vertex.GetComponent<ProbabilityController>().ColorProb(amplitude);
            Vector3 from = vertex.transform.localScale;
            Vector3 to = Vector3.one * VertexSize(amplitude);
            // Starts at one frame's time, so the first frame already moves the vertex.
            for (float t = Time.deltaTime; t < transitionTime; t += Time.deltaTime)
            {
                vertex.transform.localScale = from + (to - from) * (t / transitionTime);
                yield return null;
            }
            // The loop ends before t reaches transitionTime, so the exact target is set here.
            vertex.transform.localScale = to;
        }

        private void SetVertex(GameObject vertex, double amplitude)
        {
            vertex.GetComponent<ProbabilityController>().ColorProb(amplitude);
            vertex.transform.localScale = Vector3.one * VertexSize(amplitude);
        }

        // -2 marks a state a measurement ruled out
        private static float VertexSize(double amplitude)
        {
            // A state ruled out by measurement shrinks to nothing. Otherwise the sign is dropped,
            // so −0.5 and 0.5 get the same size.
            return amplitude == -2 ? 0f : (float)Math.Abs(amplitude);
        }
        #endregion

        #region Shaking
        /// <summary>
        /// Shakes the cube along the axis of the qbit
        /// </summary>
        /// <param name="qbit"></param>
        public void ShakeCube(int qbit)
        {
            StartCoroutine(ShakeCubeFrameIndependent(qbit));
        }

        /// <summary>
        /// Shakes the cube along the axis of the qbit (1 x, 2 y, 3 z) for a short time, whatever the frame rate
        /// </summary>
        /// <param name="qbit"></param>
        public IEnumerator ShakeCubeFrameIndependent(int qbit)
        {
            // Any qbit other than 1 or 2 shakes along z.
            Vector3 axis = qbit == 1 ? new Vector3(1, 0, 0) : qbit == 2 ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1);
            GameObject[] states = app.model.cubeModel.states;
            // the places at rest, taken before the first shake moves the vertices
            if (start == null)
            {
                start = new Vector3[states.Length];
                for (int i = 0; i < states.Length; i++)
                {
                    start[i] = states[i].transform.localPosition;
                }
            }
            // The phase comes from elapsed time, not frame count. sin(t/0.4·4π) gives two full
            // swings in 0.4 s, peaking at ±0.1.
            for (float t = 0; t < shakeTime; t += Time.deltaTime)
            {
                for (int i = 0; i < states.Length; i++)
                {
                    states[i].transform.localPosition = start[i] + axis * (shakeOffset * (float)Math.Sin(t / shakeTime * 4 * Math.PI));
                }
                yield return null;
            }
            // The last frame can leave the vertices off rest, so they are put back exactly.
            for (int i = 0; i < states.Length; i++)
            {
                states[i].transform.localPosition = start[i];
            }
        }
        #endregion
    }
}
