using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A titled grid that edits a matrix of doubles, with number selectors for its rows and
    /// columns. Edits by the user raise MatrixValueChanged or MatrixDimensionsChanged; setting
    /// Matrix from code raises neither.
    /// </summary>
    public class MatrixView : UserControl
    {
        /// <summary>
        /// True while the grid is filled from code, so that its events are not passed on.
        /// </summary>
        private bool bLoading;

        /// <summary>
        /// Raised when the user edits a cell.
        /// </summary>
        public event EventHandler MatrixValueChanged;

        /// <summary>
        /// Raised when the user changes the number of rows or columns.
        /// </summary>
        public event EventHandler MatrixDimensionsChanged;

        public MatrixView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the title shown above the grid.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return lblTitle.Text; }
            set
            {
                base.Text = value;
                lblTitle.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the caption of the column count selector.
        /// </summary>
        public string ColumnText
        {
            get { return lblColumns.Text; }
            set { lblColumns.Text = value; }
        }

        /// <summary>
        /// Gets or sets whether the row count selector is shown.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowRows
        {
            get { return nudRows.Visible; }
            set
            {
                lblRows.Visible = value;
                nudRows.Visible = value;
            }
        }

        /// <summary>
        /// Gets the values in a new array, or sizes and fills the grid (null shows an empty
        /// matrix).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double[,] Matrix
        {
            get
            {
                double[,] aadMatrix = new double[gridMatrix.RowCount, gridMatrix.ColumnCount];
                for (int iRow = 0; iRow < gridMatrix.RowCount; iRow++)
                    for (int iCol = 0; iCol < gridMatrix.ColumnCount; iCol++)
                        aadMatrix[iRow, iCol] = GetValue(iRow, iCol);
                return aadMatrix;
            }
            set
            {
                if (value == null)
                    value = new double[0, 0];
                bLoading = true;
                nudRows.Value = value.GetLength(0);
                nudColumns.Value = value.GetLength(1);
                bLoading = false;
                SetDimensions(value.GetLength(0), value.GetLength(1));
                for (int iRow = 0; iRow < value.GetLength(0); iRow++)
                    for (int iCol = 0; iCol < value.GetLength(1); iCol++)
                        SetValue(iRow, iCol, value[iRow, iCol]);
            }
        }

        /// <summary>
        /// Gets the value of a cell; an empty cell counts as zero.
        /// </summary>
        protected double GetValue(int iRow, int iCol)
        {
            object value = gridMatrix[iCol, iRow].Value;
            if (value == null || value == DBNull.Value)
                return 0;
            return Convert.ToDouble(value);
        }

        /// <summary>
        /// Sets the value of a cell without raising MatrixValueChanged.
        /// </summary>
        protected void SetValue(int iRow, int iCol, double dValue)
        {
            bLoading = true;
            gridMatrix[iCol, iRow].Value = dValue;
            bLoading = false;
        }

        /// <summary>
        /// Called after the user has edited cell (iRow, iCol), before MatrixValueChanged.
        /// </summary>
        protected virtual void OnMatrixCellChanged(int iRow, int iCol)
        {
        }

        /// <summary>
        /// Gets the row count that the selectors ask for.
        /// </summary>
        protected virtual int SelectedRowCount
        {
            get { return (int)nudRows.Value; }
        }

        /// <summary>
        /// Gets the column count that the selectors ask for.
        /// </summary>
        protected int SelectedColumnCount
        {
            get { return (int)nudColumns.Value; }
        }

        /// <summary>
        /// Sizes the grid, keeping the values that still fit and filling new cells with zeros.
        /// </summary>
        private void SetDimensions(int iRows, int iCols)
        {
            bLoading = true;
            while (gridMatrix.ColumnCount > iCols)
                gridMatrix.Columns.RemoveAt(gridMatrix.ColumnCount - 1);
            while (gridMatrix.ColumnCount < iCols)
            {
                DataGridViewNumericTextBoxColumn col = new DataGridViewNumericTextBoxColumn();
                col.HeaderText = (gridMatrix.ColumnCount + 1).ToString();
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                col.Width = 60;
                gridMatrix.Columns.Add(col);
            }
            if (iCols == 0)
                iRows = 0;
            int iOldRows = gridMatrix.RowCount;
            gridMatrix.RowCount = iRows;
            for (int iRow = 0; iRow < iRows; iRow++)
            {
                gridMatrix.Rows[iRow].HeaderCell.Value = (iRow + 1).ToString();
                for (int iCol = 0; iCol < iCols; iCol++)
                {
                    if (iRow >= iOldRows || gridMatrix[iCol, iRow].Value == null)
                        gridMatrix[iCol, iRow].Value = 0.0;
                }
            }
            bLoading = false;
        }

        private void gridMatrix_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (bLoading || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            OnMatrixCellChanged(e.RowIndex, e.ColumnIndex);
            if (MatrixValueChanged != null)
                MatrixValueChanged(this, EventArgs.Empty);
        }

        private void nudDimensions_ValueChanged(object sender, EventArgs e)
        {
            if (bLoading)
                return;
            SetDimensions(SelectedRowCount, SelectedColumnCount);
            if (MatrixDimensionsChanged != null)
                MatrixDimensionsChanged(this, EventArgs.Empty);
        }

        private void gridMatrix_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Text that is not a number is refused and the cell keeps its value.
            e.Cancel = true;
            e.ThrowException = false;
        }

        #region Component Designer generated code

        private Label lblTitle;
        private FlowLayoutPanel pnlDimensions;
        private Label lblRows;
        private NumericUpDown nudRows;
        private Label lblColumns;
        private NumericUpDown nudColumns;
        private DataGridView gridMatrix;

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.pnlDimensions = new FlowLayoutPanel();
            this.lblRows = new Label();
            this.nudRows = new NumericUpDown();
            this.lblColumns = new Label();
            this.nudColumns = new NumericUpDown();
            this.gridMatrix = new DataGridView();
            this.pnlDimensions.SuspendLayout();
            ((ISupportInitialize)(this.nudRows)).BeginInit();
            ((ISupportInitialize)(this.nudColumns)).BeginInit();
            ((ISupportInitialize)(this.gridMatrix)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new Font(this.Font, FontStyle.Bold);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(400, 18);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pnlDimensions
            // 
            this.pnlDimensions.Controls.Add(this.lblRows);
            this.pnlDimensions.Controls.Add(this.nudRows);
            this.pnlDimensions.Controls.Add(this.lblColumns);
            this.pnlDimensions.Controls.Add(this.nudColumns);
            this.pnlDimensions.Dock = DockStyle.Top;
            this.pnlDimensions.Name = "pnlDimensions";
            this.pnlDimensions.Size = new Size(400, 26);
            this.pnlDimensions.TabIndex = 1;
            this.pnlDimensions.WrapContents = false;
            // 
            // lblRows
            // 
            this.lblRows.AutoSize = true;
            this.lblRows.Margin = new Padding(3, 6, 3, 0);
            this.lblRows.Name = "lblRows";
            this.lblRows.Text = "Rows";
            // 
            // nudRows
            // 
            this.nudRows.Maximum = 500;
            this.nudRows.Name = "nudRows";
            this.nudRows.Size = new Size(60, 20);
            this.nudRows.TabIndex = 0;
            this.nudRows.ValueChanged += new EventHandler(this.nudDimensions_ValueChanged);
            // 
            // lblColumns
            // 
            this.lblColumns.AutoSize = true;
            this.lblColumns.Margin = new Padding(3, 6, 3, 0);
            this.lblColumns.Name = "lblColumns";
            this.lblColumns.Text = "Columns";
            // 
            // nudColumns
            // 
            this.nudColumns.Maximum = 500;
            this.nudColumns.Name = "nudColumns";
            this.nudColumns.Size = new Size(60, 20);
            this.nudColumns.TabIndex = 1;
            this.nudColumns.ValueChanged += new EventHandler(this.nudDimensions_ValueChanged);
            // 
            // gridMatrix
            // 
            this.gridMatrix.AllowUserToAddRows = false;
            this.gridMatrix.AllowUserToDeleteRows = false;
            this.gridMatrix.AllowUserToResizeRows = false;
            this.gridMatrix.Dock = DockStyle.Fill;
            this.gridMatrix.Name = "gridMatrix";
            this.gridMatrix.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.gridMatrix.TabIndex = 2;
            this.gridMatrix.CellValueChanged += new DataGridViewCellEventHandler(this.gridMatrix_CellValueChanged);
            this.gridMatrix.DataError += new DataGridViewDataErrorEventHandler(this.gridMatrix_DataError);
            // 
            // MatrixView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gridMatrix);
            this.Controls.Add(this.pnlDimensions);
            this.Controls.Add(this.lblTitle);
            this.Name = "MatrixView";
            this.Size = new Size(400, 200);
            this.pnlDimensions.ResumeLayout(false);
            this.pnlDimensions.PerformLayout();
            ((ISupportInitialize)(this.nudRows)).EndInit();
            ((ISupportInitialize)(this.nudColumns)).EndInit();
            ((ISupportInitialize)(this.gridMatrix)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
