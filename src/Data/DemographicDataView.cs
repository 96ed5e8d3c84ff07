/*
 * Lets the user pick and edit the demographic CSV file path stored in an IDemographicData object.
 * Setting DemographicDataInfo stores the object and loads its path into the file browser. Later
 * name changes in the browser are written back with SetDemographicFile and then raised as
 * DemographicFileChanged. The View/Edit menu entry follows the browser's IsValid, and clicking it
 * raises EditDemographicFile for a listener to open the file. DemographicDataInfo must be set
 * before the browser reports a name change, because the handler uses the stored object without a
 * null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Data
{
    public class DemographicDataView : UserControl
    {
        public IDemographicData DemographicDataInfo
        {
            set
            {
                IDemoInfo = value;
                LoadInfo();
            }
        }
        IDemographicData IDemoInfo;

        public DemographicDataView()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which sets the filter to an empty string, so the CSV
            // filter is the one that stays.
            browserDemographicFile.FileFilter = BRASATEC.Data.IO.CSVFile.FileFilter;
        }

        public delegate void DemographicFileChangedHandler(string strFile);
        public event DemographicFileChangedHandler DemographicFileChanged;

        public delegate void EditDemographicFileHandler(string strFile);
        public event EditDemographicFileHandler EditDemographicFile;

        private void LoadInfo()
        {
            // Skipped in design mode so the designer never reads through the data object.
            if (this.DesignMode)
                return;

            browserDemographicFile.FileName = IDemoInfo.GetDemographicFile();
            menuActionEdit.Enabled = browserDemographicFile.IsValid;
        }

        private void browserDemographicFile_FileNameChanged(string strFileName)
        {
            IDemoInfo.SetDemographicFile(strFileName);

            if (DemographicFileChanged != null)
                DemographicFileChanged(strFileName);

            menuActionEdit.Enabled = browserDemographicFile.IsValid;
        }

        private void menuActionBrowse_Click(object sender, EventArgs e)
        {
            browserDemographicFile.Browse();
        }

        private void menuActionEdit_Click(object sender, EventArgs e)
        {
            string strFile = browserDemographicFile.FileName;

            // Checks again at click time: an empty name stops before File.Exists, and a file
            // removed since the menu was enabled raises nothing.
            if (strFile.Length > 0 && System.IO.File.Exists(strFile) && EditDemographicFile != null)
                EditDemographicFile(strFile);
        }

        #region Component Designer generated code

        private IContainer components = null;
        private Label lblDescription;
        private BRASATEC.Forms.Controls.FileBrowser browserDemographicFile;
        private ContextMenuStrip menuActions;
        private ToolStripMenuItem menuActionBrowse;
        private ToolStripMenuItem menuActionEdit;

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
            this.components = new Container();
            this.lblDescription = new Label();
            this.browserDemographicFile = new BRASATEC.Forms.Controls.FileBrowser();
            this.menuActions = new ContextMenuStrip(this.components);
            this.menuActionBrowse = new ToolStripMenuItem();
            this.menuActionEdit = new ToolStripMenuItem();
            this.menuActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.lblDescription.Location = new Point(3, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(494, 34);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "Demographic data files can be used for respondent filtering or covariate estimation.  The file should be in CSV format, with respondent number in the first column.  A row of labels is allowed.";
            // 
            // browserDemographicFile
            // 
            this.browserDemographicFile.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.browserDemographicFile.BrowseButtonText = "Browse...";
            this.browserDemographicFile.BrowseDialogTitle = "";
            this.browserDemographicFile.ContextMenuStrip = this.menuActions;
            this.browserDemographicFile.DefaultFolder = "";
            this.browserDemographicFile.ErrorColor = Color.Red;
            this.browserDemographicFile.FileFilter = "";
            this.browserDemographicFile.FileMustExist = true;
            this.browserDemographicFile.FileName = "";
            this.browserDemographicFile.FileNotFoundText = "The file does not exist.";
            this.browserDemographicFile.GlobalizationTag = "tagFileBrowser";
            this.browserDemographicFile.InvalidExtensionText = "The file does not have a correct extension.";
            this.browserDemographicFile.Location = new Point(0, 37);
            this.browserDemographicFile.Name = "browserDemographicFile";
            this.browserDemographicFile.ShowContextMenuSplit = true;
            this.browserDemographicFile.Size = new Size(500, 20);
            this.browserDemographicFile.TabIndex = 1;
            this.browserDemographicFile.TextColor = SystemColors.WindowText;
            this.browserDemographicFile.FileNameChanged += new BRASATEC.Application.FileNameChangedHandler(this.browserDemographicFile_FileNameChanged);
            // 
            // menuActions
            // 
            this.menuActions.Items.AddRange(new ToolStripItem[] {
            this.menuActionBrowse,
            this.menuActionEdit});
            this.menuActions.Name = "menuActions";
            this.menuActions.Size = new Size(134, 48);
            // 
            // menuActionBrowse
            // 
            this.menuActionBrowse.Name = "menuActionBrowse";
            this.menuActionBrowse.Size = new Size(152, 22);
            this.menuActionBrowse.Text = "&Browse...";
            this.menuActionBrowse.Click += new EventHandler(this.menuActionBrowse_Click);
            // 
            // menuActionEdit
            // 
            this.menuActionEdit.Name = "menuActionEdit";
            this.menuActionEdit.Size = new Size(152, 22);
            this.menuActionEdit.Text = "View/Edit...";
            this.menuActionEdit.Click += new EventHandler(this.menuActionEdit_Click);
            // 
            // DemographicDataView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.browserDemographicFile);
            this.Controls.Add(this.lblDescription);
            this.Name = "DemographicDataView";
            this.Size = new Size(500, 90);
            this.menuActions.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
