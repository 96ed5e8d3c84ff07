using System.Windows.Forms;
using BRASATEC.Data;
using BRASATEC.Forms;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class RespondentFilterViewTests
    {
        private static void Type(System.Windows.Forms.DataGridView grid, int iCol, int iRow, string strText)
        {
            grid.CurrentCell = grid[iCol, iRow];
            grid.BeginEdit(true);
            if (grid.EditingControl is ComboBox)
            {
                ComboBox combo = (ComboBox)grid.EditingControl;
                combo.SelectedIndex = combo.FindStringExact(strText);
            }
            else
                grid.EditingControl.Text = strText;
            grid.EndEdit();
        }

        [Fact]
        public void GridAddsAndChangesFilters()
        {
            RespondentFilterInfo filters = new RespondentFilterInfo();
            filters.AddRespondentFilter(1, RespondentFilterComparator.GreaterThan, 30);
            RespondentFilterForm form = new RespondentFilterForm();
            form.RespondentFilterInfo = filters;
            form.Show();
            using (form)
            {
                System.Windows.Forms.DataGridView grid = ViewTestHelper.Find<System.Windows.Forms.DataGridView>(form, "gridFilters");
                Assert.Equal("1", grid[0, 0].FormattedValue);
                Assert.Equal(">", grid[1, 0].FormattedValue);
                Assert.Equal(2, grid.RowCount);

                Type(grid, 1, 0, "<=");
                int iVariable = 0;
                RespondentFilterComparator comparator = RespondentFilterComparator.Equal;
                double dValue = 0;
                filters.GetRespondentFilter(0, ref iVariable, ref comparator, ref dValue);
                Assert.Equal(RespondentFilterComparator.LessThanOrEqual, comparator);
                Assert.Equal(30, dValue);

                Type(grid, 0, 1, "2");
                Type(grid, 1, 1, "!=");
                Type(grid, 2, 1, "1.5");
                Assert.Equal(2, filters.GetRespondentFilterCount());
                filters.GetRespondentFilter(1, ref iVariable, ref comparator, ref dValue);
                Assert.Equal(2, iVariable);
                Assert.Equal(RespondentFilterComparator.NotEqual, comparator);
                Assert.Equal(1.5, dValue);
                Assert.True(filters[1].IsValid);
            }
        }
    }
}
