using UnityEngine;
using Quatabex.Application;

namespace Quatabex.Cube
{
    /// <summary>
    /// Holds the cube's vertices, one for each register state
    /// </summary>
    public class CubeModel : CubeSimElement
    {
        // closing bracket of a ket, as in |010>
        public string angularBracket = "\u27E9";

        // the eight vertices; index = register state of three qbits (qbit 1 on x, 2 on y, 3 on z)
        public GameObject[] states;
    }
}
