using System;
using UnityEngine;

namespace Quatabex.QuantumRegisterSimulation
{
	/// <summary>
	/// Gate.
	/// </summary>
	public class Gate
	{
		#region properties
		/// <summary>
		/// Gets or sets the unitary transformation matrix.
		/// </summary>
		/// <value>The unitary transformation matrix.</value>
		public Matrix UnitaryTransformationMatrix{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the number of qbits.
		/// </summary>
		/// <value>The number of qbits.</value>
		public uint NumberOfQbits{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the qbits affected.
		/// </summary>
		/// <value>The qbits affected.</value>
		public int[] QbitsAffected{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name{
			get;
			set;
		}
		#endregion

		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="Quatabex.QuantumRegisterSimulation.Gate"/> class.
		/// </summary>
		/// <param name="transformMatrix">Transform matrix.</param>
		/// <param name="nQbits">N qbits.</param>
		/// <param name="name">Name.</param>
		public Gate(Matrix transformMatrix, uint nQbits, string name){
			this.UnitaryTransformationMatrix = transformMatrix;
			this.NumberOfQbits = nQbits;
			this.Name = name;
			// Entries start at 0, which matches no qbit since qbits are numbered from 1. Set them
			// before the gate is applied.
			this.QbitsAffected = new int[nQbits];
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Quatabex.QuantumRegisterSimulation.Gate"/> class.
		/// </summary>
		/// <param name="transformMatrix">Transform matrix.</param>
		/// <param name="nQbits">N qbits.</param>
		/// <param name="name">Name.</param>
		/// <param name="qbitsaffected">Qbitsaffected.</param>
		public Gate(Matrix transformMatrix, uint nQbits, string name, int[] qbitsaffected){
			this.UnitaryTransformationMatrix = transformMatrix;
			this.NumberOfQbits = nQbits;
			this.Name = name;
			// The array is stored as given, not copied.
			this.QbitsAffected = qbitsaffected;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Quatabex.QuantumRegisterSimulation.Gate"/> class.
		/// </summary>
		public Gate(){
			UnitaryTransformationMatrix = null;
			NumberOfQbits = 0;
			Name = "";
			QbitsAffected = new int[0];
		}
		#endregion

		/// <summary>
		/// Affecteds the qbits as string.
		/// </summary>
		/// <returns>The qbits as string.</returns>
		public string AffectedQbitsAsString(){
			string t = "";
			for(int i = 0; i < QbitsAffected.Length;i++){
				t+=QbitsAffected[i].ToString();
				if(i+1<QbitsAffected.Length){
					t+=", ";
				}
			}
			return t;
		}

		/// <summary>
		/// Deeps the copy gate.
		/// </summary>
		/// <returns>The copy gate.</returns>
		/// <param name="g">The gate.</param>
		public static Gate DeepCopyGate(Gate g){
			// The copy shares the matrix and the QbitsAffected array with g. Give it a new array
			// rather than editing the shared one.
			return new Gate(g.UnitaryTransformationMatrix,g.NumberOfQbits,g.Name,g.QbitsAffected);
		}

		public override string ToString ()
		{
			return Name+";"+NumberOfQbits+";"+UnitaryTransformationMatrix.ToString()+";";
		}
	}

	/// <summary>
	/// The unitary transformations as row-major arrays; qbit 1 is the most significant bit of the register index.
	/// </summary>
	public static class UnitaryTransformationArrModel
	{
		#region one qbit
		/// <summary>
		/// readonly fixes only the field. A Matrix built on one of these arrays uses the same
		/// array, so its elements must not be written.
		/// </summary>
		public static readonly double[] id = {1, 0, 0, 1};
		public static readonly double[] paulix = {0, 1, 1, 0};
		public static readonly double[] pauliz = {1, 0, 0, -1};
		public static readonly double[] hadamard = {1 / Math.Sqrt(2), 1 / Math.Sqrt(2), 1 / Math.Sqrt(2), -1 / Math.Sqrt(2)};
		#endregion

		#region pauli-y without its global phase
		/// <summary>
		/// Y equals i times this matrix. Leaving out the global phase i keeps the entries real,
		/// e.g. pauliyq1_s1 is {0, -1, 1, 0}.
		/// </summary>
		public static readonly double[] pauliyq1_s1 = BuildFlip(1, Bit(1, 1), 0, true);
		public static readonly double[] pauliyq1_s2 = BuildFlip(2, Bit(2, 1), 0, true);
		public static readonly double[] pauliyq2_s2 = BuildFlip(2, Bit(2, 2), 0, true);
		public static readonly double[] pauliyq1_s3 = BuildFlip(3, Bit(3, 1), 0, true);
		public static readonly double[] pauliyq2_s3 = BuildFlip(3, Bit(3, 2), 0, true);
		public static readonly double[] pauliyq3_s3 = BuildFlip(3, Bit(3, 3), 0, true);
		#endregion

		#region cnot
		/// <summary>
		/// One control bit. For example, cnotc1t2_s2 swaps indices 2 and 3 and keeps 0 and 1.
		/// </summary>
		public static readonly double[] cnotc1t2_s2 = BuildFlip(2, Bit(2, 2), Bit(2, 1), false);
		public static readonly double[] cnotc2t1_s2 = BuildFlip(2, Bit(2, 1), Bit(2, 2), false);
		public static readonly double[] cnotc1t2_s3 = BuildFlip(3, Bit(3, 2), Bit(3, 1), false);
		public static readonly double[] cnotc1t3_s3 = BuildFlip(3, Bit(3, 3), Bit(3, 1), false);
		public static readonly double[] cnotc2t1_s3 = BuildFlip(3, Bit(3, 1), Bit(3, 2), false);
		public static readonly double[] cnotc2t3_s3 = BuildFlip(3, Bit(3, 3), Bit(3, 2), false);
		public static readonly double[] cnotc3t1_s3 = BuildFlip(3, Bit(3, 1), Bit(3, 3), false);
		public static readonly double[] cnotc3t2_s3 = BuildFlip(3, Bit(3, 2), Bit(3, 3), false);
		#endregion

		#region toffoli
		/// <summary>
		/// The control mask has two bits, and both must be 1 for the target to flip.
		/// </summary>
		public static readonly double[] toffolit1c2c3 = BuildFlip(3, Bit(3, 1), Bit(3, 2) | Bit(3, 3), false);
		public static readonly double[] toffolic1t2c3 = BuildFlip(3, Bit(3, 2), Bit(3, 1) | Bit(3, 3), false);
		public static readonly double[] toffolic1c2t3 = BuildFlip(3, Bit(3, 3), Bit(3, 1) | Bit(3, 2), false);
		#endregion

		/// <summary>
		/// Mask of a qbit in the index of an n-qbit register
		/// </summary>
		private static int Bit(int nQbits, int qbit)
		{
			// Qbit 1 is the highest bit: with 3 qbits, qbit 1 gives 4 and qbit 3 gives 1.
			return 1 << (nQbits - qbit);
		}

		/// <summary>
		/// Builds the matrix that flips the target bits of each register state whose control bits are all 1;
		/// with phase, a flipped state whose target bit was 1 changes its sign (Y|0> = |1>, Y|1> = -|0>)
		/// </summary>
		private static double[] BuildFlip(int nQbits, int target, int control, bool phase)
		{
			int size = 1 << nQbits;
			double[] m = new double[size * size];
			for (int col = 0; col < size; col++) {
				// A control of 0 flips every column. Each column gets exactly one nonzero entry,
				// so the result is a signed permutation matrix.
				bool flip = (col & control) == control;
				int row = flip ? col ^ target : col;
				m[row * size + col] = (flip && phase && (col & target) != 0) ? -1 : 1;
			}
			return m;
		}
	}
}
