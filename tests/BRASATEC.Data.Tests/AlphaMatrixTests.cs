/*
 * Tests three parts of AlphaMatrix. The first is how raw covariate values become coded columns.
 * The second is whether the custom prior setters report a real change. The third is that
 * QueryErrors checks the custom prior variances only once the matrix type is CustomPrior.
 */
using System;
using System.Linq;
using BRASATEC.Data.HierarchicalBayes;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class AlphaMatrixTests
    {
        [Fact]
        public void CodesCovariates()
        {
            AlphaMatrix alpha = new AlphaMatrix();
            alpha.SetCovariates(new CovariateVariableInfo[] {
                new CovariateVariableInfo(true, "Region", CovariateTypes.Categorical, 3),
                new CovariateVariableInfo(false, "Gender", CovariateTypes.Categorical, 2),
                new CovariateVariableInfo(true, "Age", CovariateTypes.Continuous, 0) });

            // The excluded Gender adds no columns; the three-category Region adds 2, the
            // continuous Age adds 1, and there is a leading constant 1.
            Assert.Equal(1 + 2 + 1, alpha.GetNumCodedCovariates());
            // Region 2 codes as (0, 1) and Region 3 as (0, 0), so the last category is the
            // all-zero reference; Gender's 1 is dropped, and 42 passes through.
            Assert.Equal(new double[] { 1, 0, 1, 42 }, alpha.CodeCovariates(new double[] { 2, 1, 42 }));
            Assert.Equal(new double[] { 1, 0, 0, 42 }, alpha.CodeCovariates(new double[] { 3, 1, 42 }));
            // A Region value outside 1 to 3, or one that is not whole, throws a plain Exception;
            // Assert.Throws needs that exact type.
            Assert.Throws<Exception>(() => alpha.CodeCovariates(new double[] { 4, 1, 42 }));
            Assert.Throws<Exception>(() => alpha.CodeCovariates(new double[] { 1.5, 1, 42 }));
        }

        [Fact]
        public void CustomPriorSettersMarkDirtyOnChange()
        {
            AlphaMatrix alpha = new AlphaMatrix();
            // The setters compare contents, not references: a new array equal to the stored one
            // returns false after ClearDirty, and changing one element returns true.
            Assert.True(alpha.SetCustomPriorAlphaMeans(new double[] { 1, 2 }));
            alpha.ClearDirty();
            Assert.False(alpha.SetCustomPriorAlphaMeans(new double[] { 1, 2 }));
            Assert.True(alpha.SetCustomPriorAlphaMeans(new double[] { 1, 3 }));
            alpha.ClearDirty();
            Assert.True(alpha.SetCustomPriorAlphaVariances(new double[,] { { 1, 0 }, { 0, 1 } }));
            alpha.ClearDirty();
            Assert.False(alpha.SetCustomPriorAlphaVariances(new double[,] { { 1, 0 }, { 0, 1 } }));
            // A 1 x 2 array is not square, so it is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => alpha.SetCustomPriorAlphaVariances(new double[1, 2]));
        }

        [Fact]
        public void QueryErrorsChecksTheCustomPriorVariances()
        {
            AlphaMatrix alpha = new AlphaMatrix();
            alpha.SetCustomPriorAlphaVariances(new double[,] { { 1, 0.2 }, { 0.3, 0 } });
            // The matrix is neither symmetric (0.2 against 0.3) nor positive on its diagonal, but
            // the default type makes no check of the custom prior.
            Assert.Empty(alpha.QueryErrors());

            alpha.SetAlphaMatrixType(AlphaMatrixTypes.CustomPrior);
            string[] astrMessages = alpha.QueryErrors().Select(e => e.Message).ToArray();
            // The symmetry error comes before the diagonal error.
            Assert.Equal(new string[] {
                "Error: The prior alpha variances matrix must be symmetric.",
                "Error: The prior alpha variances matrix contains a value less than or equal to zero in the diagonal." }, astrMessages);
        }
    }
}
