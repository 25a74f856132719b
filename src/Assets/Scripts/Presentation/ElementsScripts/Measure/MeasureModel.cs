using System.Collections.Generic;
using Quatabex.Application;

namespace Quatabex.Measurement
{
    public class MeasureModel : CubeSimElement
    {    
        /// <summary>
        /// Working copy of the register values. Entries ruled out by earlier picks hold -2.
        /// </summary>
        public double[] measureRegisterStates;
        /// <summary>
        /// Renormalised result of the current step. -2 marks excluded entries.
        /// </summary>
        public double[] measureNewRegisterState;

        /// <summary>
        /// Qubit numbers, 1-based, in the order they were picked.
        /// </summary>
        public List<int> measuredQbits; // For qbit selection in measurement
        public List<bool> measuredQbitsPick; // For qbit true || false selection in meausurement
        /// <summary>
        /// Indexed by qubit number minus one.
        /// </summary>
        public bool[] measuredQbits_export = new bool[3];
        public bool[] measuredQbitsPick_export = new bool[3];

        /// <summary>
        /// 1 to 3; other values fall back to stride 4.
        /// </summary>
        public int currentMeasureTarget;

        public bool split;
    }
}
