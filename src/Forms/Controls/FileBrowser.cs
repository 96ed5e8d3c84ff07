using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using BRASATEC.Application;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A text box holding a file name, with a button that browses for the file. The name is shown
    /// in ErrorColor, with the reason as its tooltip, while it is not valid.
    /// </summary>
    public class FileBrowser : UserControl
    {
        private string strBrowseDialogTitle = string.Empty;
        private string strFileFilter = string.Empty;
        private string strDefaultFolder = string.Empty;
        private bool bFileMustExist = true;
        private string strFileNotFoundText = string.Empty;
        private string strInvalidExtensionText = string.Empty;
        private Color clrError = Color.Red;
        private Color clrText = SystemColors.WindowText;
        private string strGlobalizationTag = string.Empty;
        private bool bIsValid;
        /// <summary>
        /// True once the user has typed into the box, until the name is handed on.
        /// </summary>
        private bool bTyped;
        /// <summary>
        /// True while FileName is set from code, so that the text change is not taken as typing.
        /// </summary>
        private bool bSetting;

        /// <summary>
        /// Raised when the user changes the file name, by browsing or by typing.
        /// </summary>
        public event FileNameChangedHandler FileNameChanged;

        public FileBrowser()
        {
            InitializeComponent();
            UpdateValidity();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the file name; setting it from code does not raise FileNameChanged.
        /// </summary>
        public string FileName
        {
            get { return txtFileName.Text; }
            set
            {
                bSetting = true;
                txtFileName.Text = value;
                bSetting = false;
                bTyped = false;
                UpdateValidity();
            }
        }

        /// <summary>
        /// Gets whether the file name is not empty, has one of FileFilter's extensions and, where
        /// FileMustExist, names an existing file.
        /// </summary>
        [Browsable(false)]
        public bool IsValid
        {
            get { return bIsValid; }
        }

        public string BrowseButtonText
        {
            get { return btBrowse.Text; }
            set { btBrowse.Text = value; }
        }

        public string BrowseDialogTitle
        {
            get { return strBrowseDialogTitle; }
            set { strBrowseDialogTitle = value; }
        }

        /// <summary>
        /// Gets or sets the filter of the browse dialog, such as "Comma-separated values
        /// (*.csv)|*.csv", whose patterns are also the valid extensions.
        /// </summary>
        public string FileFilter
        {
            get { return strFileFilter; }
            set
            {
                strFileFilter = value;
                UpdateValidity();
            }
        }

        /// <summary>
        /// Gets or sets the folder in which the browse dialog starts.
        /// </summary>
        public string DefaultFolder
        {
            get { return strDefaultFolder; }
            set { strDefaultFolder = value; }
        }

        [DefaultValue(true)]
        public bool FileMustExist
        {
            get { return bFileMustExist; }
            set
            {
                bFileMustExist = value;
                UpdateValidity();
            }
        }

        public string FileNotFoundText
        {
            get { return strFileNotFoundText; }
            set
            {
                strFileNotFoundText = value;
                UpdateValidity();
            }
        }

        public string InvalidExtensionText
        {
            get { return strInvalidExtensionText; }
            set
            {
                strInvalidExtensionText = value;
                UpdateValidity();
            }
        }

        public Color ErrorColor
        {
            get { return clrError; }
            set
            {
                clrError = value;
                UpdateValidity();
            }
        }

        public Color TextColor
        {
            get { return clrText; }
            set
            {
                clrText = value;
                UpdateValidity();
            }
        }

        /// <summary>
        /// Gets or sets whether the drop-down arrow beside the button, which opens the
        /// ContextMenuStrip, is shown.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowContextMenuSplit
        {
            get { return btMenu.Visible; }
            set { btMenu.Visible = value; }
        }

        /// <summary>
        /// Gets or sets the tag under which the host finds the translations of this control.
        /// </summary>
        public string GlobalizationTag
        {
            get { return strGlobalizationTag; }
            set { strGlobalizationTag = value; }
        }

        #endregion

        /// <summary>
        /// Lets the user pick the file in an open file dialog; the picked file becomes FileName.
        /// </summary>
        public void Browse()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = strBrowseDialogTitle;
                dlg.Filter = strFileFilter;
                dlg.InitialDirectory = strDefaultFolder;
                dlg.CheckFileExists = bFileMustExist;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.FileName = dlg.FileName;
                    if (FileNameChanged != null)
                        FileNameChanged(this.FileName);
                }
            }
        }

        /// <summary>
        /// Works out IsValid and shows the name's color and reason to match.
        /// </summary>
        private void UpdateValidity()
        {
            string strFile = txtFileName.Text.Trim();
            string strReason = null;
            if (strFile.Length > 0 && !HasFilterExtension(strFile))
                strReason = strInvalidExtensionText;
            else if (strFile.Length == 0 || (bFileMustExist && !File.Exists(strFile)))
                strReason = strFileNotFoundText;

            bIsValid = (strReason == null);
            txtFileName.ForeColor = bIsValid ? clrText : clrError;
            toolTip.SetToolTip(txtFileName, strReason);
        }

        /// <summary>
        /// Checks the file's extension against the patterns of FileFilter, which stand after every
        /// second '|' and are separated by ';'.
        /// </summary>
        private bool HasFilterExtension(string strFile)
        {
            string[] astrPieces = strFileFilter.Split('|');
            for (int i = 1; i < astrPieces.Length; i += 2)
            {
                foreach (string strPattern in astrPieces[i].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string strExtension = strPattern.Trim().TrimStart('*');
                    if (strExtension == ".*" || strFile.EndsWith(strExtension, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Hands on a name that the user has typed.
        /// </summary>
        private void CommitTypedName()
        {
            if (!bTyped)
                return;
            bTyped = false;
            if (FileNameChanged != null)
                FileNameChanged(this.FileName);
        }

        private void txtFileName_TextChanged(object sender, EventArgs e)
        {
            if (!bSetting)
                bTyped = true;
            UpdateValidity();
        }

        private void txtFileName_Leave(object sender, EventArgs e)
        {
            CommitTypedName();
        }

        private void txtFileName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                CommitTypedName();
                e.Handled = true;
            }
        }

        private void btBrowse_Click(object sender, EventArgs e)
        {
            Browse();
        }

        private void btMenu_Click(object sender, EventArgs e)
        {
            if (this.ContextMenuStrip != null)
                this.ContextMenuStrip.Show(btMenu, new Point(0, btMenu.Height));
        }

        #region Component Designer generated code

        private IContainer components = null;
        private TextBox txtFileName;
        private Button btBrowse;
        private Button btMenu;
        private ToolTip toolTip;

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
            this.txtFileName = new TextBox();
            this.btBrowse = new Button();
            this.btMenu = new Button();
            this.toolTip = new ToolTip(this.components);
            this.SuspendLayout();
            // 
            // txtFileName
            // 
            this.txtFileName.Dock = DockStyle.Fill;
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.TabIndex = 0;
            this.txtFileName.TextChanged += new EventHandler(this.txtFileName_TextChanged);
            this.txtFileName.Leave += new EventHandler(this.txtFileName_Leave);
            this.txtFileName.KeyDown += new KeyEventHandler(this.txtFileName_KeyDown);
            // 
            // btBrowse
            // 
            this.btBrowse.Dock = DockStyle.Right;
            this.btBrowse.Name = "btBrowse";
            this.btBrowse.Size = new Size(75, 20);
            this.btBrowse.TabIndex = 1;
            this.btBrowse.Text = "Browse...";
            this.btBrowse.UseVisualStyleBackColor = true;
            this.btBrowse.Click += new EventHandler(this.btBrowse_Click);
            // 
            // btMenu
            // 
            this.btMenu.Dock = DockStyle.Right;
            this.btMenu.Name = "btMenu";
            this.btMenu.Size = new Size(16, 20);
            this.btMenu.TabIndex = 2;
            this.btMenu.Text = "\u25BE";
            this.btMenu.UseVisualStyleBackColor = true;
            this.btMenu.Visible = false;
            this.btMenu.Click += new EventHandler(this.btMenu_Click);
            // 
            // FileBrowser
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.btBrowse);
            this.Controls.Add(this.btMenu);
            // Under Mono a button shows its text only from 22 px high.
            this.MinimumSize = new Size(0, 22);
            this.Name = "FileBrowser";
            this.Size = new Size(400, 22);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
