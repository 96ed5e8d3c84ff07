/*
 * Filters respondents by their demographic variables. Each filter pairs a variable index with a
 * comparator and a numeric compare value. IsQualified takes a respondent's variable array. Filters
 * can be added, replaced or removed by index.
 */
using System.ComponentModel;

namespace BRASATEC.Data
{
    public interface IRespondentFilterInfo
    {
        int GetRespondentFilterCount();
        void GetRespondentFilter(int iIdx, ref int iVariable, ref RespondentFilterComparator comparator, ref double dCompareValue);
        bool SetRespondentFilter(int iIdx, int iVariable, RespondentFilterComparator comparator, double dCompareValue);
        bool AddRespondentFilter(RespondentFilter filter);
        bool AddRespondentFilter(int iVariable, RespondentFilterComparator comparator, double dCompareValue);
        bool RemoveRespondentFilter(int iIdx);
        bool IsQualified(double[] adVariables);
    }

    /// <summary>
    /// Each Description holds the operator symbol used to display the comparison.
    /// </summary>
    public enum RespondentFilterComparator
    {
        [Description("=")]
        Equal,
        [Description("!=")]
        NotEqual,
        [Description(">")]
        GreaterThan,
        [Description("<")]
        LessThan,
        [Description(">=")]
        GreaterThanOrEqual,
        [Description("<=")]
        LessThanOrEqual
    }

    /// <summary>
    /// None=0, Effects=1, Dummy=2.
    /// </summary>
    public enum VariableCodings
    {
        None,
        Effects,
        Dummy
    }
}
