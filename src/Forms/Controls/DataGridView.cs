namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// The grid that the library's views show their data in.
    /// </summary>
    public class DataGridView : System.Windows.Forms.DataGridView
    {
    }
}
