/*
 * Declares the vocabulary and contract for editing conjoint attributes, their levels and their
 * pairwise interactions, each addressed by a zero-based integer index. Attributes carry a label, a
 * coding method and a rank order. Levels carry a label and a numeric value. Interactions are
 * addressed either by their own index or by the pair of attribute indices they join.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;

namespace BRASATEC.Data.ConjointAttributes
{
    /// <summary>
    /// Declaration order does not match the numeric values: PartWorth=0, Linear=1, UserSpecified=2,
    /// Excluded=3, LogLinear=4, Piecewise=5. Any stored integer maps by value, not by position in
    /// this list.
    /// </summary>
    public enum AttributeCodingMethod
    {
        [Description("Part Worth")]
        PartWorth,
        [Description("Linear")]
        Linear,
        [Description("User-specified")]
        UserSpecified,
        [Description("Log-linear")]
        LogLinear = 4,
        [Description("Piecewise")]
        Piecewise = 5,
        [Description("Excluded")]
        Excluded = 3
    }

    /// <summary>
    /// Values run None=0, BestToWorst=1, WorstToBest=2. Each Description attribute holds readable
    /// text for its member.
    /// </summary>
    public enum AttributeRankOrder
    {
        [Description("None")]
        None,
        [Description("Best to Worst")]
        BestToWorst,
        [Description("Worst to Best")]
        WorstToBest
    }

    public interface IAttributeInfo
    {
        int GetAttributeCount();
        string GetAttributeLabel(int iAtt);
        bool SetAttributeLabel(int iAtt, string strLabel);
        string GetAttributeInfoString(int iAtt);
        AttributeCodingMethod GetAttributeCodingMethod(int iAtt);
        bool SetAttributeCodingMethod(int iAtt, AttributeCodingMethod coding);
        /// <summary>
        /// Each string getter has two overloads: one formats a given enum value, the other formats
        /// the value currently held by attribute iAtt.
        /// </summary>
        string GetAttributeCodingMethodString(AttributeCodingMethod coding);
        string GetAttributeCodingMethodString(int iAtt);
        AttributeRankOrder GetAttributeRankOrder(int iAtt);
        bool SetAttributeRankOrder(int iAtt, AttributeRankOrder order);
        string GetAttributeRankOrderString(AttributeRankOrder order);
        string GetAttributeRankOrderString(int iAtt);
        bool AddAttribute(Attribute att);
        bool AddAttribute(string strLabel, AttributeCodingMethod coding, AttributeRankOrder order);
        bool RemoveAttribute(int iAtt);

        bool SetAttributeTable(AttributeTable table);
        int GetAttributeLevelCount(int iAtt);
        string GetAttributeLevelLabel(int iAtt, int iLev);
        bool SetAttributeLevelLabel(int iAtt, int iLev, string strLabel);
        double GetAttributeLevelValue(int iAtt, int iLev);
        bool SetAttributeLevelValue(int iAtt, int iLev, double dValue);
        bool AddAttributeLevel(int iAtt, string strLabel, double dValue);
        bool RemoveAttributeLevel(int iAtt, int iLev);

        int GetInteractionCount();
        /// <summary>
        /// Returns the two attribute indices of interaction iIdx through the ref parameters rather
        /// than as a return value.
        /// </summary>
        void GetInteraction(int iIdx, ref int iAtt1, ref int iAtt2);
        bool SetInteraction(int iIdx, int iAtt1, int iAtt2);
        bool AddInteraction(int iAtt1, int iAtt2);
        bool RemoveInteraction(int iIdx);
        bool DoesInteractionExist(int iAtt1, int iAtt2);
        int GetInteractionIdx(int iAtt1, int iAtt2);
        int GetInteractionTermCount(int iIdx);
        int GetInteractionTermCount(int iAtt1, int iAtt2);
        int GetTotalInteractionTerms();

        /// <summary>
        /// Takes a params array, so the available coding methods can be passed as separate
        /// arguments or as one array.
        /// </summary>
        void SetAvailableCodingMethods(params AttributeCodingMethod[] codings);
        IEnumerable<AttributeCodingMethod> GetAvailableCodingMethods();

        int GetEstimationParameterCount();
    }
}
