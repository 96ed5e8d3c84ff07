/*
 * Drives RespondentFilterView and RespondentFilterForm through their filter grid. The tests type
 * into cells, press keys on the editing control and click the delete column, then check
 * RespondentFilterInfo. The protected OnKeyPress and OnCellContentClick are called by reflection,
 * and a timer answers the confirmation box that a delete click opens. The grid shows one row more
 * than there are filters, and the delete link of that last row removes nothing.
 */
using System.Reflection;
using System.Windows.Forms;
using BRASATEC.Data;
using BRASATEC.Forms;
using BRASATEC.Forms.Controls;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class RespondentFilterViewTests
    {
        /// <summary>
        /// Selects the cell and opens its editor, then either picks the matching combo item or sets
        /// the text. EndEdit commits the value so the view can update the filters.
        /// </summary>
        private static void Type(System.Windows.Forms.DataGridView grid, int iCol, int iRow, string strText)
        {
            grid.CurrentCell = grid[iCol, iRow];
            grid.BeginEdit(true);
            // The comparator column edits through a ComboBox; FindStringExact returns -1 when no
            // item matches, which leaves nothing selected.
            if (grid.EditingControl is ComboBox)
            {
                ComboBox combo = (ComboBox)grid.EditingControl;
                combo.SelectedIndex = combo.FindStringExact(strText);
            }
            else
                grid.EditingControl.Text = strText;
            grid.EndEdit();
        }

        /// <summary>
        /// Sends a typed key to the control that edits the current cell; true when it is refused.
        /// </summary>
        private static bool IsKeyRefused(System.Windows.Forms.DataGridView grid, char cKey)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(cKey);
            // Invoking the protected OnKeyPress raises the editing control's KeyPress handlers as
            // a typed key would; a handler that sets Handled refuses the key.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid.EditingControl, new object[] { e });
            return e.Handled;
        }

        /// <summary>
        /// Clicks a row's delete link and presses the message box's button with the given text,
        /// or closes the box when it has no such button.
        /// </summary>
        private static void ClickDelete(System.Windows.Forms.DataGridView grid, int iRow, string strButton)
        {
            // The modal box blocks the click call below, so a Windows Forms timer is started first
            // to answer it. The timer ticks on the UI thread through the box's own message loop.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // Ticks before the box opens find no modal form and do nothing; the first tick
                // that finds one stops the timer, so it acts only once.
                foreach (Form box in System.Windows.Forms.Application.OpenForms)
                    if (box.Modal)
                    {
                        timer.Stop();
                        foreach (Control button in box.Controls)
                            if (button is Button && button.Text.Replace("&", "") == strButton)
                            {
                                ((Button)button).PerformClick();
                                return;
                            }
                        // When the box has no button with the wanted text, it is closed instead.
                        box.Close();
                        return;
                    }
            };
            timer.Start();
            // Column 3 holds the delete links; this call returns only after the box has been
            // answered.
            typeof(System.Windows.Forms.DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewCellEventArgs(3, iRow) });
            timer.Dispose();
        }

        [Fact]
        public void DeleteLinksRemoveFiltersButNotTheNewRow()
        {
            RespondentFilterInfo filters = new RespondentFilterInfo();
            filters.AddRespondentFilter(1, RespondentFilterComparator.GreaterThan, 30);
            filters.AddRespondentFilter(2, RespondentFilterComparator.LessThan, 5);
            // A third filter with variable -1 and a NaN value; after the first delete the test
            // expects its cells to show empty in row 1.
            filters.AddRespondentFilter(-1, RespondentFilterComparator.Equal, double.NaN);
            RespondentFilterView view = new RespondentFilterView();
            view.RespondentFilterInfo = filters;
            using (Form form = ViewTestHelper.Show(view))
            {
                System.Windows.Forms.DataGridView grid = ViewTestHelper.Find<System.Windows.Forms.DataGridView>(view, "gridFilters");
                // Answering Yes deletes filter 0, which leaves two filters and shows variable 2 in
                // row 0.
                ClickDelete(grid, 0, "Yes");
                Assert.Equal(2, filters.GetRespondentFilterCount());
                Assert.Equal("2", grid[0, 0].FormattedValue);
                // The reloaded rows show the empty cells of the filter now in them.
                Assert.Null(grid[0, 1].Value);
                Assert.Null(grid[2, 1].Value);

                // Row 2 is the extra row; its box is closed with OK, and the filter count stays 2.
                ClickDelete(grid, 2, "OK");
                Assert.Equal(2, filters.GetRespondentFilterCount());
            }
        }

        [Fact]
        public void NumericCellsRefuseKeysTheirColumnDoesNotAllow()
        {
            RespondentFilterView view = new RespondentFilterView();
            view.RespondentFilterInfo = new RespondentFilterInfo();
            using (Form form = ViewTestHelper.Show(view))
            {
                System.Windows.Forms.DataGridView grid = ViewTestHelper.Find<System.Windows.Forms.DataGridView>(view, "gridFilters");
                // The variable column takes digits only: it refuses letters, the decimal point and
                // the minus sign.
                grid.CurrentCell = grid[0, 0];
                grid.BeginEdit(true);
                Assert.False(IsKeyRefused(grid, '7'));
                Assert.True(IsKeyRefused(grid, 'a'));
                Assert.True(IsKeyRefused(grid, '.'));
                Assert.True(IsKeyRefused(grid, '-'));
                grid.EndEdit();

                // The value column refuses letters but takes a point and a minus sign, so decimal
                // and negative values can be typed.
                grid.CurrentCell = grid[2, 0];
                grid.BeginEdit(true);
                Assert.True(IsKeyRefused(grid, 'a'));
                Assert.False(IsKeyRefused(grid, '.'));
                Assert.False(IsKeyRefused(grid, '-'));
                grid.EndEdit();
            }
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
                // One filter plus the extra row for a new filter.
                Assert.Equal(2, grid.RowCount);
                Assert.Equal("delete", grid[3, 0].FormattedValue);
                Assert.Equal("delete", grid[3, 1].FormattedValue);

                // Changing only the comparator keeps the value 30.
                Type(grid, 1, 0, "<=");
                int iVariable = 0;
                RespondentFilterComparator comparator = RespondentFilterComparator.Equal;
                double dValue = 0;
                filters.GetRespondentFilter(0, ref iVariable, ref comparator, ref dValue);
                Assert.Equal(RespondentFilterComparator.LessThanOrEqual, comparator);
                Assert.Equal(30, dValue);

                // Filling the extra row's three cells yields a single second filter, not one
                // filter per edit, and it is valid once all three are set.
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
