/*
 * Declares which source supplies the alpha matrix (Default, CustomPrior or Covariates). It also
 * declares the contract for custom prior means and variances and for demographic covariates.
 * Covariates are either categorical, with a category count, or continuous. CodeCovariates turns a
 * respondent's raw variable array into a coded array.
 */
using System;

using System.ComponentModel;

namespace BRASATEC.Data.HierarchicalBayes
{
    public enum AlphaMatrixTypes
    {
        Default,
        CustomPrior,
        Covariates
    }

    public enum CovariateTypes
    {
        [Description("Categorical")]
        Categorical,
        [Description("Continuous")]
        Continuous
    }

    public interface IAlphaMatrixInfo
    {
        // Type retrieval and modification.
        AlphaMatrixTypes GetAlphaMatrixType();
        /// <summary>
        /// This overload also takes a ref default value alongside the plain getter.
        /// </summary>
        AlphaMatrixTypes GetAlphaMatrixType(ref AlphaMatrixTypes enumDefault);
        bool SetAlphaMatrixType(AlphaMatrixTypes enumType);

        // Custom prior interface.
        double[] GetCustomPriorAlphaMeans();
        bool SetCustomPriorAlphaMeans(double[] means);
        double[,] GetCustomPriorAlphaVariances();
        bool SetCustomPriorAlphaVariances(double[,] variances);

        // Demographic variable interfaces.
        int GetNumCovariates();
        CovariateVariableInfo[] GetCovariates();
        bool SetCovariates(CovariateVariableInfo[] covariates);
        bool SetCovariate(int iIdx, bool bInclude, string strLabel, CovariateTypes enumType, int iNumCategories);
        int GetNumCodedCovariates();
        double[] CodeCovariates(double[] adVariables);        
    }
}
