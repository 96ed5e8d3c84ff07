/*
 * A dialog for choosing two attributes of an IAttributeInfo as an interaction. SetAddMode or
 * SetEditMode has to be called before the dialog is shown. Either one stores the info, fills both
 * drop-down lists from its labels and sets whether OK adds a new pair or replaces an existing one.
 * OK refuses an attribute paired with itself and keeps the dialog open; otherwise it writes the
 * pair and closes with OK. Cancel closes through CancelButton without touching the info.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Data.ConjointAttributes;

namespace BRASATEC.Forms
{
    /// <summary>
    /// Dialog that adds an interaction of two attributes, or changes one; OK writes the pair to the
    /// IAttributeInfo it was given, and Cancel changes nothing.
    /// </summary>
    public class InteractionForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblAttribute1;
        private ComboBox cbAttribute1;
        private Label lblAttribute2;
        private ComboBox cbAttribute2;
        private Button btOK;
        private Button btCancel;

        /// <summary>
        /// Null until one of the Set...Mode methods runs; LoadAttributes and the OK handler both
        /// read it.
        /// </summary>
        private IAttributeInfo IAttInfo;
        /// <summary>
        /// The index of the interaction being edited, or -1 while adding.
        /// </summary>
        private int iInteractionIdx = -1;

        public InteractionForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prepares the dialog to add a new interaction to attInfo.
        /// </summary>
        public void SetAddMode(IAttributeInfo attInfo)
        {
            IAttInfo = attInfo;
            iInteractionIdx = -1;
            this.Text = "Add Interaction";
            LoadAttributes();
            // With at least two attributes the dialog opens on a valid pair (0, 1); with fewer,
            // the second list is left with no selection (-1).
            if (cbAttribute1.Items.Count > 0)
                cbAttribute1.SelectedIndex = 0;
            if (cbAttribute2.Items.Count > 1)
                cbAttribute2.SelectedIndex = 1;
        }

        /// <summary>
        /// Prepares the dialog to change the interaction at iIdx of attInfo.
        /// </summary>
        public void SetEditMode(IAttributeInfo attInfo, int iIdx)
        {
            IAttInfo = attInfo;
            iInteractionIdx = iIdx;
            this.Text = "Edit Interaction";
            LoadAttributes();
            int iAtt1 = 0;
            int iAtt2 = 0;
            // The stored pair goes straight into SelectedIndex, which works because LoadAttributes
            // adds the labels in attribute index order.
            IAttInfo.GetInteraction(iIdx, ref iAtt1, ref iAtt2);
            cbAttribute1.SelectedIndex = iAtt1;
            cbAttribute2.SelectedIndex = iAtt2;
        }

        /// <summary>
        /// Fills both lists with the attribute labels; a list position is the attribute index.
        /// </summary>
        private void LoadAttributes()
        {
            cbAttribute1.Items.Clear();
            cbAttribute2.Items.Clear();
            // The same loop fills both lists, so a position means the same attribute in either
            // one.
            for (int iAtt = 0; iAtt < IAttInfo.GetAttributeCount(); iAtt++)
            {
                cbAttribute1.Items.Add(IAttInfo.GetAttributeLabel(iAtt));
                cbAttribute2.Items.Add(IAttInfo.GetAttributeLabel(iAtt));
            }
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // A list position equals the attribute index, so these are used as indices directly.
            int iAtt1 = cbAttribute1.SelectedIndex;
            int iAtt2 = cbAttribute2.SelectedIndex;
            if (iAtt1 == iAtt2)
            {
                MessageBox.Show("An attribute cannot interact with itself.  Please choose two different attributes.", this.Text,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Returning without setting DialogResult keeps the dialog open; btOK has no
                // DialogResult of its own, so the dialog only closes through the assignment below.
                return;
            }
            // Interactions keep the lower attribute index first, which SetInteraction leaves to
            // its callers.
            if (iInteractionIdx == -1)
                IAttInfo.AddInteraction(iAtt1, iAtt2);
            else
                IAttInfo.SetInteraction(iInteractionIdx, Math.Min(iAtt1, iAtt2), Math.Max(iAtt1, iAtt2));
            // Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
            this.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btCancel carries DialogResult.Cancel and is also the CancelButton, so both the button
        /// and Esc close the dialog without writing anything.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblAttribute1 = new Label();
            this.cbAttribute1 = new ComboBox();
            this.lblAttribute2 = new Label();
            this.cbAttribute2 = new ComboBox();
            this.btOK = new Button();
            this.btCancel = new Button();
            this.SuspendLayout();
            // 
            // lblAttribute1
            // 
            this.lblAttribute1.AutoSize = true;
            this.lblAttribute1.Location = new System.Drawing.Point(9, 9);
            this.lblAttribute1.Name = "lblAttribute1";
            this.lblAttribute1.TabIndex = 0;
            this.lblAttribute1.Text = "Attribute";
            // 
            // cbAttribute1
            // 
            this.cbAttribute1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbAttribute1.Location = new System.Drawing.Point(12, 25);
            this.cbAttribute1.Name = "cbAttribute1";
            this.cbAttribute1.Size = new System.Drawing.Size(300, 21);
            this.cbAttribute1.TabIndex = 1;
            // 
            // lblAttribute2
            // 
            this.lblAttribute2.AutoSize = true;
            this.lblAttribute2.Location = new System.Drawing.Point(9, 55);
            this.lblAttribute2.Name = "lblAttribute2";
            this.lblAttribute2.TabIndex = 2;
            this.lblAttribute2.Text = "Interacting Attribute";
            // 
            // cbAttribute2
            // 
            this.cbAttribute2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbAttribute2.Location = new System.Drawing.Point(12, 71);
            this.cbAttribute2.Name = "cbAttribute2";
            this.cbAttribute2.Size = new System.Drawing.Size(300, 21);
            this.cbAttribute2.TabIndex = 3;
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(156, 106);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 4;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(237, 106);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 5;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // InteractionForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(324, 141);
            this.Controls.Add(this.lblAttribute1);
            this.Controls.Add(this.cbAttribute1);
            this.Controls.Add(this.lblAttribute2);
            this.Controls.Add(this.cbAttribute2);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InteractionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Interaction";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
