/*
 * Checks that the picker keeps a culture set in code and that its help label ends with a sample
 * row using that culture's list separator and decimal mark.
 */
using System.Globalization;
using System.Windows.Forms;
using BRASATEC.Forms.Controls;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class CSVCulturePickerTests
    {
        [Fact]
        public void ShowsTheSampleRowOfTheCulture()
        {
            CSVCulturePicker picker = new CSVCulturePicker();
            picker.CurrentCulture = new CultureInfo("de-DE");
            Assert.Equal("de-DE", picker.CurrentCulture.Name);
            Assert.EndsWith("1; 1,123; 2,234; 3,345; ...", ViewTestHelper.Find<Label>(picker, "lblHelp").Text);
        }
    }
}
