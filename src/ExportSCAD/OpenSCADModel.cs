/*
 * Values for one OpenSCAD export. The three flag arrays default to three false entries, so exports
 * without measurement still list them.
 */
namespace Quatabex.ExportSCAD
{
    public class OpenSCADModel
    {
        public int mode { get; set; }
        
        public string vpr { get; set; }
        
        public double[] dataarray { get; set; }
        
        public bool[] measuringfs { get; set; } = new bool[3];
        
        public bool[] measured { get; set; } = new bool[3];
        
        public bool[] measureResults { get; set; } = new bool[3];

    }
}
