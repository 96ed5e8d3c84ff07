/*
 * Edits the respondent filters held by an IRespondentFilterInfo in a grid whose rows hold a
 * variable index, a comparator, a value and a delete link. Setting RespondentFilterInfo rebuilds
 * the grid through LoadFilterInfo, which shows each stored filter plus one blank row for a new
 * one. Edits are committed as soon as a cell becomes dirty, and CellValueChanged writes the whole
 * row back, either updating a stored filter or appending a new one. Deleting removes the filter
 * and reloads the grid, and the bLoading flag keeps these reloads from being written back as
 * edits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRASATEC.Data;

namespace BRASATEC.Forms.Controls
{
    public class RespondentFilterView : UserControl
    {
        private IRespondentFilterInfo IRespFilters;
        private bool bLoading;

        public IRespondentFilterInfo RespondentFilterInfo
        {
            set
            {
                IRespFilters = value;
                LoadFilterInfo();
            }
        }

        public bool ReadOnly
        {
            get { return gridFilters.ReadOnly; }
            set { gridFilters.ReadOnly = value; }
        }

        public RespondentFilterView()
        {
            InitializeComponent();
        }

        private void LoadFilterInfo()
        {
            bLoading = true;
            DataGridViewComboBoxColumn col = gridFilters.Columns[1] as DataGridViewComboBoxColumn;
            // The operator column's choices are set up from the RespondentFilterComparator values
            // on every load, before any comparator is written into its cells.
            DataGridViewComboBoxHelper<RespondentFilterComparator>.CreateHelpers(ref col, EnumHelper.GetValuesArray<RespondentFilterComparator>());

            int iCount = IRespFilters.GetRespondentFilterCount();

            // The grid gets one row more than the stored filters, for a blank entry row. With 2
            // filters the grid has 3 rows: rows 0 and 1 are filled and row 2 is empty.
            gridFilters.RowCount = iCount+1;

            if (iCount > 0)
            {
                for (int i = 0; i < iCount; i++)
                {
                    int iIndex = 0;
                    RespondentFilterComparator comp = RespondentFilterComparator.Equal;
                    double dblVal = 0;
                    IRespFilters.GetRespondentFilter(i, ref iIndex, ref comp, ref dblVal);

                    // -1 and NaN are the markers CellValueChanged stores for an empty cell, so
                    // such cells are blanked instead of showing the marker or a reused row's value.
                    if (iIndex != -1)
                        gridFilters[0, i].Value = iIndex;
                    else
                        gridFilters[0, i].Value = null;
                    gridFilters[1, i].Value = comp;
                    if (!double.IsNaN(dblVal))
                        gridFilters[2, i].Value = dblVal;
                    else
                        gridFilters[2, i].Value = null;
                }
            }
            bLoading = false;
        }

        private void gridFilters_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (bLoading)
                return;

            int iRowIndex = e.RowIndex;
            // A row index of -1 means the header.
            if (iRowIndex != -1 && iRowIndex < gridFilters.RowCount - 1) // don't process action on the blank row.
            {
                int iIndex = -1;
                if (gridFilters[0, iRowIndex].Value != null)
                    iIndex = Convert.ToInt32(gridFilters[0, iRowIndex].Value);

                // An empty operator cell is stored as Equal.
                RespondentFilterComparator comp = RespondentFilterComparator.Equal;
                if (gridFilters[1, iRowIndex].Value != null)
                    comp = (RespondentFilterComparator)gridFilters[1, iRowIndex].Value;

                double dblVal = double.NaN;
                if (gridFilters[2, iRowIndex].Value != null)
                    dblVal = Convert.ToDouble(gridFilters[2, iRowIndex].Value);

                // Rows below the stored count update that filter in place. Any other non-blank row
                // is new and is appended, so grid row order must match stored order.
                if (iRowIndex < IRespFilters.GetRespondentFilterCount())
                    IRespFilters.SetRespondentFilter(iRowIndex, iIndex, comp, dblVal);
                else
                    IRespFilters.AddRespondentFilter(iIndex, comp, dblVal);
            }
        }

        private void gridFilters_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Committing on every dirty change writes a combo box choice back at once instead of
            // waiting until the user leaves the cell.
            gridFilters.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void gridFilters_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Cell values that fail to convert or format do not throw out of the grid.
            e.ThrowException = false;
        }

        private void gridFilters_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 3 is the delete link, and a negative row index is the header.
            if (e.ColumnIndex == 3 && e.RowIndex >= 0)
            {
                // A row past the stored filters can only be the placeholder.
                if (e.RowIndex >= IRespFilters.GetRespondentFilterCount())
                {
                    MessageBox.Show("The new filter row cannot be removed.", "Remove Respondent Filter",
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                
                if (MessageBox.Show("This will remove the selected filter.  Are you sure?", "Remove Respondent Filter",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;

                IRespFilters.RemoveRespondentFilter(e.RowIndex);
                // Reloading rebuilds every row, so each later row moves up one and grid indices
                // again match the stored filter indices.
                LoadFilterInfo();
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private DataGridView gridFilters;
        private DataGridViewNumericTextBoxColumn colVariable;
        private DataGridViewComboBoxColumn colOperator;
        private DataGridViewNumericTextBoxColumn colValue;
        private DataGridViewLinkColumn colDelete;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DataGridViewCellStyle styleVariable = new DataGridViewCellStyle();
            DataGridViewCellStyle styleOperator = new DataGridViewCellStyle();
            DataGridViewCellStyle styleValue = new DataGridViewCellStyle();
            DataGridViewCellStyle styleDelete = new DataGridViewCellStyle();
            this.gridFilters = new DataGridView();
            this.colVariable = new DataGridViewNumericTextBoxColumn();
            this.colOperator = new DataGridViewComboBoxColumn();
            this.colValue = new DataGridViewNumericTextBoxColumn();
            this.colDelete = new DataGridViewLinkColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridFilters)).BeginInit();
            this.SuspendLayout();
            // 
            // gridFilters
            // 
            this.gridFilters.AllowUserToResizeRows = false;
            this.gridFilters.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            this.gridFilters.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridFilters.Columns.AddRange(new DataGridViewColumn[] {
            this.colVariable,
            this.colOperator,
            this.colValue,
            this.colDelete});
            this.gridFilters.Dock = DockStyle.Fill;
            this.gridFilters.EnableHeadersVisualStyles = false;
            this.gridFilters.GridColor = System.Drawing.SystemColors.Control;
            this.gridFilters.Location = new System.Drawing.Point(0, 0);
            this.gridFilters.Name = "gridFilters";
            this.gridFilters.ShowEditingIcon = false;
            this.gridFilters.Size = new System.Drawing.Size(400, 200);
            this.gridFilters.TabIndex = 0;
            this.gridFilters.CellValueChanged += new DataGridViewCellEventHandler(this.gridFilters_CellValueChanged);
            this.gridFilters.CurrentCellDirtyStateChanged += new EventHandler(this.gridFilters_CurrentCellDirtyStateChanged);
            this.gridFilters.DataError += new DataGridViewDataErrorEventHandler(this.gridFilters_DataError);
            this.gridFilters.CellContentClick += new DataGridViewCellEventHandler(this.gridFilters_CellContentClick);
            // 
            // colVariable
            // 
            this.colVariable.AllowDecimal = false;
            this.colVariable.AllowNegative = false;
            styleVariable.Alignment = DataGridViewContentAlignment.MiddleRight;
            styleVariable.Format = "N0";
            styleVariable.NullValue = null;
            styleVariable.WrapMode = DataGridViewTriState.False;
            this.colVariable.DefaultCellStyle = styleVariable;
            this.colVariable.FillWeight = 1F;
            this.colVariable.HeaderText = "Variable";
            this.colVariable.Locale = new System.Globalization.CultureInfo("en-US");
            this.colVariable.Name = "colVariable";
            this.colVariable.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colOperator
            // 
            styleOperator.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colOperator.DefaultCellStyle = styleOperator;
            this.colOperator.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colOperator.FlatStyle = FlatStyle.Flat;
            this.colOperator.HeaderText = "Operator";
            this.colOperator.Items.AddRange(new object[] {
            "=",
            "!=",
            ">",
            "<",
            ">=",
            "<="});
            this.colOperator.Name = "colOperator";
            this.colOperator.Width = 70;
            // 
            // colValue
            // 
            styleValue.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.colValue.DefaultCellStyle = styleValue;
            this.colValue.FillWeight = 1F;
            this.colValue.HeaderText = "Value";
            this.colValue.Locale = new System.Globalization.CultureInfo("en-US");
            this.colValue.Name = "colValue";
            // 
            // colDelete
            // 
            styleDelete.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colDelete.DefaultCellStyle = styleDelete;
            this.colDelete.HeaderText = "";
            this.colDelete.Name = "colDelete";
            this.colDelete.Text = "delete";
            this.colDelete.UseColumnTextForLinkValue = true;
            this.colDelete.Width = 60;
            // 
            // RespondentFilterView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gridFilters);
            this.Name = "RespondentFilterView";
            this.Size = new System.Drawing.Size(400, 200);
            ((System.ComponentModel.ISupportInitialize)(this.gridFilters)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
