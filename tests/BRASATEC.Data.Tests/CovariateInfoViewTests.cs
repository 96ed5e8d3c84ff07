/*
 * Binds a CovariateInfoView to an alpha matrix with two categorical covariates. It checks that
 * changing a type in the grid changes only that covariate and makes its category count read-only.
 * It also checks that the refresh button reloads the rows from the matrix.
 */
using System.Windows.Forms;
using BRASATEC.Data.HierarchicalBayes;
using BRASATEC.Forms.Controls;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class CovariateInfoViewTests
    {
        [Fact]
        public void TypeChangeReachesCovariateAndLocksCategories()
        {
            AlphaMatrix alpha = new AlphaMatrix();
            alpha.SetCovariates(new CovariateVariableInfo[] {
                new CovariateVariableInfo(true, "Region", CovariateTypes.Categorical, 3),
                new CovariateVariableInfo(false, "Income", CovariateTypes.Categorical, 2) });
            CovariateInfoView view = new CovariateInfoView();
            view.AlphaMatrixInfo = alpha;
            using (Form form = ViewTestHelper.Show(view))
            {
                System.Windows.Forms.DataGridView grid = ViewTestHelper.Find<System.Windows.Forms.DataGridView>(view, "gridCovariates");
                // Column 1 holds the label, column 2 the type and column 3 the category count.
                Assert.Equal("Region", grid[1, 0].Value);
                Assert.Equal("Categorical", grid[2, 1].FormattedValue);

                grid.CurrentCell = grid[2, 1];
                grid.BeginEdit(true);
                ComboBox combo = (ComboBox)grid.EditingControl;
                combo.SelectedIndex = combo.FindStringExact("Continuous");
                grid.EndEdit();

                // Only the type changes: the label and the excluded flag stay as they were.
                CovariateVariableInfo info = alpha.GetCovariates()[1];
                Assert.Equal(CovariateTypes.Continuous, info.Type);
                Assert.Equal("Income", info.Label);
                Assert.False(info.Include);
                // A continuous covariate's count cell is read-only, while a categorical row's
                // count cell stays editable.
                Assert.True(grid[3, 1].ReadOnly);
                Assert.False(grid[3, 0].ReadOnly);

                // The refresh handler swaps in a default covariate, which shows the label
                // "Covariate", followed by a categorical one; the button raises this event and the
                // grid is then reloaded from the matrix.
                view.RefreshCovariates += delegate { alpha.SetCovariates(new CovariateVariableInfo[] {
                    new CovariateVariableInfo(), new CovariateVariableInfo(true, "Age", CovariateTypes.Categorical, 4) }); };
                ViewTestHelper.Find<ToolStrip>(view, "toolStripCovariates").Items["toolStripLabelRefresh"].PerformClick();
                Assert.Equal(2, grid.RowCount);
                Assert.Equal("Covariate", grid[1, 0].Value);
                // The reloaded row is categorical now, so its count can be entered.
                Assert.False(grid[3, 1].ReadOnly);
            }
        }
    }
}
