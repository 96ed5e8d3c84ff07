/*
 * Checks that PriorCovarianceMatrix reports a change only when its size or values really change.
 * It also checks that PriorCovarianceMatrixForm and its embedded view edit the matrix: the column
 * spinner resizes it, and a value written in a grid cell is mirrored across the diagonal.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Data.HierarchicalBayes;
using BRASATEC.Forms;
using BRASATEC.Forms.Controls;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class PriorCovarianceMatrixTests
    {
        [Fact]
        public void DirtyOnlyWhenSizeOrValuesChange()
        {
            PriorCovarianceMatrix matrix = new PriorCovarianceMatrix(2);
            // The set methods return true only when something changed, so the same size, or a zero
            // matrix matching the current contents, returns false.
            Assert.False(matrix.SetNumVariables(2));
            Assert.False(matrix.SetPriorCovarianceMatrix(new double[2, 2]));
            Assert.True(matrix.SetPriorCovarianceMatrix(new double[,] { { 1, 0 }, { 0, 1 } }));
            matrix.ClearDirty();
            // Growing to 3 changes the size, and the earlier 1 at [0, 0] is not kept.
            Assert.True(matrix.SetNumVariables(3));
            Assert.Equal(0, matrix[0, 0]);
            // A matrix that is not square is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => matrix.SetPriorCovarianceMatrix(new double[2, 3]));
        }

        [Fact]
        public void FormEditsTheMatrix()
        {
            PriorCovarianceMatrix matrix = new PriorCovarianceMatrix(3);
            PriorCovarianceMatrixForm form = new PriorCovarianceMatrixForm();
            form.PriorCovarianceMatrixInfo = matrix;
            form.NumParameters = 7;
            form.Show();
            using (form)
            {
                // Showing the form and setting NumParameters leaves the matrix unchanged and not
                // dirty.
                Assert.False(matrix.IsDirty);
                Assert.Equal("Currently 7 parameters to estimate", ViewTestHelper.Find<Label>(form, "lblParameterHelp").Text);

                PriorCovarianceMatrixView view = ViewTestHelper.Find<PriorCovarianceMatrixView>(form, "viewPriorCovarianceMatrix");
                ViewTestHelper.Find<NumericUpDown>(view, "nudColumns").Value = 4;
                Assert.Equal(4, matrix.GetPriorCovarianceMatrix().GetLength(0));
                Assert.Equal(4, matrix.GetPriorCovarianceMatrix().GetLength(1));

                System.Windows.Forms.DataGridView grid = ViewTestHelper.Find<System.Windows.Forms.DataGridView>(view, "gridMatrix");
                // Grid column 3, row 1 maps to matrix[1, 3], and the mirror cell [3, 1] receives
                // the same value.
                grid[3, 1].Value = 0.5;
                Assert.Equal(0.5, matrix[1, 3]);
                Assert.Equal(0.5, matrix[3, 1]);
                Assert.True(matrix.IsDirty);
            }
        }
    }
}
