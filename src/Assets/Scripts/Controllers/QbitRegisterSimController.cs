/*
 * Turns a chosen gate into a matrix over the whole register and either applies it to the register
 * state or just returns it. For each gate it rebuilds CircuitStep as identity gates on every other
 * qbit plus the gate. It then either forms the tensor product of that step in qbit order, or, for
 * Pauli-Y, CNOT and Toffoli, picks a prebuilt table from UnitaryTransformationArrModel. Applying
 * multiplies the matrix into the register state kept on the simulation model. It then appends the
 * matrix, the new state and the gate to the history model.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Quatabex.Components.UtilityFunctions;
using Quatabex.Application;

namespace Quatabex.QuantumRegisterSimulation
{
	/// <summary>
	/// Qbit register sim controller.
	/// </summary>
	public class QbitRegisterSimController:CubeSimElement
	{
		#region properties
		#endregion

		#region public methods
		/// <summary>
		/// Replaces the register state outright without touching the history, then rescales the
		/// cube to match.
		/// </summary>
		public void SetCurrentRegisterState(Matrix regstate)
		{
			app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities = regstate;
			app.controller.cubeController.vertices.UpdateCubeScale();
		}

		/// <summary>
		/// if mode 1 =>  Applies L=U.T with Matrix M and transforms the current registerState => R = L.R'
		///            2 =>  build L and return L
		/// </summary>
		/// <param name="mode">Mode.</param>
		/// <param name="g">Gate.</param>
		public Matrix HandleTransformation(int mode, Gate g)
		{
			double[] L = CalculateTransformation(g);

			// The matrix is square, so its side is the root of the value count: 64 values for
			// three qbits give an 8 x 8 matrix.
			Matrix LMatrix = new Matrix(L,(int)Math.Sqrt(L.Length));

			// Mode 1 changes shared state and returns null; mode 2 only computes and returns the
			// matrix; any other mode returns null.
			if(mode==1){
				app.model.historizationModel.UnitaryTransformationHistory.Add(LMatrix);
				app.controller.historizationController.IncreaseHistoryPosition();
				// L multiplies the state column vector from the left, and the product becomes the
				// new current state.
				app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities = LMatrix.Multiply(app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities);
				app.model.historizationModel.RegisterStateHistory.Add(app.model.qbitRegisterSimModel.CurrentRegisterStatePropabilities);
				app.model.historizationModel.GateHistory.Add(g);
				app.controller.historizationController.AddHistLogItem(g);
				return null;
			}else if(mode==2){
				return LMatrix;
			}
			return null;
		}

		#endregion

		#region extensions
		private double[] CalculateTransformation(Gate g){
			double[] L = new double[0];
			// CircuitStep is rebuilt from scratch for every gate, so nothing from an earlier gate
			// enters this product.
			app.model.qbitRegisterSimModel.CircuitStep.Clear();
			SetAllGatesId();
			// Remove all Gates with the same affected qbits
			List<Gate> ggs = new List<Gate>();
			// Marks each identity gate on a qbit the new gate touches; a CNOT on qbits 1 and 3
			// marks ID(1) and ID(3).
			foreach(Gate ge in app.model.qbitRegisterSimModel.CircuitStep){
				for(int i = 0; i < g.QbitsAffected.Length;i++){
					if(g.QbitsAffected[i]==ge.QbitsAffected[0]){
						ggs.Add(ge);
					}
				}
			}
			// At this point each qbit has exactly one identity gate, so this drops the marked ones
			// and keeps the rest.
			foreach(Gate gp in ggs){
				for(int i = 0; i < app.model.qbitRegisterSimModel.CircuitStep.Count;i++){
					if(app.model.qbitRegisterSimModel.CircuitStep[i].QbitsAffected[0] == gp.QbitsAffected[0]){
						app.model.qbitRegisterSimModel.CircuitStep.RemoveAt(i);
					}
				}
			}
			app.model.qbitRegisterSimModel.CircuitStep.Add( g);
			// Pauli-Y uses the prebuilt full-register tables, which drop its global phase. Other
			// one-qbit gates contribute their own 2 x 2 matrix to a tensor product.
			if(g.NumberOfQbits==1){
				if(g.Name.Equals("Pauli-Y")){
					L = DoPauliYCircuitStep(g);
				}else{
					L = DoTensorCircuitStep();
				}
			}else if(g.NumberOfQbits==2){
				// Only 2 gate is a 2bit gate
				L = DoCnotTransformation(g);
			}else if(g.NumberOfQbits==3){
				L = DoToffoliCircuitStep(g);
			}
			return L;
		}

		/// <summary>
		/// The third affected qbit is the target: 1, 2 or 3 picks the matching 8 x 8 table, and any
		/// other value yields an empty array.
		/// </summary>
		private double[] DoToffoliCircuitStep(Gate g){
			double[] l = new double[0];

			if(g.QbitsAffected[2] == 1){
				l = UnitaryTransformationArrModel.toffolit1c2c3;
			}else if(g.QbitsAffected[2] == 2){
				l = UnitaryTransformationArrModel.toffolic1t2c3;
			}else if(g.QbitsAffected[2] == 3){
				l = UnitaryTransformationArrModel.toffolic1c2t3;
			}
			return l;
		}

		/// <summary>
		/// Chooses by register size and affected qbit, giving a 2 x 2, 4 x 4 or 8 x 8 table;
		/// unmatched cases return an empty array.
		/// </summary>
		private double[] DoPauliYCircuitStep(Gate g){
			double[] l= new double[0];
			switch (app.model.qbitRegisterSimModel.NQbits) {
			case 1:
				l = UnitaryTransformationArrModel.pauliyq1_s1;
				break;
			case 2:
				// gate on qbit 1
				if(g.QbitsAffected[0]==1)
					l = UnitaryTransformationArrModel.pauliyq1_s2;
				// Gate on Qbit 2
				else if(g.QbitsAffected[0]==2)
					l = UnitaryTransformationArrModel.pauliyq2_s2;
				break;
			case 3:
				if(g.QbitsAffected[0]==1){
					l = UnitaryTransformationArrModel.pauliyq1_s3;
				}else if(g.QbitsAffected[0]==2){
					l = UnitaryTransformationArrModel.pauliyq2_s3;
				}else if(g.QbitsAffected[0]==3){
					l = UnitaryTransformationArrModel.pauliyq3_s3;
				}
				break;
			}
			return l;
		}

		/// <summary>
		/// Qbit 1 comes first and so becomes the most significant factor, matching the tables'
		/// index order. With 3 qbits and H on qbit 2 this is the tensor product of ID, H and ID, 64
		/// values.
		/// </summary>
		private double[] DoTensorCircuitStep()
		{
			var firstOp = GetGatesOrdered().First();
			var U = firstOp.UnitaryTransformationMatrix;
			for(int i = 1; i < app.model.qbitRegisterSimModel.CircuitStep.Count;i++){
				Matrix Us = GetGatesOrdered().ElementAt(i).UnitaryTransformationMatrix;
				U = Matrix.BuildTensorProduct(U,Us); 
			}
			return U.values;
		}

		/// <summary>
		/// QbitsAffected[0] is the control and [1] the target. A three-qbit register gets 8 x 8
		/// tables, any other size the 4 x 4 ones, and a pair without a table returns null.
		/// </summary>
		private double[] DoCnotTransformation(Gate cnotgate){
			if(app.model.NQbits == 3){
				if(cnotgate.QbitsAffected[0]==1 && cnotgate.QbitsAffected[1]==2){
					return UnitaryTransformationArrModel.cnotc1t2_s3;
				}else if(cnotgate.QbitsAffected[0]==1 && cnotgate.QbitsAffected[1]==3){
					return UnitaryTransformationArrModel.cnotc1t3_s3;
				}else if(cnotgate.QbitsAffected[0]==2 && cnotgate.QbitsAffected[1]==1){
					return UnitaryTransformationArrModel.cnotc2t1_s3;
				}else if(cnotgate.QbitsAffected[0]==2 && cnotgate.QbitsAffected[1]==3){
					return UnitaryTransformationArrModel.cnotc2t3_s3;
				}else if(cnotgate.QbitsAffected[0]==3 && cnotgate.QbitsAffected[1]==1){
					return UnitaryTransformationArrModel.cnotc3t1_s3;
				}else if(cnotgate.QbitsAffected[0]==3 && cnotgate.QbitsAffected[1]==2){
					return UnitaryTransformationArrModel.cnotc3t2_s3;
				}
			}else{
				if(cnotgate.QbitsAffected[0]==1 && cnotgate.QbitsAffected[1]==2){
					return UnitaryTransformationArrModel.cnotc1t2_s2;
				}else if(cnotgate.QbitsAffected[0]==2 && cnotgate.QbitsAffected[1]==1){
					return UnitaryTransformationArrModel.cnotc2t1_s2;
				}
			}
			return null;
		}

		private void SetAllGatesId(){
			Gate id = new Gate(new Matrix(UnitaryTransformationArrModel.id,2),1,"ID");
			for(int i = 1; i <= app.model.qbitRegisterSimModel.NQbits;i++){
				// A fresh array is needed on each pass because DeepCopyGate hands the same
				// QbitsAffected reference to the copy; one shared array would leave every copy on
				// the last qbit.
				id.QbitsAffected = new int[1]{i};
				app.model.qbitRegisterSimModel.CircuitStep.Add(Gate.DeepCopyGate(id));
			}
		}

		/// <summary>
		/// Walks qbit positions from 1 upward, collecting the gate that touches the current
		/// position. For ID(1), ID(3), H(2): ID(1) gives position 2, H(2) gives 3, and a second
		/// scan finds ID(3), returning ID(1), H(2), ID(3).
		/// </summary>
		private List<Gate> GetGatesOrdered(){
			List<Gate> ret = new List<Gate>();

			int it = 1; // running for-loop variable

			bool wasAdded = false; // checker

			while(it <= app.model.NQbits) {
				foreach(Gate g in app.model.qbitRegisterSimModel.CircuitStep) {
					foreach(int q in g.QbitsAffected) {
						if(q==it) {
							ret.Add(g);
							// Jumps past every qbit the gate covers, so a multi-qbit gate is taken
							// once.
							it+=g.QbitsAffected.Count();
							wasAdded = true;
							break;
						}
					}
				}
				if(!wasAdded) it++;
			}
			return ret;
		}


		#endregion
	}
}
