using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRASATEC.Data.Tests
{
    /// <summary>
    /// Shows a view in a form and finds its child controls by name, as a user sees them.
    /// </summary>
    internal static class ViewTestHelper
    {
        public static Form Show(Control view)
        {
            Form form = new Form();
            form.ClientSize = view.Size;
            form.Controls.Add(view);
            form.Show();
            System.Windows.Forms.Application.DoEvents();
            return form;
        }

        public static T Find<T>(Control parent, string strName) where T : Control
        {
            return (T)parent.Controls.Find(strName, true)[0];
        }
    }
}
