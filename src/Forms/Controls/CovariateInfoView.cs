/*
 * A grid control lists the covariates supplied by an IAlphaMatrixInfo, one row per covariate, with
 * include flag, label, type and category count. Setting AlphaMatrixInfo or calling RefreshDisplay
 * fills the rows through LoadInfo. Each user edit sends the whole row back through SetCovariate,
 * keyed by row index. The bLoading flag stops that write-back while LoadInfo fills cells. The
 * refresh link raises RefreshCovariates before reloading, so a handler can supply newer
 * information first.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BRASATEC.Data.HierarchicalBayes;
using BRASATEC.Forms;

#endregion

namespace BRASATEC.Forms.Controls
{
	/// <summary> Wrapper class around CovariateInfoView.
	/// 
	/// this control displays the variable information for a covariate file loaded from
	/// a HB analysis. This allows the user to set which covariates are included, the label of each variable
	/// and the variable types/number of categories per variable
	/// </summary>
	public class CovariateInfoView : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStripCovariates;
		private System.Windows.Forms.ToolStripLabel toolStripLabelRefresh;
		private DataGridView gridCovariates;
		private System.Windows.Forms.DataGridViewCheckBoxColumn colInclude;
		private System.Windows.Forms.DataGridViewTextBoxColumn colLabel;
		private System.Windows.Forms.DataGridViewComboBoxColumn colType;
		private DataGridViewNumericTextBoxColumn colCategories;

		/// <summary>
		/// Both the source of the displayed rows and the target of every edit; row i maps to
		/// covariate i.
		/// </summary>
		private IAlphaMatrixInfo IAlphaMatrix;
		/// <summary>
		/// True only while LoadInfo writes cells, so the CellValueChanged events those writes raise
		/// are not sent back as edits.
		/// </summary>
		private bool bLoading;

		/// <summary> Notification that the CovariateInfoView need to updates it display to reflect what
		/// user has set. Handler should send this control the covariate information with the
		/// AlphaMatrixInfo property.
		/// </summary>
		/// <seealso cref="AlphaMatrixInfo">
		/// </seealso>
		public event EventHandler RefreshCovariates;

		//<summary>Set the covariate information that displayed.</summary>
		public IAlphaMatrixInfo AlphaMatrixInfo
		{
			// There is no getter; assigning reloads the grid at once.
			set
			{
				IAlphaMatrix = value;
				LoadInfo();
			}

		}
		/// <summary>
		/// <para>Makes grid to be read-only when true, normal when false.</para>
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return gridCovariates.ReadOnly;
			}
			set
			{
				gridCovariates.ReadOnly = value;
			}
		}

		public CovariateInfoView()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Column order set here (0 Include, 1 Label, 2 Type, 3 Categories) is the index layout
		/// LoadInfo and the change handler rely on.
		/// </summary>
		private void InitializeComponent()
		{
			this.toolStripCovariates = new System.Windows.Forms.ToolStrip();
			this.toolStripLabelRefresh = new System.Windows.Forms.ToolStripLabel();
			this.gridCovariates = new DataGridView();
			this.colInclude = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.colLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colType = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.colCategories = new DataGridViewNumericTextBoxColumn();
			this.toolStripCovariates.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridCovariates)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStripCovariates
			// 
			this.toolStripCovariates.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripCovariates.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripLabelRefresh});
			this.toolStripCovariates.Location = new System.Drawing.Point(0, 0);
			this.toolStripCovariates.Name = "toolStripCovariates";
			this.toolStripCovariates.Size = new System.Drawing.Size(400, 25);
			this.toolStripCovariates.TabIndex = 0;
			this.toolStripCovariates.Text = "toolStrip1";
			// 
			// toolStripLabelRefresh
			// 
			this.toolStripLabelRefresh.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripLabelRefresh.IsLink = true;
			this.toolStripLabelRefresh.Name = "toolStripLabelRefresh";
			this.toolStripLabelRefresh.Size = new System.Drawing.Size(67, 22);
			this.toolStripLabelRefresh.Text = "Refresh List";
			this.toolStripLabelRefresh.Click += new System.EventHandler(this.toolStripLabelRefresh_Click);
			// 
			// gridCovariates
			// 
			this.gridCovariates.AllowUserToAddRows = false;
			this.gridCovariates.AllowUserToDeleteRows = false;
			this.gridCovariates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridCovariates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.colInclude,
				this.colLabel,
				this.colType,
				this.colCategories});
			this.gridCovariates.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridCovariates.Location = new System.Drawing.Point(0, 25);
			this.gridCovariates.Name = "gridCovariates";
			this.gridCovariates.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			this.gridCovariates.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
			this.gridCovariates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.gridCovariates.ShowEditingIcon = false;
			this.gridCovariates.Size = new System.Drawing.Size(400, 275);
			this.gridCovariates.TabIndex = 1;
			this.gridCovariates.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridCovariates_CellValueChanged);
			this.gridCovariates.CurrentCellDirtyStateChanged += new System.EventHandler(this.gridCovariates_CurrentCellDirtyStateChanged);
			// 
			// colInclude
			// 
			this.colInclude.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.colInclude.HeaderText = "Include";
			this.colInclude.Name = "colInclude";
			this.colInclude.Width = 48;
			// 
			// colLabel
			// 
			this.colLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colLabel.HeaderText = "Label";
			this.colLabel.Name = "colLabel";
			// 
			// colType
			// 
			this.colType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.colType.HeaderText = "Type";
			this.colType.Items.AddRange(new object[] {
				"Categorical",
				"Continuous"});
			this.colType.Name = "colType";
			this.colType.Width = 90;
			// 
			// colCategories
			// 
			this.colCategories.AllowDecimal = false;
			this.colCategories.AllowNegative = false;
			this.colCategories.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.colCategories.FillWeight = 1F;
			this.colCategories.HeaderText = "Categories";
			this.colCategories.Name = "colCategories";
			this.colCategories.Width = 82;
			// 
			// CovariateInfoView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridCovariates);
			this.Controls.Add(this.toolStripCovariates);
			this.Name = "CovariateInfoView";
			this.Size = new System.Drawing.Size(400, 300);
			this.toolStripCovariates.ResumeLayout(false);
			this.toolStripCovariates.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridCovariates)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		/// <summary>Loads the covariate info after it has been set with AlphaMatrixInfo</summary>
		private void LoadInfo()
		{
			// In the designer there is no data source, so nothing is loaded.
			if (!this.DesignMode)
			{
				if (IAlphaMatrix != null)
				{
					// The Type column gets all CovariateTypes values before any row is filled,
					// since rows store enum values in it and the change handler casts them back.
					DataGridViewComboBoxColumn comboColumn = gridCovariates.Columns[2] as DataGridViewComboBoxColumn;
					DataGridViewComboBoxHelper<CovariateTypes>.CreateHelpers(
						ref comboColumn,
						EnumHelper.GetValuesArray<CovariateTypes>());

					// A null result leaves the grid as it was.
					CovariateVariableInfo[] covInfo = IAlphaMatrix.GetCovariates();
					if (covInfo != null)
					{
						// Set before RowCount, because resizing and the cell assignments below
						// raise CellValueChanged.
						bLoading = true;
						// Three covariates give rows 0 to 2, and each row index is the index later
						// passed to SetCovariate.
						gridCovariates.RowCount = covInfo.Length;
						for (int i = 0; i < covInfo.Length; i++)
						{
							gridCovariates[0, i].Value = covInfo[i].Include;
							gridCovariates[1, i].Value = covInfo[i].Label;
							gridCovariates[2, i].Value = covInfo[i].Type;
							gridCovariates[3, i].Value = covInfo[i].NumCategories;
							// Continuous covariates have no categories, so the count cell is
							// greyed and locked; a reused row's cell is unlocked for the others.
							if (covInfo[i].Type == CovariateTypes.Continuous)
							{
								gridCovariates[3, i].Style.BackColor = System.Drawing.SystemColors.Control;
								gridCovariates[3, i].Style.ForeColor = System.Drawing.SystemColors.ControlDark;
								gridCovariates[3, i].Style.SelectionBackColor = System.Drawing.SystemColors.ControlDark;
								gridCovariates[3, i].Style.SelectionForeColor = System.Drawing.SystemColors.ControlDarkDark;
								gridCovariates[3, i].ReadOnly = true;
							}
							else
							{
								gridCovariates[3, i].Style.BackColor = gridCovariates[1, i].Style.BackColor;
								gridCovariates[3, i].Style.ForeColor = gridCovariates[1, i].Style.ForeColor;
								gridCovariates[3, i].Style.SelectionBackColor = gridCovariates[1, i].Style.SelectionBackColor;
								gridCovariates[3, i].Style.SelectionForeColor = gridCovariates[1, i].Style.SelectionForeColor;
								gridCovariates[3, i].ReadOnly = false;
							}
						}
						bLoading = false;
					}
				}
			}
		}

		/// <summary>Refreshes display of IAlphaMatrix covariates.</summary>
		public void RefreshDisplay()
		{
			// Reloads from the stored info without raising RefreshCovariates.
			LoadInfo();
		}

		#region Event Handlers
		private void toolStripLabelRefresh_Click(object sender, EventArgs e)
		{
			// A handler may assign AlphaMatrixInfo, which loads immediately; the following
			// LoadInfo then loads the stored info again.
			if (RefreshCovariates != null)
				RefreshCovariates(this, EventArgs.Empty);
			LoadInfo();
		}

		#region GRID EVENT HANDLERS
		private void gridCovariates_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// Row -1 is the header, and changes made during loading are not user edits.
			if (e.RowIndex == -1 || bLoading)
				return;

			int iRow = e.RowIndex;
			// All four cells are read, so a change to any one cell resends the complete row.
			bool bInclude = (Boolean)gridCovariates[0, iRow].Value;
			string sLabel = (string)gridCovariates[1, iRow].Value;
			CovariateTypes type = (CovariateTypes)gridCovariates[2, iRow].Value;
			// Convert.ToInt32 turns a null cell into 0.
			int iCategories = Convert.ToInt32(gridCovariates[3, iRow].Value);

			IAlphaMatrix.SetCovariate(iRow, bInclude, sLabel, type, iCategories);

			// Only a Type change restyles the Categories cell, repeating the rule LoadInfo applies
			// when loading.
			if (e.ColumnIndex == 2)
			{
				if (type == CovariateTypes.Continuous)
				{
					gridCovariates[3, e.RowIndex].Style.BackColor = System.Drawing.SystemColors.Control;
					gridCovariates[3, e.RowIndex].Style.ForeColor = System.Drawing.SystemColors.ControlDark;
					gridCovariates[3, e.RowIndex].Style.SelectionBackColor = System.Drawing.SystemColors.ControlDark;
					gridCovariates[3, e.RowIndex].Style.SelectionForeColor = System.Drawing.SystemColors.ControlDarkDark;
					gridCovariates[3, e.RowIndex].ReadOnly = true;
				}
				else
				{
					gridCovariates[3, e.RowIndex].Style.BackColor = gridCovariates[1, e.RowIndex].Style.BackColor;
					gridCovariates[3, e.RowIndex].Style.ForeColor = gridCovariates[1, e.RowIndex].Style.ForeColor;
					gridCovariates[3, e.RowIndex].Style.SelectionBackColor = gridCovariates[1, e.RowIndex].Style.SelectionBackColor;
					gridCovariates[3, e.RowIndex].Style.SelectionForeColor = gridCovariates[1, e.RowIndex].Style.SelectionForeColor;
					gridCovariates[3, e.RowIndex].ReadOnly = false;
				}
			}
		}
		private void gridCovariates_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// Check box and combo box cells otherwise commit only when focus leaves the cell;
			// committing here makes CellValueChanged fire as soon as the value is picked.
			gridCovariates.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}
		#endregion GRID EVENT HANDLERS

		#endregion Event Handlers

	}
}
