/*
 * Tests how RespondentFilterInfo decides whether a respondent's variable values qualify, and which
 * errors it reports once filtering is enabled.
 */
using System.Linq;
using BRASATEC.Application;
using BRASATEC.Data;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class RespondentFilterTests
    {
        [Fact]
        public void QualifiesOnEveryValidFilter()
        {
            RespondentFilterInfo filters = new RespondentFilterInfo();
            filters.AddRespondentFilter(1, RespondentFilterComparator.Equal, 2);
            filters.AddRespondentFilter(2, RespondentFilterComparator.GreaterThanOrEqual, 30);
            // Variable numbers count from 1, so filter 1 tests values[0]. The filter on variable 0
            // never blocks a respondent, as the first assertion shows.
            filters.AddRespondentFilter(0, RespondentFilterComparator.Equal, 99);

            Assert.True(filters.IsQualified(new double[] { 2, 30 }));
            Assert.False(filters.IsQualified(new double[] { 2, 29 }));
            Assert.False(filters.IsQualified(new double[] { 1, 40 }));
            // A NaN value fails its filter's comparison.
            Assert.False(filters.IsQualified(new double[] { 2, double.NaN }));
        }

        [Fact]
        public void QueryErrorsWhenEnabled()
        {
            RespondentFilterInfo filters = new RespondentFilterInfo();
            Assert.Empty(filters.QueryErrors());
            filters.Enabled = true;
            // Enabled with no filters gives one warning; once a filter with a NaN value is added,
            // the empty-value error is the only entry.
            Assert.Equal(QueryErrorInfo.ErrorTypes.Warning, filters.QueryErrors().Single().ErrorType);
            filters.AddRespondentFilter(1, RespondentFilterComparator.LessThan, double.NaN);
            Assert.Equal("Error: One or more respondent filters contain empty values.", filters.QueryErrors().Single().Message);
        }
    }
}
