/*
 * Holds the settings for a hierarchical Bayes alpha matrix (its type, custom prior means and
 * variances, and a list of covariates) and turns raw covariate values into a coded row.
 * CovariateVariableInfo describes one covariate and compares by value, and AlphaMatrix keeps a
 * list of them. The Set methods compare the new value with the stored one and call SetDirty only
 * on a change, which raises DirtyChanged; the plain property setters store without marking dirty.
 * CodeCovariates and GetNumCodedCovariates share one coding rule, so a coded row's length equals
 * the coded count. QueryErrors checks the custom prior variances for a positive diagonal and
 * symmetry.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

using BRASATEC.Application;

namespace BRASATEC.Data.HierarchicalBayes
{
    /// <summary>
    /// Info class for a covariate variable.
    /// </summary>
    public class CovariateVariableInfo
    {
        /// <summary>
        /// A new covariate is included, categorical and has two categories.
        /// </summary>
        public CovariateVariableInfo()
        {
            this.Include = true;
            this.Label = "Covariate";
            this.Type = CovariateTypes.Categorical;
            this.NumCategories = 2;
        }
        public CovariateVariableInfo(bool bInclude,
                                      string strLabel,
                                      CovariateTypes enumType,
                                      int iNumCategories)
        {
            this.Include = bInclude;
            this.Label = strLabel;
            this.Type = enumType;
            this.NumCategories = iNumCategories;
        }

        public bool Include
        {
            get;
            set;
        }
        public string Label
        {
            get;
            set;
        }
        public CovariateTypes Type
        {
            get;
            set;
        }
        public int NumCategories
        {
            get;
            set;
        }
        /// <summary>
        /// Returns the hash code for this object.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode(); // Calls System.Object.GetHashCode.
        }
        /// <summary>
        /// Standard method used to test for equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            // An object of another type, or null, is not equal.
            return this.Equals(obj as CovariateVariableInfo);
        }
        /// <summary>
        /// Overloaded method used to test for equality.
        /// </summary>
        public bool Equals(CovariateVariableInfo info)
        {
            // Equal only when Include, Label, Type and NumCategories all match.
            if (info == null)
                return false;
            if (this.Include != info.Include)
                return false;
            if (this.Label.CompareTo(info.Label) != 0)
                return false;
            if (this.Type != info.Type)
                return false;
            if (this.NumCategories != info.NumCategories)
                return false;
            return true;
        }
    }

    public class AlphaMatrix : IAlphaMatrixInfo, ISupportDirtyEvents, ISupportErrorQueries
    {
        /* Members */
        /*---------*/

        private AlphaMatrixTypes enumType;
        /// <summary>
        /// Null until set; the PriorMeans property substitutes an empty array, but
        /// GetCustomPriorAlphaMeans returns the null itself.
        /// </summary>
        private double[] adPriorMeans;
        /// <summary>
        /// Square matrix; SetCustomPriorAlphaVariances rejects non-square input, and
        /// GetCustomPriorAlphaVariances may return null.
        /// </summary>
        private double[,] aadPriorVariances;
        private List<CovariateVariableInfo> lstCovariates = new List<CovariateVariableInfo>();
        /// <summary>
        /// Stays true after any change until ClearDirty. The Set methods return it, so their result
        /// says whether anything is unsaved, not whether that call changed something.
        /// </summary>
        private bool bIsDirty = false;

        //----------------

        public AlphaMatrixTypes Type
        {
            get { return this.enumType; }
            set { this.enumType = value; }
        }
        public double[] PriorMeans
        {
            get 
            { 
                if (this.adPriorMeans == null) return new double[0];
                return this.adPriorMeans;
            }
            set { this.adPriorMeans = value; }
        }
        /// <summary>
        /// Exposes the matrix as n row arrays of length n, built fresh on each get, so edits to the
        /// result do not reach the stored matrix.
        /// </summary>
        public double[][] PriorVariances
        {
            get
            {
                if (this.aadPriorVariances == null) return new double[0][];
                int iRows = this.aadPriorVariances.GetLength(0);
                double[][] aadVariances = new double[iRows][];
                for (int iRow = 0; iRow < iRows; iRow++)
                {
                    aadVariances[iRow] = new double[iRows];
                    for (int iCol = 0; iCol < iRows; iCol++)
                        aadVariances[iRow][iCol] = this.aadPriorVariances[iRow, iCol];
                }
                return aadVariances;
            }
            set
            {
                if (value == null)
                {
                    this.aadPriorVariances = null;
                }
                else
                {
                    // The row count n comes from the outer array and n values are read from each
                    // row, so every row needs at least n entries and extra entries are dropped.
                    // Example: rows of lengths 2 and 3 give a 2×2 matrix from the first two values
                    // of each.
                    int iRows = value.Length;
                    this.aadPriorVariances = new double[iRows, iRows];
                    for (int iRow = 0; iRow < iRows; iRow++)
                        for (int iCol = 0; iCol < iRows; iCol++)
                            this.aadPriorVariances[iRow, iCol] = value[iRow][iCol];
                }
            }
        }
        /// <summary>
        /// Get returns a new array holding the same info objects, so changing their fields alters
        /// this matrix without setting the dirty flag; set copies the array into a new list.
        /// </summary>
        public CovariateVariableInfo[] Covariates
        {
            get { return this.lstCovariates.ToArray(); }
            set { this.lstCovariates = new List<CovariateVariableInfo>(value); }
        }



        /* Standard Methods */
        /*------------------*/
        public AlphaMatrix()
        {
        }
        //------------------



        /* IAlphaMatrixInfo Interface */
        /*----------------------------*/
        public AlphaMatrixTypes GetAlphaMatrixType()
        {
            return this.enumType;
        }
        /// <summary>
        /// Reports AlphaMatrixTypes.Default through the ref argument and returns the current type.
        /// </summary>
        public AlphaMatrixTypes GetAlphaMatrixType(ref AlphaMatrixTypes enumDefault)
        {
            enumDefault = AlphaMatrixTypes.Default;
            return this.enumType;
        }
        public bool SetAlphaMatrixType(AlphaMatrixTypes enumType)
        {
            // Marks dirty only when the type actually changes; the return value is the overall
            // dirty flag.
            if (this.enumType != enumType)
            {
                this.enumType = enumType;
                this.SetDirty();
            }
            return this.bIsDirty;
        }
        public double[] GetCustomPriorAlphaMeans()
        {
            return this.adPriorMeans;
        }
        public bool SetCustomPriorAlphaMeans(double[] means)
        {
            if (means == null)
                throw new ArgumentException("The means vector is null.");
            // Keeps the caller's array itself, not a copy. A null stored vector or a length change
            // counts as a change. Otherwise values are compared exactly, and the first difference
            // replaces the vector and marks dirty.
            if (this.adPriorMeans == null || this.adPriorMeans.Length != means.Length)
            {
                this.adPriorMeans = means;
                this.SetDirty();
            }
            else
            {
                for (int iRow = 0; iRow < means.Length; iRow++)
                {
                    if (means[iRow] != this.adPriorMeans[iRow])
                    {
                        this.adPriorMeans = means;
                        this.SetDirty(); break;
                    }
                }
            }
            return this.bIsDirty;
        }
        public double[,] GetCustomPriorAlphaVariances()
        {
            return this.aadPriorVariances;
        }
        public bool SetCustomPriorAlphaVariances(double[,] variances)
        {
            if (variances == null)
                throw new ArgumentException("The variances matrix is null.");
            if (variances.GetLength(0) != variances.GetLength(1))
                throw new ArgumentException("The matrix is not square.");
            // Same pattern as the means: a new size replaces outright, and the same size compares
            // cell by cell.
            if (this.aadPriorVariances == null || 
                variances.GetLength(0) != this.aadPriorVariances.GetLength(0))
            {
                this.aadPriorVariances = variances;
                this.SetDirty();
            }
            else
            {
                for (int iRow = 0; iRow < variances.GetLength(0); iRow++)
                {
                    for (int iCol = 0; iCol < variances.GetLength(1); iCol++)
                    {
                        if (variances[iRow, iCol] != this.aadPriorVariances[iRow, iCol])
                        {
                            this.aadPriorVariances = variances;
                            // break leaves only the inner loop. The outer loop goes on, but the
                            // stored matrix is now the same array, so no later cell differs and
                            // SetDirty runs once. Example: 2×2 inputs differing at [0,1] are
                            // replaced during row 0, and row 1 then compares the array with
                            // itself.
                            this.SetDirty(); break;
                        }
                    }
                }
            }
            return this.bIsDirty;
        }
        public int GetNumCovariates()
        {
            return this.lstCovariates.Count;
        }
        public CovariateVariableInfo[] GetCovariates()
        {
            return this.lstCovariates.ToArray();
        }
        public bool SetCovariates(CovariateVariableInfo[] covariates)
        {
            // A different count replaces the list; the same count compares pairs in order with
            // Equals, so reordering also counts as a change.
            if (covariates.Length != this.lstCovariates.Count)
            {
                // The new list holds the same info objects as the passed array, so later
                // SetCovariate edits change those objects too.
                this.lstCovariates = new List<CovariateVariableInfo>(covariates);
                this.SetDirty();
            }
            else
            {
                for (int iIdx = 0; iIdx < covariates.Length; iIdx++)
                {
                    if (!covariates[iIdx].Equals(this.lstCovariates[iIdx]))
                    {
                        this.lstCovariates = new List<CovariateVariableInfo>(covariates);
                        this.SetDirty(); break;
                    }
                }
            }

            return this.bIsDirty;
        }
        public bool SetCovariate(int iIdx, 
                                  bool bInclude, 
                                  string strLabel, 
                                  CovariateTypes enumType, 
                                  int iNumCategories)
        {
            // The index must be within 0 to count-1. Each differing field is written into the
            // existing info object and calls SetDirty separately, so one call can raise
            // DirtyChanged up to four times.
            if (iIdx < 0 || iIdx >= this.lstCovariates.Count)
                throw new ArgumentException();

            if (this.lstCovariates[iIdx].Include != bInclude)
            {
                this.lstCovariates[iIdx].Include = bInclude;
                this.SetDirty();
            }
            if (this.lstCovariates[iIdx].Label != strLabel)
            {
                this.lstCovariates[iIdx].Label = strLabel;
                this.SetDirty();
            }
            if (this.lstCovariates[iIdx].Type != enumType)
            {
                this.lstCovariates[iIdx].Type = enumType;
                this.SetDirty();
            }
            if (this.lstCovariates[iIdx].NumCategories != iNumCategories)
            {
                this.lstCovariates[iIdx].NumCategories = iNumCategories;
                this.SetDirty();
            }

            return this.bIsDirty;
        }
        public int GetNumCodedCovariates()
        {
            // Starts at 1 for the constant that CodeCovariates puts first. An included categorical
            // covariate with k categories adds k-1, any other included type adds 1, and an
            // excluded one adds nothing. Example: an included categorical with 3 categories, an
            // included non-categorical and an excluded categorical give 1+2+1 = 4.
            int iNumCodedCovariates = 1;
            foreach (CovariateVariableInfo info in this.lstCovariates)
            {
                if (info.Include)
                {
                    if (info.Type == CovariateTypes.Categorical)
                        iNumCodedCovariates += info.NumCategories - 1;
                    else
                        iNumCodedCovariates += 1;
                }
            }
            return iNumCodedCovariates;
        }
        public double[] CodeCovariates(double[] adVariables)
        {
            // Expects one value per covariate in list order, excluded ones included; values of
            // excluded covariates are skipped without checks.
            if (adVariables.Length != this.lstCovariates.Count)
                throw new Exception("The number of variables does not match the number of covariates.");

            List<double> lstCovariates = new List<double>();
            lstCovariates.Add(1);
            for (int iVar = 0; iVar < adVariables.Length; iVar++)
            {
                if (this.lstCovariates[iVar].Include)
                {
                    if (this.lstCovariates[iVar].Type == CovariateTypes.Categorical)
                    {
                        // A categorical value must be a whole number from 1 to NumCategories; x %
                        // 1 is nonzero for any fractional part.
                        if ((adVariables[iVar] % 1) != 0)
                            throw new Exception("Categorical covariates must be integers.");
                        int iCategory = Convert.ToInt32(adVariables[iVar]);
                        if (iCategory < 1 || iCategory > this.lstCovariates[iVar].NumCategories)
                            throw new Exception("An invalid category for a categorical covariate was encountered.");

                        // Category c sets slot c-1 of a vector with k-1 slots, and the last
                        // category k leaves all zeros. Example: k = 3 and value 2 give [0, 1],
                        // value 3 gives [0, 0], and k = 1 adds nothing.
                        double[] adCoded = new double[this.lstCovariates[iVar].NumCategories - 1];
                        if (iCategory < this.lstCovariates[iVar].NumCategories)
                            adCoded[iCategory - 1] = 1;
                        lstCovariates.AddRange(adCoded);
                    }
                    else
                        lstCovariates.Add(adVariables[iVar]);
                }
            }

            return lstCovariates.ToArray();
        }
        //----------------------------



        /* ISupportDirtyEvents Interface */
        /*-------------------------------*/
        public event DirtyEventHandler DirtyChanged;
        [XmlIgnore]
        public bool IsDirty
        {
            get { return this.bIsDirty; }
        }
        /// <summary>
        /// Raises DirtyChanged with Dirty on every call, even when the flag was already set.
        /// </summary>
        public void SetDirty()
        {
            this.bIsDirty = true;
            if (this.DirtyChanged != null) this.DirtyChanged(this, this.bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }
        /// <summary>
        /// Raises DirtyChanged with NotDirty on every call, even when already clean.
        /// </summary>
        public void ClearDirty()
        {
            this.bIsDirty = false;
            if (this.DirtyChanged != null) this.DirtyChanged(this, this.bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }
        //-------------------------------



        /* ISupportErrorQueries Interface */
        /*--------------------------------*/
        public IEnumerable<QueryErrorInfo> QueryErrors()
        {
            List<QueryErrorInfo> lstErrors = new List<QueryErrorInfo>();
            // Only the CustomPrior type is checked, and the means are not examined; an unset
            // matrix yields an empty copy and no errors.
            if (this.Type == AlphaMatrixTypes.CustomPrior)
            {
                // Each flag stops its error from being added twice, so at most two errors return:
                // one for a diagonal entry at or below zero, one for the first unequal pair across
                // the diagonal.
                bool bIsSymmetric = true, bDiagonalIsPositive = true;
                double[][] aadVariances = this.PriorVariances;
                // On this jagged copy GetLength(0) is the row count n.
                int iRows = aadVariances.GetLength(0);
                for (int iRow = 0; iRow < iRows; iRow++)
                {
                    for (int iCol = 0; iCol < iRows; iCol++)
                    {
                        if (iRow == iCol && bDiagonalIsPositive && aadVariances[iRow][iCol] <= 0)
                        {
                            bDiagonalIsPositive = false;
                            lstErrors.Add(QueryErrorInfo.Create("Error: The prior alpha variances matrix contains a value less than or equal to zero in the diagonal."));
                        }
                        else if (iRow != iCol && bIsSymmetric)
                        {
                            // Exact comparison. Each pair is met from both sides, but the flag
                            // keeps the error single.
                            if (aadVariances[iRow][iCol] != aadVariances[iCol][iRow])
                            {
                                bIsSymmetric = false;
                                lstErrors.Add(QueryErrorInfo.Create("Error: The prior alpha variances matrix must be symmetric."));
                            }
                        }
                    }
                }
            }
            return lstErrors;
        }
        //--------------------------------
    }
}
