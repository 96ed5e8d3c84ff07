/*
 * Dialog that hosts a RespondentFilterView for editing respondent filters, with a description
 * label and a Close button that returns OK. The interface assigned to RespondentFilterInfo goes to
 * the view, and an F1 press is passed on to callers as OnlineHelpRequested.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Data;

namespace BRASATEC.Forms
{
    public class RespondentFilterForm : Form
    {
        private System.ComponentModel.IContainer components;
        private BRASATEC.Forms.Controls.RespondentFilterView viewFilters;
        private Button btClose;
        private Label lblDescription;

        public RespondentFilterForm()
        {
            InitializeComponent();
        }

        private IRespondentFilterInfo IRespFilterInfo;

        public IRespondentFilterInfo RespondentFilterInfo
        {
            set
            {
                viewFilters.RespondentFilterInfo = value;
                IRespFilterInfo = value;
            }
        }

        /// <summary>
        /// KeyPreview is on, so F1 reaches this handler even when a child control has focus;
        /// setting Handled stops further processing of the key.
        /// </summary>
        private void FormRespondentFilters_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                if (OnlineHelpRequested != null)
                    OnlineHelpRequested(this, EventArgs.Empty);
                e.Handled = true;
            }
        }

        public event EventHandler OnlineHelpRequested;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.viewFilters = new BRASATEC.Forms.Controls.RespondentFilterView();
            this.btClose = new Button();
            this.lblDescription = new Label();
            this.SuspendLayout();
            // 
            // viewFilters
            // 
            this.viewFilters.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.viewFilters.Location = new System.Drawing.Point(12, 70);
            this.viewFilters.Name = "viewFilters";
            this.viewFilters.ReadOnly = false;
            this.viewFilters.Size = new System.Drawing.Size(340, 185);
            this.viewFilters.TabIndex = 0;
            // 
            // btClose
            // 
            this.btClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btClose.DialogResult = DialogResult.OK;
            this.btClose.Location = new System.Drawing.Point(264, 261);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(75, 23);
            this.btClose.TabIndex = 1;
            this.btClose.Text = "Close";
            this.btClose.UseVisualStyleBackColor = true;
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(9, 9);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(343, 58);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "Filters are specified using the index of the demographic variable to filter, followed by an operator and filtering value.\r\n\r\nTo remove a filter, select a row with the mouse and right click.";
            // 
            // RespondentFilterForm
            // 
            this.AcceptButton = this.btClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 296);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.viewFilters);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RespondentFilterForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Respondent Filters";
            this.KeyUp += new KeyEventHandler(this.FormRespondentFilters_KeyUp);
            this.ResumeLayout(false);
        }
    }
}
