using System.Linq;
using System.Windows.Forms;
using BRASATEC.Data.ConjointAttributes;
using BRASATEC.Forms.Controls;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class AttributeViewTests
    {
        private static AttributeTable MakeTable()
        {
            AttributeTable table = new AttributeTable();
            table.AddAttribute("Brand", AttributeCodingMethod.PartWorth, AttributeRankOrder.None);
            table.AddAttributeLevel(0, "A", 0);
            table.AddAttributeLevel(0, "B", 0);
            table.AddAttribute("Price", AttributeCodingMethod.Linear, AttributeRankOrder.None);
            table.AddAttributeLevel(1, "Low", 1);
            table.AddAttributeLevel(1, "High", 2);
            table.AddInteraction(0, 1);
            return table;
        }

        [Fact]
        public void EditsReachTheTable()
        {
            AttributeTable table = MakeTable();
            AttributeView view = new AttributeView();
            view.AttributeInfo = table;
            using (Form form = ViewTestHelper.Show(view))
            {
                System.Windows.Forms.DataGridView gridAttributes = ViewTestHelper.Find<System.Windows.Forms.DataGridView>(view, "gridAttributes");
                System.Windows.Forms.DataGridView gridLevels = ViewTestHelper.Find<System.Windows.Forms.DataGridView>(view, "gridLevels");
                Assert.Equal("Brand", gridAttributes[0, 0].FormattedValue);
                Assert.Equal("Part Worth", gridAttributes[1, 0].FormattedValue);

                gridAttributes[0, 0].Value = "Make";
                Assert.Equal("Make", table.GetAttributeLabel(0));

                gridAttributes.CurrentCell = gridAttributes[0, 1];
                gridLevels.CurrentCell = gridLevels[1, 0];
                gridLevels.BeginEdit(true);
                gridLevels.EditingControl.Text = "1.5";
                gridLevels.EndEdit();
                Assert.Equal(1.5, table.GetAttributeLevelValue(1, 0));

                gridAttributes[1, 1].Value = AttributeCodingMethod.PartWorth;
                Assert.Equal(AttributeCodingMethod.PartWorth, table.GetAttributeCodingMethod(1));

                ListView lvInteractions = ViewTestHelper.Find<ListView>(view, "lvInteractions");
                Assert.Equal("4", lvInteractions.Items[0].SubItems[2].Text);
            }
        }
    }
}
