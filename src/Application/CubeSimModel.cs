/*
 * Holds the model components for the cube, register simulation, transformations, state entry,
 * measurement, camera, history and export as public fields, parallel to CubeSimController and
 * CubeSimView.
 */
using Quatabex.Cube;
using Quatabex.Transformations;
using Quatabex.QuantumRegisterSimulation;
using Quatabex.EnterStates;
using Quatabex.Measurement;
using Quatabex.CameraControls;
using Quatabex.Historization;
using Quatabex.ExportSCAD;

namespace Quatabex.Application {
    public class CubeSimModel : CubeSimElement {
        public CubeModel cubeModel;
        public QbitRegisterSimModel qbitRegisterSimModel;
        public TransformModel transformModel;
        public EnterStatesModel enterStatesModel;
        public MeasureModel measureModel;
        public CameraModel cameraModel;
        public HistorizationModel historizationModel;
        public ExportModel exportModel;
        /// <summary>
        /// The qubit count is not stored here; each read forwards to the register model.
        /// </summary>
        public uint NQbits { get { return qbitRegisterSimModel.NQbits; } }
    }
}
