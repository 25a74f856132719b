/*
 * Holds the simulated register: its size, input mode, per-qbit amplitudes, the register state
 * vector and the CircuitStep list the controller rebuilds per gate. RecreateObject resets the
 * history model and log, then builds the initial state from one of three input modes. It stores
 * that state as the first history entry. When asked to keep the circuit, it replays the earlier
 * gates through the controller in a coroutine.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using Quatabex.Application;
using System.Collections.Generic;
using UnityEngine.UI;
using Quatabex.Components.UtilityFunctions;

namespace Quatabex.QuantumRegisterSimulation
{

    /// <summary>
    /// Qbit register sim model.
    /// </summary>
    public class QbitRegisterSimModel : CubeSimElement
    {
        /// <summary>
        /// Input modes for RecreateObject: per-qbit amplitudes, a full state vector, or every
        /// amplitude set to 1/√2.
        /// </summary>
        public const uint MODE_QBITS = 1;
        public const uint MODE_REGISTER_STATE = 2;
        public const uint MODE_BALANCED = 3;

        public const uint GATE_PAULIX = 1;
        public const uint GATE_PAULIY = 2;
        public const uint GATE_PAULIZ = 3;
        public const uint GATE_HADAMARD = 4;
        public const uint GATE_CNOT = 5;
        public const uint GATE_TOFFOLI = 6;
        #region properties
        public uint NQbits{
            get;
            set;
        }
        public uint CurrentInputMode{
            get;
            set;
        }
        /// <summary>
        /// One row per qbit with two columns; CreateSuperpositionOfRegisterState rejects any other
        /// column count or more than 32 rows.
        /// </summary>
        public Matrix Amplitudes{
            get;
            set;
        }
        /// <summary>
        /// Column vector of 2^n entries that HandleTransformation multiplies into and the history
        /// records.
        /// </summary>
        public Matrix CurrentRegisterStatePropabilities {
            get;
            set;
        }
        public List<Gate> CircuitStep {
            get;
            set;
        }
        #endregion


        #region public methods
        /// <summary>
        /// Histories are reset before the new state is built so that the first entry is the initial
        /// state. GateHistory survives only with keepCircuit, for ApplyHistGates to replay. An
        /// unknown mode logs an error and leaves the previous state, which is then recorded.
        /// </summary>
        public void RecreateObject(uint nQbits, uint mode=MODE_BALANCED, double[] inputArr=null, bool keepCircuit=false){
            NQbits = nQbits;
            app.view.informationView.mainUINQbitsText.text = NQbits.ToString();
            CurrentInputMode = mode;
            app.model.historizationModel.RegisterStateHistory = new List<Matrix>();
            app.model.historizationModel.UnitaryTransformationHistory = new List<Matrix>();
            if(keepCircuit == false){
                app.model.historizationModel.GateHistory = new List<Gate>();
            }
            app.controller.historizationController.ClearHistLog();
            CircuitStep = new List<Gate>();
            app.model.historizationModel.historyPosition = 0;
            switch (CurrentInputMode) {
                case MODE_QBITS:
                    InitDataWithQbits(inputArr);
                    break;
                case MODE_REGISTER_STATE:
                    InitDataWithStates(inputArr);
                    break;
                case MODE_BALANCED:
                    InitDataBalanced();
                    break;
                default:
                    Debug.LogError("Unknown Input Mode");
                    break;
            }
            app.model.historizationModel.RegisterStateHistory.Add(CurrentRegisterStatePropabilities);
            app.controller.historizationController.AddBasicHistEntry();
            app.controller.historizationController.IncreaseHistoryPosition();
            // The coroutine yields on its first line, so CheckButtonCondition below runs before
            // any replayed gate is applied.
            if (keepCircuit) {
                StartCoroutine(ApplyHistGates());
            }
            app.controller.historizationController.CheckButtonCondition();
        }

        /// <summary>
        /// The old gate list is copied and GateHistory replaced before replaying.
        /// HandleTransformation in mode 1 appends every applied gate again, so each gate ends up
        /// listed once.
        /// </summary>
        public System.Collections.IEnumerator ApplyHistGates() {
            yield return new WaitForSeconds(0.5f);
            Gate[] allGates = new Gate[app.model.historizationModel.GateHistory.Count];
            for(int i = 0; i < app.model.historizationModel.GateHistory.Count;i++) {
                allGates[i]=app.model.historizationModel.GateHistory.ElementAt(i);
            }
            app.model.historizationModel.GateHistory = new List<Gate>();
            for(int i = 0; i < allGates.Length;i++) {
                var a = allGates[i];
                app.controller.qbitRegisterSimController.HandleTransformation(1, a);
                // Shakes the cube at the last affected qbit: the only one, index 1 for a two-qbit
                // gate, or index 2 for a three-qbit gate.
                if (a.QbitsAffected.Length == 1) {
                    app.controller.cubeController.vertices.ShakeCube(a.QbitsAffected[0]);
                } else if(a.QbitsAffected.Length == 2) {
                    app.controller.cubeController.vertices.ShakeCube(a.QbitsAffected[1]);
                } else {
                    app.controller.cubeController.vertices.ShakeCube(a.QbitsAffected[2]);
                }
                app.controller.cubeController.vertices.UpdateCubeScale();
                app.controller.navBarController.UpdateRegisterStateUi();
                // The first gate runs 0.5 seconds after the start and each later one 1.2 seconds
                // after the previous.
                yield return new WaitForSeconds(1.2f);
            }
        }
        #endregion

        #region extensions
        private void InitDataWithQbits(double[] amplitudes){
            SetAmplitudeVector(amplitudes);
        }
        /// <summary>
        /// The values become the state vector as given, one column with one entry per register
        /// state.
        /// </summary>
        private void InitDataWithStates(double[] states){
            CurrentRegisterStatePropabilities = new Matrix(states, 1);
        }
        /// <summary>
        /// Every amplitude is 1/√2, so with 2 qbits each of the 4 state entries is (1/√2)^2 = 0.5.
        /// </summary>
        private void InitDataBalanced(){
            double[] tmp = new double[NQbits*2];
            for(int i = 0; i < NQbits*2; i++){
                tmp[i] = 1D/Math.Sqrt(2D);
            }
            Amplitudes = new Matrix(tmp,2);
            CalculateRegisterStatePropabilities();
        }
        private void SetAmplitudeVector(double[] amplitudeArr){
            // The array is split into rows of two, so an odd length makes the Matrix constructor
            // throw IllegalColumnCount.
            Amplitudes = new Matrix(amplitudeArr,2);
            CalculateRegisterStatePropabilities();
        }

        /// <summary>
        /// Each of the 2^n entries is the product of one amplitude per qbit, chosen by a bit of the
        /// entry's index.
        /// </summary>
        private void CalculateRegisterStatePropabilities(){
            if(Amplitudes == null){
                throw new System.MissingFieldException("Amplitudes Matrix missing!");
            }
            CurrentRegisterStatePropabilities = Matrix.CreateSuperpositionOfRegisterState(Amplitudes);
        }

        #endregion
    }
}
