/*
 * Holds the sub-controllers for the navigation bar, qubit and state entry, measurement,
 * transformations, register simulation, export, cube, camera and history as public fields. Other
 * code reaches them through this one object, as CubeSimApplication does with
 * controller.transformController.
 */
using Quatabex.Cube;
using Quatabex.CameraControls;
using Quatabex.ExportSCAD;
using Quatabex.EnterQbits;
using Quatabex.EnterStates;
using Quatabex.Historization;
using Quatabex.Measurement;
using Quatabex.NavigationBar;
using Quatabex.Transformations;
using Quatabex.QuantumRegisterSimulation;

namespace Quatabex.Application {
    public class CubeSimController : CubeSimElement {
        public NavBarController navBarController;
        public EnterQbitsController enterQbitsController;
        public EnterStatesController enterStatesController;
        public MeasureController measureController;
        public TransformController transformController;
        public QbitRegisterSimController qbitRegisterSimController;
        public ExportController exportController;
        public CubeController cubeController;
        public CameraController cameraController;
        public HistorizationController historizationController;
    }
}
