/*
 * Tests the AttributeTable: its parameter and term counts, when it raises DirtyChanged, the errors
 * and warnings it reports, and how interaction indices move when an attribute is removed. Each
 * test starts from the same two-attribute table.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Application;
using BRASATEC.Data.ConjointAttributes;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class AttributeTableTests
    {
        /// <summary>
        /// Brand is part worth with three levels at value 0 and Price is linear with values 1 and
        /// 2; the interaction is given as (1, 0), in reverse order.
        /// </summary>
        private static AttributeTable MakeTable()
        {
            AttributeTable table = new AttributeTable();
            table.AddAttribute("Brand", AttributeCodingMethod.PartWorth, AttributeRankOrder.None);
            table.AddAttributeLevel(0, "A", 0);
            table.AddAttributeLevel(0, "B", 0);
            table.AddAttributeLevel(0, "C", 0);
            table.AddAttribute("Price", AttributeCodingMethod.Linear, AttributeRankOrder.BestToWorst);
            table.AddAttributeLevel(1, "Low", 1);
            table.AddAttributeLevel(1, "High", 2);
            table.AddInteraction(1, 0);
            return table;
        }

        [Fact]
        public void CountsParametersOfAttributesAndInteractions()
        {
            AttributeTable table = MakeTable();

            // Part worth k-1 = 2, linear 1, and their interaction 2 x 1.
            Assert.Equal(5, table.GetEstimationParameterCount());
            // Here VariableCount matches the estimation parameter count.
            Assert.Equal(5, table.VariableCount);
            // Interaction terms count all k levels: 3 x 1.
            Assert.Equal(3, table.GetTotalInteractionTerms());
            // A part-worth string shows its level count; a linear one does not.
            Assert.Equal("Brand [Part Worth, 3 levels]", table.GetAttributeInfoString(0));
            Assert.Equal("Price [Linear]", table.GetAttributeInfoString(1));
            // Part-worth levels left at 0 raise no error; only linear coding needs level values.
            Assert.Empty(table.QueryErrors());
        }

        [Fact]
        public void DirtyChangedFiresOnRealChangesOnly()
        {
            AttributeTable table = MakeTable();
            table.ClearDirty();
            List<bool> lstEvents = new List<bool>();
            table.DirtyChanged += delegate(object sender, DirtyEventArgs e) { lstEvents.Add(e.IsDirty); };

            // Surrounding spaces do not count as a new label, so nothing changes and no event
            // fires.
            Assert.False(table.SetAttributeLabel(0, " Brand "));
            // (0, 1) is the same pair as the (1, 0) added in MakeTable, so order does not make a
            // new interaction.
            Assert.False(table.AddInteraction(0, 1));
            Assert.Empty(lstEvents);
            Assert.True(table.SetAttributeCodingMethod(0, AttributeCodingMethod.Linear));
            table.ClearDirty();
            // One event for each change of dirty state: true when the coding changed, false at
            // ClearDirty.
            Assert.Equal(new bool[] { true, false }, lstEvents);
        }

        [Fact]
        public void QueryErrorsReportsMissingValuesAndExcludedInteractions()
        {
            AttributeTable table = MakeTable();
            // With both Price values at 0, the linear attribute counts as having no values;
            // excluding Brand then leaves its interaction unusable.
            table.SetAttributeLevelValue(1, 0, 0);
            table.SetAttributeLevelValue(1, 1, 0);
            table.SetAttributeCodingMethod(0, AttributeCodingMethod.Excluded);

            QueryErrorInfo[] aErrors = table.QueryErrors().ToArray();
            Assert.Equal(2, aErrors.Length);
            Assert.Equal(QueryErrorInfo.ErrorTypes.Error, aErrors[0].ErrorType);
            Assert.Equal("Error: 'Price' [Linear] requires the level values to be defined.", aErrors[0].Message);
            Assert.Equal(QueryErrorInfo.ErrorTypes.Warning, aErrors[1].ErrorType);
            // Interactions are numbered from 1 in messages, and here the attribute error is listed
            // before the interaction warning.
            Assert.Equal("Warning: Ignoring interaction #1 because one of the attributes is excluded.", aErrors[1].Message);

            Assert.Equal("Error: There are no defined attributes.", new AttributeTable().QueryErrors().First().Message);
        }

        [Fact]
        public void RemovingAnAttributeMovesInteractionsWithTheirAttributes()
        {
            AttributeTable table = MakeTable();
            // Size has no levels; the new interaction (2, 1) is also given in reverse order.
            table.AddAttribute("Size", AttributeCodingMethod.UserSpecified, AttributeRankOrder.None);
            table.AddInteraction(2, 1);
            table.RemoveAttribute(0);

            // Brand x Price goes with Brand; Price x Size is now (0, 1).
            int iAtt1 = -1, iAtt2 = -1;
            Assert.Equal(1, table.GetInteractionCount());
            table.GetInteraction(0, ref iAtt1, ref iAtt2);
            Assert.Equal(0, iAtt1);
            Assert.Equal(1, iAtt2);
            Assert.Equal(3, table.VariableCount);

            // An interaction on an attribute that does not exist is warned about and not counted.
            table.AddInteraction(1, 4);
            QueryErrorInfo error = table.QueryErrors().Single();
            Assert.Equal(QueryErrorInfo.ErrorTypes.Warning, error.ErrorType);
            // The interaction on the missing attribute 4 is second in the list, hence #2.
            Assert.Contains("Ignoring interaction #2", error.Message);
            // The ignored interaction adds nothing, so the count is the same as before.
            Assert.Equal(3, table.VariableCount);
        }
    }
}
