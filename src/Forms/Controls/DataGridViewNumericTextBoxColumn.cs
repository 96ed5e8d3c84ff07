using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A text box column whose cells hold double values, shown and parsed in the column's Locale;
    /// while a cell is edited, only digits and, where allowed, the decimal separator and the
    /// negative sign can be typed.
    /// </summary>
    public class DataGridViewNumericTextBoxColumn : DataGridViewTextBoxColumn
    {
        private bool bAllowDecimal = true;
        private bool bAllowNegative = true;
        private CultureInfo locale = CultureInfo.CurrentCulture;

        public DataGridViewNumericTextBoxColumn()
        {
            this.CellTemplate = new DataGridViewNumericTextBoxCell();
            this.ValueType = typeof(double);
        }

        /// <summary>
        /// Gets or sets whether the Locale's decimal separator can be typed.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowDecimal
        {
            get { return bAllowDecimal; }
            set { bAllowDecimal = value; }
        }

        /// <summary>
        /// Gets or sets whether the Locale's negative sign can be typed.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowNegative
        {
            get { return bAllowNegative; }
            set { bAllowNegative = value; }
        }

        /// <summary>
        /// Gets or sets the culture in which the cells' text is shown and parsed.
        /// </summary>
        public CultureInfo Locale
        {
            get { return locale; }
            set { locale = value; }
        }
    }

    /// <summary>
    /// A cell of a DataGridViewNumericTextBoxColumn.
    /// </summary>
    public class DataGridViewNumericTextBoxCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Hooks the key filter to the editing control that the grid shows, as Mono ignores
        /// EditType and gives each cell a plain text box.
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            Control ctlEditing = this.DataGridView.EditingControl;
            ctlEditing.KeyPress -= EditingControl_KeyPress;
            ctlEditing.KeyPress += EditingControl_KeyPress;
        }

        /// <summary>
        /// Refuses the keys that the current cell's column does not allow. The editing control
        /// may be shared with other columns' cells, so the column is read on each key.
        /// </summary>
        private static void EditingControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            System.Windows.Forms.DataGridView grid = ((IDataGridViewEditingControl)sender).EditingControlDataGridView;
            DataGridViewNumericTextBoxColumn column = null;
            if (grid != null && grid.CurrentCell != null)
                column = grid.CurrentCell.OwningColumn as DataGridViewNumericTextBoxColumn;

            if (column != null && !Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
            {
                string strKey = e.KeyChar.ToString();
                NumberFormatInfo format = column.Locale.NumberFormat;
                if (!(column.AllowDecimal && strKey == format.NumberDecimalSeparator)
                    && !(column.AllowNegative && strKey == format.NegativeSign))
                    e.Handled = true;
            }
        }

        /// <summary>
        /// Parses the text in the column's Locale; empty text gives null, and text that does not
        /// parse throws a FormatException, which the grid hands to its DataError event.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            string strText = formattedValue as string;
            if (strText == null || strText.Trim().Length == 0)
                return null;
            return double.Parse(strText, NumberStyles.Float | NumberStyles.AllowThousands, GetLocale());
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            if (value is IFormattable)
                return ((IFormattable)value).ToString(cellStyle.Format, GetLocale());
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        private CultureInfo GetLocale()
        {
            DataGridViewNumericTextBoxColumn column = this.OwningColumn as DataGridViewNumericTextBoxColumn;
            return (column != null) ? column.Locale : CultureInfo.CurrentCulture;
        }
    }
}
