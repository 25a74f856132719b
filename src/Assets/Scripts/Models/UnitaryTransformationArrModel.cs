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
			return new Gate(g.UnitaryTransformationMatrix,g.NumberOfQbits,g.Name,g.QbitsAffected);
		}

		public override string ToString ()
		{
			return Name+";"+NumberOfQbits+";"+UnitaryTransformationMatrix.ToString()+";";
		}
	}
}
