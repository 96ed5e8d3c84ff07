/*
 * Drives an AttributeView over a two-attribute table the way a user would. It edits cells in the
 * attribute and level grids and uses the copy and paste, change-all and build menus. It also hides
 * and shows the interaction pane. After each step it checks that the table changed and that the
 * view shows the change.
 */
using System.Windows.Forms;
using BRASATEC.Data.ConjointAttributes;
using BRASATEC.Forms.Controls;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class AttributeViewTests
    {
        [Fact]
        public void GridEditsAndMenusReachTheTable()
        {
            AttributeTable table = new AttributeTable();
            table.AddAttribute("Brand", AttributeCodingMethod.PartWorth, AttributeRankOrder.None);
            table.AddAttributeLevel(0, "A", 0);
            table.AddAttributeLevel(0, "B", 0);
            table.AddAttribute("Price", AttributeCodingMethod.Linear, AttributeRankOrder.None);
            table.AddAttributeLevel(1, "Low", 1);
            table.AddAttributeLevel(1, "High", 2);
            table.AddInteraction(0, 1);

            AttributeView view = new AttributeView();
            view.AttributeInfo = table;
            // The view raises BuildAttributeTable from its build-from-file menu; this handler adds
            // an attribute so the test can see the grid reload.
            view.BuildAttributeTable += delegate { table.AddAttribute("Size", AttributeCodingMethod.PartWorth, AttributeRankOrder.None); };
            using (Form form = ViewTestHelper.Show(view))
            {
                System.Windows.Forms.DataGridView gridAttributes = ViewTestHelper.Find<System.Windows.Forms.DataGridView>(view, "gridAttributes");
                System.Windows.Forms.DataGridView gridLevels = ViewTestHelper.Find<System.Windows.Forms.DataGridView>(view, "gridLevels");
                ListView lvInteractions = ViewTestHelper.Find<ListView>(view, "lvInteractions");
                // In the attribute grid, column 0 holds the label and column 1 shows the coding by
                // its display name.
                Assert.Equal("Brand", gridAttributes[0, 0].FormattedValue);
                Assert.Equal("Part Worth", gridAttributes[1, 0].FormattedValue);
                // The interaction list shows each attribute's info string, and its third column
                // holds the term count: 2 Brand levels x 1 linear = 2.
                Assert.Equal("Brand [Part Worth, 2 levels]", lvInteractions.Items[0].Text);
                Assert.Equal("2", lvInteractions.Items[0].SubItems[2].Text);

                // Setting a cell's value writes the label to the table straight away.
                gridAttributes[0, 0].Value = "Make";
                Assert.Equal("Make", table.GetAttributeLabel(0));

                // Making Price's row current switches the level grid to Price's levels; column 1
                // of the level grid is the level value.
                gridAttributes.CurrentCell = gridAttributes[1, 1];
                gridLevels.CurrentCell = gridLevels[1, 0];
                gridLevels.BeginEdit(true);
                gridLevels.EditingControl.Text = "1.5";
                gridLevels.EndEdit();
                Assert.Equal(1.5, table.GetAttributeLevelValue(1, 0));
                // Text that is not a number goes to the grid's DataError and the value stays.
                gridLevels.CurrentCell = gridLevels[1, 1];
                gridLevels.BeginEdit(true);
                gridLevels.EditingControl.Text = "abc";
                gridLevels.EndEdit();
                Assert.Equal(2, table.GetAttributeLevelValue(1, 1));
                // Cancelling the failed edit and ending edit mode leaves the grid ready for the
                // direct assignment below.
                gridLevels.CancelEdit();
                gridLevels.EndEdit();
                // A cleared value is no value: 0.
                gridLevels[1, 1].Value = null;
                Assert.Equal(0, table.GetAttributeLevelValue(1, 1));

                // The current attribute cell is still Price's coding cell, so the combo edit
                // changes Price to part worth, and the term count becomes 2 x 2 = 4.
                gridAttributes.BeginEdit(true);
                ComboBox combo = (ComboBox)gridAttributes.EditingControl;
                combo.SelectedIndex = combo.FindStringExact("Part Worth");
                gridAttributes.EndEdit();
                Assert.Equal(AttributeCodingMethod.PartWorth, table.GetAttributeCodingMethod(1));
                Assert.Equal("4", lvInteractions.Items[0].SubItems[2].Text);

                // Copy the attribute labels, then paste them as the current attribute's level labels.
                ViewTestHelper.Find<ToolStrip>(view, "toolStripAttTasks").Items["btCopyAttLabels"].PerformClick();
                ToolStripDropDownButton btPasteLev = (ToolStripDropDownButton)ViewTestHelper.Find<ToolStrip>(view, "toolStripLevels").Items["btPasteLev"];
                btPasteLev.DropDownItems["menuPasteLevelLabels"].PerformClick();
                Assert.Equal("Make", table.GetAttributeLevelLabel(1, 0));
                Assert.Equal("Price", table.GetAttributeLevelLabel(1, 1));

                ToolStripDropDownButton dbtOtherTasks = (ToolStripDropDownButton)ViewTestHelper.Find<ToolStrip>(view, "toolStripAttTasks").Items["dbtOtherTasks"];
                ToolStripMenuItem menuChangeAllCodings = (ToolStripMenuItem)dbtOtherTasks.DropDownItems["menuChangeAllCodings"];
                // Change-all sets every attribute's coding, and the grid shows the new value
                // without a reload.
                menuChangeAllCodings.DropDownItems["menuChangeAllLinear"].PerformClick();
                Assert.Equal(AttributeCodingMethod.Linear, table.GetAttributeCodingMethod(0));
                Assert.Equal(AttributeCodingMethod.Linear, table.GetAttributeCodingMethod(1));
                Assert.Equal("Linear", gridAttributes[1, 0].FormattedValue);

                // After the handler adds Size the grid has three rows, so it was rebuilt from the
                // table.
                dbtOtherTasks.DropDownItems["menuBuildFromFile"].PerformClick();
                Assert.Equal(3, gridAttributes.RowCount);
                Assert.Equal("Size", gridAttributes[0, 2].Value);

                SplitContainer splitContainerAttInt = ViewTestHelper.Find<SplitContainer>(view, "splitContainerAttInt");
                ToolStripItem btShowHideInteractions = ViewTestHelper.Find<ToolStrip>(view, "toolStripIntTasks").Items["btShowHideInteractions"];
                int iDistance = splitContainerAttInt.SplitterDistance;
                // Hiding the interactions locks the splitter and moves it further along; showing
                // them unlocks it and restores the earlier distance.
                btShowHideInteractions.PerformClick();
                Assert.True(splitContainerAttInt.IsSplitterFixed);
                Assert.True(splitContainerAttInt.SplitterDistance > iDistance);
                btShowHideInteractions.PerformClick();
                Assert.False(splitContainerAttInt.IsSplitterFixed);
                // Mono's SplitContainer may round the distance by a pixel.
                Assert.InRange(splitContainerAttInt.SplitterDistance, iDistance - 1, iDistance + 1);
            }
        }
    }
}
