/*
 * Holds a square prior covariance matrix for a hierarchical Bayes setup, together with an enabled
 * flag and dirty-change notification. The 2-D field is the only storage. The jagged Matrix
 * property and Enabled are the read-write public properties left for XML serialization, because
 * the other properties carry XmlIgnore. SetNumVariables and SetPriorCovarianceMatrix mark the
 * object dirty when they change something. The indexer, the Matrix setter and the Enabled setter
 * never raise DirtyChanged.
 */
using System;
using BRASATEC.Application;
using System.Xml.Serialization;

namespace BRASATEC.Data.HierarchicalBayes
{
    public class PriorCovarianceMatrix : IPriorCovarianceMatrixInfo, ISupportDirtyEvents
    {
        /// <summary>
        /// Square storage, with its side equal to NumVariables; null means zero variables.
        /// </summary>
        private double[,] aadMatrix;        
        
        public double[][] Matrix
        {
            // Builds a new jagged copy on each read, so edits to the result do not reach the
            // object; with null storage it returns an empty array.
            get
            {
                double[][] adMatrix = new double[NumVariables][];
                for (int i = 0; i < NumVariables; i++)
                {
                    adMatrix[i] = new double[NumVariables];
                    for (int j = 0; j < NumVariables; j++)
                    {
                        adMatrix[i][j] = aadMatrix[i, j];
                    }
                }
                return adMatrix;
            }
            set
            {
                if (value == null) { aadMatrix = null; return; }
                // Resizing through NumVariables replaces the storage with zeros. Each row of value
                // must have at least as many entries as there are rows, and any extra entries are
                // ignored.
                NumVariables = value.GetLength(0);
                for (int i = 0; i < NumVariables; i++)
                {
                    for (int j = 0; j < NumVariables; j++)
                    {
                        aadMatrix[i, j] = value[i][j];
                    }
                }
            }
        }

        private bool bEnabled;
        public bool Enabled
        {
            get
            {
                return bEnabled;
            }
            set
            {
                bEnabled = value;
            }
        }

        [XmlIgnore]
        public double this[int x, int y]
        {
            get
            {
                return aadMatrix[x, y];
            }
            set
            {
                aadMatrix[x, y] = value;
            }
        }

        [XmlIgnore]
        public int NumVariables
        {
            get
            {
                if (aadMatrix == null) return 0;
                return (aadMatrix.GetLength(0));
            }
            set
            {
                // Always allocates a fresh zeroed array, even at the same size, so all previous
                // values are lost; a negative value makes the allocation throw.
                aadMatrix = new double[value, value];
            }
        }

        public PriorCovarianceMatrix()
        {
            
        }

        public PriorCovarianceMatrix(int iNumVariables)
        {
            NumVariables = iNumVariables;
        }

        public int GetNumVariables()
        {
            return NumVariables;
        }
        public bool SetNumVariables(int iNumVariables)
        {
            if (iNumVariables < 0) throw new ArgumentException();
            // Resizing only happens when the size differs, so calling this with the current size
            // keeps the values. The return value reports the dirty flag, which may still be true
            // from an earlier change.
            if (NumVariables != iNumVariables)
            {
                NumVariables = iNumVariables;
                SetDirty();
            }
            return bIsDirty;
        }

        public double[,] GetPriorCovarianceMatrix()
        {
            // Returns the stored array itself, not a copy, so writes to it change this object
            // without marking it dirty.
            return aadMatrix;
        }
        public bool SetPriorCovarianceMatrix(double[,] matrix)
        {
            if (matrix.GetLength(0) != matrix.GetLength(1)) throw
                new ArgumentException("The matrix is not square."); 
            // A null store or a different size adopts the caller's array by reference.
            if (aadMatrix == null || matrix.GetLength(0) != NumVariables)
            {
                aadMatrix = matrix;
                SetDirty();
            }
            else
            {
                for (int i = 0; i < matrix.GetLength(0); i++)
                {
                    for (int j = 0; j < matrix.GetLength(1); j++)
                    {
                        if (matrix[i, j] != aadMatrix[i, j])
                        {
                            // After the swap, later comparisons are matrix against itself, so the
                            // event fires at most once; for example, 2x2 inputs differing at [0,1]
                            // and [1,0] raise it only at [0,1].
                            aadMatrix = matrix;
                            SetDirty();
                            break;
                        }
                    }
                }
            }
            return bIsDirty;
        }

        #region ISupportDirtyEvents Members

        private DirtyEventHandler m_dirtyEventHandler;
        public event DirtyEventHandler DirtyChanged
        {
            // Synchronized accessors lock on the instance while subscribers are added or removed.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_dirtyEventHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_dirtyEventHandler -= value;
            }
        }

        private bool bIsDirty;
        [XmlIgnore]
        public bool IsDirty
        {
            get
            {
                return bIsDirty;
            }
        }

        public void SetDirty()
        {
            // The event is raised on every call, even when the object was already dirty.
            bIsDirty = true;
            if (m_dirtyEventHandler != null)
            {
                m_dirtyEventHandler(this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            }
        }

        public void ClearDirty()
        {
            bIsDirty = false;
            if (m_dirtyEventHandler != null)
            {
                m_dirtyEventHandler(this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            }
        }
        #endregion
    }
}
