using System;
using UnityEngine;

namespace Quatabex.Cube.Vertices
{
    /// <summary>
    /// Colours a vertex by the amplitude of its register state
    /// </summary>
    public class ProbabilityController : MonoBehaviour
    {
        public Color color = Color.white;

        /// <summary>
        /// Blue for a positive, red for a negative amplitude, the more opaque the stronger it is
        /// </summary>
        /// <param name="amplitude"></param>
        public void ColorProb(double amplitude)
        {
            float strength = (float)Math.Min(Math.Abs(amplitude), 1.0);
            color = amplitude < 0 ? new Color(1f, 0f, 0f, strength) : new Color(0f, 0f, 1f, strength);
        }
    }
}
