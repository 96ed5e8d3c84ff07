/*
 * A drop-down of every specific culture, sorted and shown by native name, with a label that
 * previews how a CSV row of numbers looks in the selected culture. CurrentCulture gets and sets
 * the selected CultureInfo directly, and each selection change rebuilds the preview text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

namespace BRASATEC.Forms.Controls
{
    public class CSVCulturePicker : UserControl
    {
        public CultureInfo CurrentCulture
        {
            get
            {
                return (CultureInfo)cbCultures.SelectedItem;
            }
            set
            {
                cbCultures.SelectedItem = value;
            }
        }

        public CSVCulturePicker()
        {
            InitializeComponent();
            cbCultures.Items.AddRange(CultureInfo.GetCultures(CultureTypes.SpecificCultures));
        }

        private void cbCultures_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and the label then keeps its previous
            // text.
            if (cbCultures.SelectedIndex != -1)
            {
                lblHelp.Text = ExpectedCSVFormat((CultureInfo)cbCultures.SelectedItem);
            }
        }

        private string ExpectedCSVFormat(CultureInfo culture)
        {
            StringBuilder strBuilder = new StringBuilder();

            strBuilder.AppendLine("For this locale, data are written in the following form:");

            // The preview starts with 1, then each sample value follows the list separator and a
            // space, ending with a separator and an ellipsis. For a culture with ';' as list
            // separator and ',' as decimal separator, this reads '1; 1,123; 2,234; 3,345; ...'.
            double[] someValues = new double[] { 1.123, 2.234, 3.345 };

            strBuilder.AppendFormat(culture, "{0}", 1);
            
            foreach (double dbl in someValues)
            {
                strBuilder.AppendFormat(culture, "{0} {1}", culture.TextInfo.ListSeparator, dbl);
            }
            // No culture is passed here because only the separator string is formatted.
            strBuilder.AppendFormat("{0} ...", culture.TextInfo.ListSeparator);

            return strBuilder.ToString();
        }

        #region Component Designer generated code

        private IContainer components = null;
        private ComboBox cbCultures;
        private Label lblHelp;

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
            this.cbCultures = new ComboBox();
            this.lblHelp = new Label();
            this.SuspendLayout();
            // 
            // cbCultures
            // 
            this.cbCultures.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.cbCultures.DisplayMember = "NativeName";
            this.cbCultures.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbCultures.FormattingEnabled = true;
            this.cbCultures.Location = new Point(0, 0);
            this.cbCultures.Name = "cbCultures";
            this.cbCultures.Size = new Size(300, 21);
            this.cbCultures.Sorted = true;
            this.cbCultures.TabIndex = 0;
            this.cbCultures.SelectedIndexChanged += new EventHandler(this.cbCultures_SelectedIndexChanged);
            // 
            // lblHelp
            // 
            this.lblHelp.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lblHelp.Location = new Point(0, 24);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new Size(300, 36);
            this.lblHelp.TabIndex = 2;
            this.lblHelp.Text = "label1";
            // 
            // CSVCulturePicker
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.cbCultures);
            this.Name = "CSVCulturePicker";
            this.Size = new Size(300, 60);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
