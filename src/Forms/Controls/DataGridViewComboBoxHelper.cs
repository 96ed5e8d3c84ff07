using System;
using System.Collections.Generic;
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
        /// Replaces the column's items with one helper per value.
        /// </summary>
        public static void CreateHelpers(ref DataGridViewComboBoxColumn column, IEnumerable<T> values)
        {
            column.Items.Clear();
            column.ValueType = typeof(T);
            column.ValueMember = "Value";
            column.DisplayMember = "Text";
            foreach (T value in values)
                column.Items.Add(new DataGridViewComboBoxHelper<T>(value));
        }
    }
}
