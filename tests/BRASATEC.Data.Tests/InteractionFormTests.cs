/*
 * Tests InteractionForm in add mode and in edit mode on a table of three attributes. Each test
 * picks attributes in the form's two combo boxes, presses OK, and checks the interaction stored in
 * the AttributeTable.
 */
using System.Windows.Forms;
using BRASATEC.Data.ConjointAttributes;
using BRASATEC.Forms;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class InteractionFormTests
    {
        [Fact]
        public void AddsAndEditsInteractions()
        {
            // Attributes are addressed by the order they were added: Brand 0, Price 1, Size 2.
            AttributeTable table = new AttributeTable();
            table.AddAttribute("Brand", AttributeCodingMethod.PartWorth, AttributeRankOrder.None);
            table.AddAttribute("Price", AttributeCodingMethod.Linear, AttributeRankOrder.None);
            table.AddAttribute("Size", AttributeCodingMethod.PartWorth, AttributeRankOrder.None);

            using (InteractionForm form = new InteractionForm())
            {
                form.SetAddMode(table);
                form.Show();
                ComboBox cbAttribute1 = ViewTestHelper.Find<ComboBox>(form, "cbAttribute1");
                ComboBox cbAttribute2 = ViewTestHelper.Find<ComboBox>(form, "cbAttribute2");
                Assert.Equal("Size", cbAttribute2.Items[2]);
                // Size is picked first and Brand second, yet the test expects
                // DoesInteractionExist(0, 2) to find the new interaction.
                cbAttribute1.SelectedIndex = 2;
                cbAttribute2.SelectedIndex = 0;
                ViewTestHelper.Find<Button>(form, "btOK").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.True(table.DoesInteractionExist(0, 2));
            }

            using (InteractionForm form = new InteractionForm())
            {
                // Edit mode loads interaction 0 into the combo boxes, showing indices 0 and 2.
                form.SetEditMode(table, 0);
                form.Show();
                ComboBox cbAttribute1 = ViewTestHelper.Find<ComboBox>(form, "cbAttribute1");
                Assert.Equal(0, cbAttribute1.SelectedIndex);
                Assert.Equal(2, ViewTestHelper.Find<ComboBox>(form, "cbAttribute2").SelectedIndex);
                // Changing the first attribute to Price replaces the pair in place: one
                // interaction remains, now (1, 2).
                cbAttribute1.SelectedIndex = 1;
                ViewTestHelper.Find<Button>(form, "btOK").PerformClick();
                int iAtt1 = 0, iAtt2 = 0;
                table.GetInteraction(0, ref iAtt1, ref iAtt2);
                Assert.Equal(1, iAtt1);
                Assert.Equal(2, iAtt2);
                Assert.Equal(1, table.GetInteractionCount());
            }
        }
    }
}
