/*
 * Shared history state: parallel lists of register states, transformations and gates, a 1-based
 * position into the states, and the log container and its row templates.
 */
using System.Collections.Generic;
using Quatabex.Application;
using Quatabex.QuantumRegisterSimulation;
using UnityEngine;

namespace Quatabex.Historization
{
    public class HistorizationModel : CubeSimElement
    {
        public List<Matrix> RegisterStateHistory { get; set; }
        public List<Matrix> UnitaryTransformationHistory { get; set; }
        public List<Gate> GateHistory { get; set; }
        public int historyPosition { get; set; }

        public GameObject histLogContent;
        public GameObject histLogItemPrefab;
        public GameObject histLogBasicItem;
    }
}
