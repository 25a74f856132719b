/*
 * Checks the register arithmetic directly, without a scene. Each named static gate array in
 * UnitaryTransformationArrModel is read by reflection and applied to one basis vector. Matrix
 * multiplication, the tensor product, superposition building, CheckForExpression and IntAsBinary
 * are checked with small inputs computed by hand. The assembly attribute turns off xUnit's
 * parallel runs for the whole test assembly, which the PlayerSession tests need.
 */
using System;
using Quatabex.Components.UtilityFunctions;
using Quatabex.QuantumRegisterSimulation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quatabex.Tests
{
    /// <summary>The register's arithmetic: gates, matrices, expressions and kets.</summary>
    public class QuantumRegisterTests
    {
        /// <summary>
        /// Each row gives a field name, a qbit count, an input basis index, an output basis index
        /// and the sign of the one nonzero output amplitude. Indices put qbit 1 in the most
        /// significant bit: for "cnotc1t2_s2", 0b10 has control qbit 1 set, so target qbit 2 flips
        /// and gives 0b11.
        /// </summary>
        [Theory]
        [InlineData("id", 1, 1, 1, 1)]
        [InlineData("paulix", 1, 0, 1, 1)]
        [InlineData("pauliz", 1, 1, 1, -1)]
        [InlineData("pauliyq1_s1", 1, 1, 0, -1)]
        [InlineData("pauliyq1_s2", 2, 0b01, 0b11, 1)]
        [InlineData("pauliyq2_s2", 2, 0b11, 0b10, -1)]
        [InlineData("pauliyq1_s3", 3, 0b100, 0b000, -1)]
        [InlineData("pauliyq2_s3", 3, 0b000, 0b010, 1)]
        [InlineData("pauliyq3_s3", 3, 0b011, 0b010, -1)]
        [InlineData("cnotc1t2_s2", 2, 0b10, 0b11, 1)]
        [InlineData("cnotc1t2_s2", 2, 0b01, 0b01, 1)]
        [InlineData("cnotc2t1_s2", 2, 0b01, 0b11, 1)]
        [InlineData("cnotc1t2_s3", 3, 0b101, 0b111, 1)]
        [InlineData("cnotc1t3_s3", 3, 0b100, 0b101, 1)]
        [InlineData("cnotc1t3_s3", 3, 0b001, 0b001, 1)]
        [InlineData("cnotc2t1_s3", 3, 0b010, 0b110, 1)]
        [InlineData("cnotc2t3_s3", 3, 0b111, 0b110, 1)]
        [InlineData("cnotc3t1_s3", 3, 0b001, 0b101, 1)]
        [InlineData("cnotc3t2_s3", 3, 0b011, 0b001, 1)]
        [InlineData("toffolit1c2c3", 3, 0b011, 0b111, 1)]
        [InlineData("toffolit1c2c3", 3, 0b010, 0b010, 1)]
        [InlineData("toffolic1t2c3", 3, 0b101, 0b111, 1)]
        [InlineData("toffolic1c2t3", 3, 0b111, 0b110, 1)]
        public void GateArraysActOnBasisStatesAsNamed(string gate, int nQbits, int input, int output, int sign)
        {
            // Reads the public static field by name, so a name with no matching field fails here
            // with a null reference.
            var values = (double[])typeof(UnitaryTransformationArrModel).GetField(gate).GetValue(null);
            // Three qbits give 1 << 3 = 8 amplitudes.
            int size = 1 << nQbits;
            var state = new Matrix(size, 1);
            state.values = new double[size];
            state.values[input] = 1;

            // The gate array is read as a size-by-size matrix and the state as a single column.
            var result = new Matrix(values, size).Multiply(new Matrix(state.values, 1)).values;

            var expected = new double[size];
            expected[output] = sign;
            Assert.Equal(expected, result);
        }

        [Fact]
        public void HadamardSplitsZeroEvenlyAndOneWithAMinus()
        {
            var h = new Matrix(UnitaryTransformationArrModel.hadamard, 2);
            // Rounded to five places because 1/√2 is 0.7071067…, which rounds to 0.70711.
            Assert.Equal(new[] { 0.70711, 0.70711 }, Array.ConvertAll(h.Multiply(new Matrix(new double[] { 1, 0 }, 1)).values, v => Math.Round(v, 5)));
            Assert.Equal(new[] { 0.70711, -0.70711 }, Array.ConvertAll(h.Multiply(new Matrix(new double[] { 0, 1 }, 1)).values, v => Math.Round(v, 5)));
        }

        [Fact]
        public void MultiplyComputesRowTimesColumnAndRefusesMismatchedShapes()
        {
            // Three columns make a 2×3 matrix stored row by row: 1·1 + 2·0 + 3·2 = 7 and 4·1 + 5·0
            // + 6·2 = 16.
            var a = new Matrix(new double[] { 1, 2, 3, 4, 5, 6 }, 3);
            var b = new Matrix(new double[] { 1, 0, 2 }, 1);

            Assert.Equal(new double[] { 7, 16 }, a.Multiply(b).values);
            // b is 3×1 and a is 2×3, so b's single column does not match a's two rows.
            Assert.Throws<UtilityFunctionsComponent.IllegalMatrixMultiplication>(() => b.Multiply(a));
            // Three values cannot fill rows of two columns.
            Assert.Throws<UtilityFunctionsComponent.IllegalColumnCount>(() => new Matrix(new double[] { 1, 2, 3 }, 2));
        }

        [Fact]
        public void TensorProductIsTheKroneckerProductInQbitOrder()
        {
            var a = new Matrix(new double[] { 1, 2, 3, 4 }, 2);
            var b = new Matrix(new double[] { 0, 5, 6, 7 }, 2);

            var product = Matrix.BuildTensorProduct(a, b);

            Assert.Equal(4, product.columns);
            // Each element of a scales a whole copy of b. The first product row is 1·(0,5)
            // followed by 2·(0,5), giving 0,5,0,10.
            Assert.Equal(new double[] { 0, 5, 0, 10, 6, 7, 12, 14, 0, 15, 0, 20, 18, 21, 24, 28 }, product.values);
        }

        [Fact]
        public void SuperpositionMultipliesQbitAmplitudesWithQbitOneMostSignificant()
        {
            // One row per qbit as (alpha, beta): qbit 1 is (0.6, 0.8) and qbit 2 is (1, 0).
            var qbits = new Matrix(new double[] { 0.6, 0.8, 1, 0 }, 2);

            // The index is qbit 1's bit times 2 plus qbit 2's bit: |00⟩ = 0.6·1, |01⟩ = 0.6·0,
            // |10⟩ = 0.8·1 and |11⟩ = 0.8·0.
            Assert.Equal(new[] { 0.6, 0, 0.8, 0 }, Matrix.CreateSuperpositionOfRegisterState(qbits).values);
            Assert.Throws<UtilityFunctionsComponent.IllegalMatrixException>(() => Matrix.CreateSuperpositionOfRegisterState(new Matrix(new double[] { 1, 0, 0 }, 3)));
            // 66 values in two columns make 33 qbit rows, which is also refused.
            Assert.Throws<UtilityFunctionsComponent.IllegalMatrixException>(() => Matrix.CreateSuperpositionOfRegisterState(new Matrix(new double[66], 2)));
        }

        [Fact]
        public void CheckForExpressionReadsSquareRootsAndGivesMinusOneOtherwise()
        {
            // The inside of the root is evaluated first, so "1/2" gives √0.5 and "3-2" gives 1. A
            // plain decimal is not read as an expression and gives -1.
            Assert.Equal(Math.Sqrt(0.5), "Sqrt(1/2)".CheckForExpression(), 10);
            Assert.Equal(1, "sqrt(3-2)".CheckForExpression());
            Assert.Equal(2, "Sqrt(4)".CheckForExpression());
            Assert.Equal(-1, "0,70711".CheckForExpression());
        }

        [Fact]
        public void IntAsBinaryWritesTheRegisterStateWithNQbitsDigits()
        {
            // Padded with leading zeros to the qbit count, so 1 with two qbits gives "01".
            Assert.Equal("101", 5.IntAsBinary(3));
            Assert.Equal("01", 1.IntAsBinary(2));
            Assert.Equal("1", 1.IntAsBinary(1));
        }
    }
}
