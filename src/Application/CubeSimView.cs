/*
 * Collects the view components for the navigation bar, qubit and state entry, measurement,
 * transformations, export, cube, information and history. CubeSimApplication uses their canvas
 * groups and buttons to choose which panels start visible.
 */
using Quatabex.Cube;
using Quatabex.EnterQbits;
using Quatabex.EnterStates;
using Quatabex.Measurement;
using Quatabex.Information;
using Quatabex.Historization;
using Quatabex.Transformations;
using Quatabex.NavigationBar;
using Quatabex.ExportSCAD;

namespace Quatabex.Application {
    public class CubeSimView : CubeSimElement {
        public NavBarView navBarView;
        public EnterQbitsView enterQbitsView;
        public EnterStatesView enterStatesView;
        public MeasureView measureView;
        public TransformView transformView;
        public ExportView exportView;
        public CubeView cubeView;
        public InformationView informationView;
        public HistorizationView historizationView;
    }
}
