/*
 * A sizable dialog around PriorCovarianceMatrixView. The assigned matrix info is passed straight
 * to the view, a blue label reports the parameter count, and OK and Cancel close the form with the
 * matching DialogResult. KeyPreview lets the form see F1 from any child control and raise
 * OnlineHelpRequested.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRASATEC.Data.HierarchicalBayes;

namespace BRASATEC.Forms
{
    public class PriorCovarianceMatrixForm : Form
    {
        public IPriorCovarianceMatrixInfo PriorCovarianceMatrixInfo
        {
            set { viewPriorCovarianceMatrix.PriorCovarianceMatrixInfo = value; }
        }

        [Browsable(false)]
        public int NumParameters
        {
            // Write-only: setting 12 shows 'Currently 12 parameters to estimate', replacing the
            // designer's placeholder text.
            set { lblParameterHelp.Text = string.Format("Currently {0} parameters to estimate", value); }
        }

        public bool ShowParameterHelp
        {
            get { return lblParameterHelp.Visible; }
            set { lblParameterHelp.Visible = value; }
        }

        public PriorCovarianceMatrixForm()
        {
            InitializeComponent();
        }

        public event EventHandler OnlineHelpRequested;

        private void FormEditPriorCovarianceMatrix_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                if (OnlineHelpRequested != null)
                    OnlineHelpRequested(this, EventArgs.Empty);
                // The key is marked handled whether or not anyone subscribes.
                e.Handled = true;
            }
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private BRASATEC.Forms.Controls.PriorCovarianceMatrixView viewPriorCovarianceMatrix;
        private Label lblParameterHelp;
        private Button btCancel;
        private Button btOK;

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
            this.viewPriorCovarianceMatrix = new BRASATEC.Forms.Controls.PriorCovarianceMatrixView();
            this.lblParameterHelp = new Label();
            this.btCancel = new Button();
            this.btOK = new Button();
            this.SuspendLayout();
            // 
            // viewPriorCovarianceMatrix
            // 
            this.viewPriorCovarianceMatrix.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.viewPriorCovarianceMatrix.Location = new System.Drawing.Point(12, 12);
            this.viewPriorCovarianceMatrix.Name = "viewPriorCovarianceMatrix";
            this.viewPriorCovarianceMatrix.Size = new System.Drawing.Size(600, 394);
            this.viewPriorCovarianceMatrix.TabIndex = 8;
            this.viewPriorCovarianceMatrix.Text = "priorCovarianceMatrixView1";
            // 
            // lblParameterHelp
            // 
            this.lblParameterHelp.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.lblParameterHelp.AutoSize = true;
            this.lblParameterHelp.ForeColor = System.Drawing.Color.Blue;
            this.lblParameterHelp.Location = new System.Drawing.Point(12, 417);
            this.lblParameterHelp.Name = "lblParameterHelp";
            this.lblParameterHelp.Size = new System.Drawing.Size(178, 13);
            this.lblParameterHelp.TabIndex = 7;
            this.lblParameterHelp.Text = "Currently 100 parameters to estimate";
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(528, 412);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 6;
            this.btCancel.Text = "Cancel";
            // 
            // btOK
            // 
            this.btOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btOK.DialogResult = DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(448, 412);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(72, 23);
            this.btOK.TabIndex = 5;
            this.btOK.Text = "OK";
            // 
            // PriorCovarianceMatrixForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(624, 446);
            this.Controls.Add(this.viewPriorCovarianceMatrix);
            this.Controls.Add(this.lblParameterHelp);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "PriorCovarianceMatrixForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Prior Covariance Matrix";
            this.KeyUp += new KeyEventHandler(this.FormEditPriorCovarianceMatrix_KeyUp);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
