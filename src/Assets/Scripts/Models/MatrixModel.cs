using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Quatabex.Components.UtilityFunctions;

namespace Quatabex.QuantumRegisterSimulation
{
	/// <summary>
	/// Dense matrix stored row-major: element (r, c) sits at values[r * columns + c].
	/// </summary>
	public class Matrix {
		#region properties
		/// <summary>
		/// Gets or sets the values.
		/// </summary>
		/// <value>The values.</value>
		public double[] values {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the column count.
		/// </summary>
		/// <value>The column count.</value>
		public int columns {
			get;
			set;
		}

		public int elementCount{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the rows.
		/// </summary>
		/// <value>The rows.</value>
		public int rows {
			get;
			set;
		}


		#endregion

		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="Matrix"/> class.
		/// </summary>
		/// <param name="vals">Vals.</param>
		/// <param name="columnCount">Column count.</param>
		public Matrix(double[] vals, int columnCount) {
			// The array is kept, not copied, so writing values of a Matrix built on a shared table
			// writes into that table.
			if(vals.Length%columnCount!=0) throw new UtilityFunctionsComponent.IllegalColumnCount("Valuecount % Columncount not null!");
			this.columns = columnCount;
			this.elementCount = vals.Length;
			this.rows = vals.Length/columns;
			this.values = vals;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Matrix"/> class.
		/// </summary>
		/// <param name="columnCount">Column count.</param>
		/// <param name="rowCount">Row count.</param>
		public Matrix(int columnCount, int rowCount) {
			// Arguments are columns first, then rows. Values start as zeros.
			this.columns = columnCount;
			this.rows = rowCount;
			this.values = new double[columnCount*rowCount];
			this.elementCount = values.Length;
		}
		#endregion

		#region public Methods
		/// <summary>
		/// Multiply the specified matrix.
		/// </summary>
		/// <param name="m">Matrix.</param>
		public Matrix Multiply(Matrix m) {
			// Computes this x m. For example, an 8 x 8 step times an 8 x 1 state gives 8 x 1.
			if(this.columns != m.rows) throw new UtilityFunctionsComponent.IllegalMatrixMultiplication("Multiplicand columnCount and multiplier rowCount not matching! "+this.columns+"/"+m.rows);

			Matrix ret = new Matrix(m.columns, this.rows);
			int resultCounter = 0;
			double[] vector1 = new double[this.columns];
			double[] vector2 = new double[m.rows];
			for(int i = 0; i < this.rows; i++) {
				for(int v = 0; v < vector1.Length;v++){
					vector1[v] = this.values[v+i*this.columns];
				}
				for(int k = 0; k < m.columns; k++) {
					for(int l = 0; l < vector2.Length; l++){
						vector2[l] = m.values[l*m.columns+k];
					}
					double tempRes = 0;
					for(int j = 0; j < vector1.Length; j++){
						tempRes+=vector1[j]*vector2[j];
					}
					ret.values[resultCounter] = tempRes;
					resultCounter++;
				}
			}
			return ret;
		}

		/// <summary>
		/// create a superposition of a RegisterState
		/// </summary>
		/// <param name="targetMatrix">Target matrix.</param>
		public static Matrix CreateSuperpositionOfRegisterState(Matrix targetMatrix) {
			// Each row holds one qbit's values for 0 and 1. The result is a column with one
			// product per register index, 2^n entries.
			int nQbitRows = targetMatrix.rows;

			/* Stretch check */
			if(targetMatrix.columns!=2) throw new UtilityFunctionsComponent.IllegalMatrixException("Target Matrix is not in shape of n x 2");

			/* Input Limiter */
			if(nQbitRows>32) throw new UtilityFunctionsComponent.IllegalMatrixException("Target Matrix is containing to many Qbits! Maximum of 32 Qbits allowed. Found: "+nQbitRows);

			// New Matrix
			Matrix ret = new Matrix(1, (int)Math.Pow(2D, nQbitRows));

			var counter = 0;
			int valIt = (33-nQbitRows);

			// Each index takes one value from every row, chosen by its bits at positions 33 - n to
			// 32, one position per row. The uint index limits this to 32 rows. With 1/√2
			// everywhere and n = 3, every entry is 1/(2√2), about 0.354.
			for(uint i = 0; i<Math.Pow(2D,nQbitRows); i++) {
				var it = 0; // should always match the targetMatrix.ValueSequence Index!
				double curProb = 1D; // start with p_i=1, is multiply by k_i=i. value of prob. matrix
				// Reset for every index, so the value set before the loop is not what is used.
				valIt = (33-nQbitRows);
				for(; valIt<=32; valIt++) {
					uint curBitValue = UtilityFunctionsComponent.ReadBitFromUnsignedInt(i, (byte)valIt);
					double val = targetMatrix.values[it*2+curBitValue];
					curProb = curProb*val;
					it++; // increase ValueindexCount
				}
				ret.values[counter]=curProb;// assign the resulting probability to its matrix position
				counter++;
			}
			return ret;
		}

		/// <summary>
		/// Builds the tensor product.
		/// </summary>
		/// <returns>The tensor product.</returns>
		/// <param name="a">The left matrix.</param>
		/// <param name="b">The right matrix.</param>
		public static Matrix BuildTensorProduct(Matrix a, Matrix b){
			// For 2 x 2 inputs, the result is 4 x 4 with a[i][j] * b[k][l] at row 2i + k, column
			// 2j + l.
			Matrix ret = new Matrix(a.columns*b.columns,a.rows*b.rows);
			double[] rv = new double[a.columns*b.columns*a.rows*b.rows];

			Dictionary<int,double[]> columns = new Dictionary<int,double[]>();
			Dictionary<int,double[]> rows = new Dictionary<int,double[]>();

			// The first pass stores b's rows keyed from 1. Each result row then holds its row of b
			// repeated a.columns times, and the rows cycle through b.
			for(int i = 0; i < b.rows;i++){
				double[] elements = new double[b.columns];
				for(int j = 0; j < b.columns; j++){
					elements[j] = b.values[j+i*b.columns];
				}
				columns.Add(i+1, elements);
			}


			for(int i = 0; i < a.rows;i++){
				double[] elements = new double[a.columns];
				for(int j = 0; j < a.columns; j++){
					elements[j] = a.values[j+i*a.columns];
				}
				rows.Add(i+1, elements);
			}


			int curRow = 1;
			int curCol = 0;
			double[] cur;
			columns.TryGetValue(curRow, out cur);
			for(int i = 0; i < rv.Length;i++){
				if(curCol>=cur.Length){
					curCol =0;
				}
				rv[i] = cur[curCol++];
				if((i+1)%ret.columns==0){
					curRow++;
					if(curRow>columns.Count){
						curRow = 1;
					}
					columns.TryGetValue(curRow, out cur);
				}

			}

			//*******************
			// PART 2 ***********
			//*******************

			curRow = 1;
			curCol = 0;
			rows.TryGetValue(curRow, out cur);
			// The second pass scales each run of b.columns values by the matching entry of a's
			// current row.
			for(int i = 0; i < rv.Length;){
				if(curCol==cur.Length){
					curCol =0;
				}
				for(int j = 0; j < b.columns; j++){
					rv[i] = rv[i]*cur[curCol];
					i++;
				}
				curCol++;
				// ret.columns * 2 values span one block row of a only when b has 2 rows, as the 2
				// x 2 gates tensored here do.
				if(i%(ret.columns*2)==0){
					curRow++;
					if(curRow>rows.Count){
						break;
					}
					rows.TryGetValue(curRow, out cur);
				}
			}
			ret.values = rv;

			return ret;
		}

		#endregion

		#region OVERRIDES
		public override string ToString ()
		{
			string tmp = "";
			for(int n = 0; n<values.Length;n++) {
				tmp+=values[n];
				if(n+1 < values.Length) tmp+=".";
			}
			return tmp;
		}
		#endregion
	}
}
