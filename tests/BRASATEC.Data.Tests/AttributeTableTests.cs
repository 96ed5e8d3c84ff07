using System.Linq;
using BRASATEC.Application;
using BRASATEC.Data.ConjointAttributes;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class AttributeTableTests
    {
        [Fact]
        public void CountsParametersOfAttributesAndInteractions()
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

            Assert.Equal(2 + 1 + 2 * 1, table.GetEstimationParameterCount());
            Assert.Equal(table.GetEstimationParameterCount(), table.VariableCount);
            Assert.Equal(3 * 1, table.GetTotalInteractionTerms());
            Assert.Equal("Brand [Part Worth, 3 levels]", table.GetAttributeInfoString(0));
            Assert.Empty(table.QueryErrors());
        }
    }
}
