using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// The grid that the library's views show their data in.
    /// </summary>
    public class DataGridView : System.Windows.Forms.DataGridView
    {
        /// <summary>
        /// Shows a link column's Text in its empty cells where UseColumnTextForLinkValue is set,
        /// as Mono ignores that property and leaves the cells with no link to click.
        /// </summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            DataGridViewLinkColumn column = (e.ColumnIndex >= 0) ? this.Columns[e.ColumnIndex] as DataGridViewLinkColumn : null;
            if (column != null && column.UseColumnTextForLinkValue && e.Value == null)
                e.Value = column.Text;
            base.OnCellFormatting(e);
        }
    }
}
