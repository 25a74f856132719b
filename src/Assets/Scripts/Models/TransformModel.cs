/*
 * Holds transformation state shared between components: the currently chosen gate and an array for
 * the next register state; Start does nothing.
 */
using UnityEngine;
using Quatabex.Application;
using Quatabex.QuantumRegisterSimulation;

namespace Quatabex.Transformations
{
	/// <summary>
	/// Transform model.
	/// </summary>
	public class TransformModel:CubeSimElement
	{
		#region Transformations
		/// <summary>
		/// Current Gate
		/// </summary>
		public Gate transformations_curgate{
			get;
			set;
		}
        public double[] nextRegisterState;
        #endregion 
        private void Start()
		{
        }
	}
}
