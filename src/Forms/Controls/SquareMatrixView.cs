using System.ComponentModel;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A MatrixView for a square matrix, with one size selector; where IsSymmetric, an edit of
    /// cell (i, j) also writes cell (j, i).
    /// </summary>
    public class SquareMatrixView : MatrixView
    {
        private bool bIsSymmetric;

        public SquareMatrixView() : base()
        {
            this.ShowRows = false;
            this.VariableText = "Variables";
        }

        /// <summary>
        /// Gets or sets the caption of the size selector.
        /// </summary>
        public string VariableText
        {
            get { return this.ColumnText; }
            set { this.ColumnText = value; }
        }

        /// <summary>
        /// Gets or sets whether an edit of cell (i, j) also writes cell (j, i).
        /// </summary>
        [DefaultValue(false)]
        public bool IsSymmetric
        {
            get { return bIsSymmetric; }
            set { bIsSymmetric = value; }
        }

        /// <summary>
        /// The one size selector sets the rows as well as the columns.
        /// </summary>
        protected override int SelectedRowCount
        {
            get { return this.SelectedColumnCount; }
        }

        protected override void OnMatrixCellChanged(int iRow, int iCol)
        {
            if (bIsSymmetric && iRow != iCol)
                this.SetValue(iCol, iRow, this.GetValue(iRow, iCol));
        }
    }
}
