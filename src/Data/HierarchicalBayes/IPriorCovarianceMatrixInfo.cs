/*
 * Gets and sets a variable count and a square prior covariance matrix.
 */
namespace BRASATEC.Data.HierarchicalBayes
{
    public interface IPriorCovarianceMatrixInfo
    {
        int GetNumVariables();
        bool SetNumVariables(int iNumVariables);
        double[,] GetPriorCovarianceMatrix();
        bool SetPriorCovarianceMatrix(double[,] matrix);
    }
}
