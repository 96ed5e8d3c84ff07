using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// One item of a combo box column: a value of T, shown by its description, while the cell's
    /// Value is the T value itself.
    /// </summary>
    public class DataGridViewComboBoxHelper<T>
    {
        private T value;

        public DataGridViewComboBoxHelper(T value)
        {
            this.value = value;
        }

        /// <summary>
        /// Gets the value that a cell holds when this item is chosen.
        /// </summary>
        public T Value
        {
            get { return value; }
        }

        /// <summary>
        /// Gets the text that the list shows for the value.
        /// </summary>
        public string Text
        {
            get { return EnumHelper.ToDescription((Enum)(object)value); }
        }

        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Replaces the column's items (the designer puts strings there) with one helper per value,
        /// and gives the column's cells, the grid's new row among them, a cell that shows a value
        /// by its helper's text and parses that text back to the value.
        /// </summary>
        public static void CreateHelpers(ref DataGridViewComboBoxColumn column, IEnumerable<T> values)
        {
            column.CellTemplate = new HelperCell();
            if (column.DataGridView != null)
            {
                // Mono makes the view's BindingContext the first time a cell's Items are read, and
                // moves the grid's current cell as it does; reading it now keeps that from
                // cancelling the first edit of a cell.
                BindingContext context = column.DataGridView.BindingContext;
                foreach (DataGridViewRow row in column.DataGridView.Rows)
                {
                    if (!(row.Cells[column.Index] is HelperCell))
                        row.Cells[column.Index] = new HelperCell();
                }
            }
            column.ValueType = typeof(T);
            column.Items.Clear();
            foreach (T value in values)
                column.Items.Add(new DataGridViewComboBoxHelper<T>(value));
        }

        /// <summary>
        /// A combo box cell whose Value is a T and whose text is the matching helper's.
        /// </summary>
        private class HelperCell : DataGridViewComboBoxCell
        {
            protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
            {
                if (value is T)
                    return EnumHelper.ToDescription((Enum)value);
                return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            }

            public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
            {
                foreach (object item in this.Items)
                {
                    DataGridViewComboBoxHelper<T> helper = item as DataGridViewComboBoxHelper<T>;
                    if (helper != null && helper.Text == formattedValue as string)
                        return helper.Value;
                }
                return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            }

            public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
            {
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
                // The list starts at the cell's own item.
                ComboBox combo = this.DataGridView.EditingControl as ComboBox;
                if (combo != null)
                    combo.SelectedIndex = combo.FindStringExact(initialFormattedValue as string);
            }
        }
    }
}
