/*
 * Shows and edits a symmetric prior covariance matrix kept by an IPriorCovarianceMatrixInfo.
 * Assigning PriorCovarianceMatrixInfo stores the object, hooks the change events and loads its
 * matrix into the view. Any later value or dimension edit writes the whole matrix back through
 * SetPriorCovarianceMatrix.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using BRASATEC.Data.HierarchicalBayes;


namespace BRASATEC.Forms.Controls
{
    public class PriorCovarianceMatrixView : SquareMatrixView
    {
        private IPriorCovarianceMatrixInfo IMatrixInfo;
        public IPriorCovarianceMatrixInfo PriorCovarianceMatrixInfo
        {
            set
            {
                IMatrixInfo = value;

                // Handlers are attached only once an info object exists, because they call methods
                // on it.
                this.MatrixValueChanged += new System.EventHandler(this.PriorCovarianceMatrixView_MatrixValueChanged);
                this.MatrixDimensionsChanged += new System.EventHandler(this.PriorCovarianceMatrixView_MatrixDimensionsChanged);

                LoadMatrix();
            }
        }

        public PriorCovarianceMatrixView()
        {
            InitializeComponent();

            this.IsSymmetric = true;
        }

        private void LoadMatrix()
        {
            // Skipped in the designer, where no info object is assigned.
            if (!this.DesignMode)
            {
                this.Matrix = IMatrixInfo.GetPriorCovarianceMatrix();
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // designer-generated
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "PriorCovarianceMatrixView";
            this.Text = "Prior Covariance Matrix";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #region event handlers
        private void PriorCovarianceMatrixView_MatrixDimensionsChanged(object sender, System.EventArgs e)
        {
            // Resizing sends the matrix with its new shape back to the info object.
            IMatrixInfo.SetPriorCovarianceMatrix(this.Matrix);
        }
        private void PriorCovarianceMatrixView_MatrixValueChanged(object sender, System.EventArgs e)
        {
            IMatrixInfo.SetPriorCovarianceMatrix(this.Matrix);
        }
        #endregion
    }
}
