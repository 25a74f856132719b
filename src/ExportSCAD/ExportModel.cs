/*
 * Holds fixed text written into every exported OpenSCAD file, the viewport rotation for each qubit
 * count, and a flag saying whether the form was opened from measurement.
 */
using Quatabex.Application;

namespace Quatabex.ExportSCAD
{
    public class ExportModel : CubeSimElement
    {
        public const string libraryLine = "include<../lib_source/qubit_visualization_library.scad>\n";
        public const string vpr_1_qubit = "$vpr = [90, 0, 0];";
        public const string vpr_2_qubit = "$vpr = [90, 0, 0];";
        public const string vpr_3_qubit = "$vpr = [71, 0, 28];";

        public bool openedFromMeasurement = false;
    }
}
