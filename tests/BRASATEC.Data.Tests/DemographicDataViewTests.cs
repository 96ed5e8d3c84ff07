/*
 * Drives DemographicDataView on a shown form by typing file paths into its text box and then
 * moving focus away. After each path it checks three things: the path reached the bound
 * DemographicData, it was raised through DemographicFileChanged, and the Edit item of the file
 * browser's context menu is on only for the existing .csv file.
 */
using System.IO;
using System.Windows.Forms;
using BRASATEC.Data;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class DemographicDataViewTests
    {
        [Fact]
        public void TypedFileReachesDataAndEnablesEdit()
        {
            string strDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(strDir);
            string strCsv = Path.Combine(strDir, "demo.csv");
            string strTxt = Path.Combine(strDir, "demo.txt");
            File.WriteAllText(strCsv, "Resp,Age\n1,30\n");
            File.WriteAllText(strTxt, "Resp,Age\n1,30\n");

            DemographicData data = new DemographicData();
            DemographicDataView view = new DemographicDataView();
            view.DemographicDataInfo = data;
            string strChanged = null;
            view.DemographicFileChanged += delegate(string strFile) { strChanged = strFile; };
            using (Form form = ViewTestHelper.Show(view))
            {
                TextBox txtFileName = ViewTestHelper.Find<TextBox>(view, "txtFileName");
                Button btBrowse = ViewTestHelper.Find<Button>(view, "btBrowse");
                // Item 1 of the browser's context menu is treated as Edit; it starts disabled
                // because no file is set yet.
                ToolStripItem menuEdit = view.Controls.Find("browserDemographicFile", true)[0].ContextMenuStrip.Items[1];
                Assert.False(menuEdit.Enabled);

                foreach (string strFile in new string[] { strTxt, Path.Combine(strDir, "missing.csv"), strCsv })
                {
                    // Moving focus from the text box to the Browse button commits the typed path.
                    // Every path is passed on, even one with the wrong extension or a missing
                    // file, but only the valid one enables Edit.
                    txtFileName.Focus();
                    txtFileName.Text = strFile;
                    btBrowse.Focus();
                    Assert.Equal(strFile, data.GetDemographicFile());
                    Assert.Equal(strFile, strChanged);
                    Assert.Equal(strFile == strCsv, menuEdit.Enabled);
                }
            }
            Directory.Delete(strDir, true);
        }
    }
}
