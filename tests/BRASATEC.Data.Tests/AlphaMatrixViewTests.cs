/*
 * Shows an AlphaMatrixView bound to a custom-prior AlphaMatrix. It checks that the radio panels
 * enable only the chosen section and that cell edits are written back to the matrix. It also
 * checks that closing a panel shrinks the view and moves the panels below it up by the same
 * amount.
 */
using System.Windows.Forms;
using BRASATEC.Data.HierarchicalBayes;
using BRASATEC.Forms.Controls;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class AlphaMatrixViewTests
    {
        [Fact]
        public void PanelsAndMatricesEditTheAlphaMatrix()
        {
            AlphaMatrix alpha = new AlphaMatrix();
            alpha.SetAlphaMatrixType(AlphaMatrixTypes.CustomPrior);
            alpha.SetCustomPriorAlphaMeans(new double[] { 0.5, 1.5 });
            alpha.SetCustomPriorAlphaVariances(new double[,] { { 1, 0 }, { 0, 1 } });
            alpha.SetCovariates(new CovariateVariableInfo[] { new CovariateVariableInfo(true, "Age", CovariateTypes.Continuous, 0) });

            AlphaMatrixView view = new AlphaMatrixView();
            view.AlphaMatrixInfo = alpha;
            using (Form form = ViewTestHelper.Show(view))
            {
                RadioPanel rdpCustom = ViewTestHelper.Find<RadioPanel>(view, "rdpCustomPriorAlpha");
                RadioPanel rdpCovariates = ViewTestHelper.Find<RadioPanel>(view, "rdpCovariates");
                MatrixView viewMeans = ViewTestHelper.Find<MatrixView>(view, "viewPriorAlphaMeans");
                SquareMatrixView viewVariances = ViewTestHelper.Find<SquareMatrixView>(view, "viewPriorAlphaVariances");
                Assert.True(rdpCustom.Checked);
                // With CustomPrior chosen, the mean and variance editors are enabled and the
                // covariate editor is not.
                Assert.True(viewMeans.Enabled && viewVariances.Enabled);
                Assert.False(ViewTestHelper.Find<CovariateInfoView>(view, "viewCovariates").Enabled);

                System.Windows.Forms.DataGridView gridMeans = ViewTestHelper.Find<System.Windows.Forms.DataGridView>(viewMeans, "gridMatrix");
                // Column 1 of row 0 is the second mean, so only that entry changes.
                gridMeans[1, 0].Value = 2.5;
                Assert.Equal(new double[] { 0.5, 2.5 }, alpha.GetCustomPriorAlphaMeans());

                System.Windows.Forms.DataGridView gridVariances = ViewTestHelper.Find<System.Windows.Forms.DataGridView>(viewVariances, "gridMatrix");
                // One off-diagonal cell (column 0, row 1) sets both [1,0] and [0,1], so the stored
                // matrix stays symmetric.
                gridVariances[0, 1].Value = 0.3;
                Assert.Equal(0.3, alpha.GetCustomPriorAlphaVariances()[1, 0]);
                Assert.Equal(0.3, alpha.GetCustomPriorAlphaVariances()[0, 1]);

                // Checking one panel sets the matrix type and unchecks the other panel, like a
                // radio group across panels, and disables the section it leaves.
                rdpCovariates.Checked = true;
                Assert.Equal(AlphaMatrixTypes.Covariates, alpha.GetAlphaMatrixType());
                Assert.False(rdpCustom.Checked);
                Assert.False(viewMeans.Enabled);

                // 430 - 20 = 410 px at the designed scale; the form's font may scale the panel.
                int iShrink = rdpCustom.Height - 20;
                // The view's height and the next panel's top are taken before closing, to measure
                // the shift.
                int iHeight = view.Height;
                int iTop = rdpCovariates.Top;
                Button btClose = ViewTestHelper.Find<Button>(rdpCustom, "btClose");
                // Each close button sits flush with the right edge of its own panel.
                Assert.Equal(rdpCustom.Width, btClose.Right);
                Assert.Equal(rdpCovariates.Width, ViewTestHelper.Find<Button>(rdpCovariates, "btClose").Right);
                // Closing collapses the panel to 20 px: the view loses exactly iShrink, the
                // covariate panel moves up by it, and the panel's contents are hidden.
                btClose.PerformClick();
                Assert.Equal(iHeight - iShrink, view.Height);
                Assert.Equal(iTop - iShrink, rdpCovariates.Top);
                Assert.False(viewMeans.Visible);
            }
        }
    }
}
