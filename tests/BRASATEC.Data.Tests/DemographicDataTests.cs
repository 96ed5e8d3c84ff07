/*
 * Tests DemographicData and DemographicFile against small CSV files written to a temporary folder.
 * Each test instance gets its own folder, created in the constructor and deleted with its contents
 * in Dispose. DemographicData is used in order: SetDemographicFile, then ReadDemographicFile, then
 * lookups by respondent number. The tests also check the static Analyze summary, and Open under a
 * culture that writes decimals with a comma.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Application;
using BRASATEC.Data;
using BRASATEC.Data.IO;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class DemographicDataTests : IDisposable
    {
        private readonly string strDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        /// <summary>
        /// Supplies a fixed en-US culture so the comma-separated test text parses the same way on
        /// any machine.
        /// </summary>
        private class Settings : IApplicationSettings
        {
            public CultureInfo CurrentCulture { get { return new CultureInfo("en-US"); } }
        }

        public DemographicDataTests()
        {
            Directory.CreateDirectory(strDir);
        }

        public void Dispose()
        {
            Directory.Delete(strDir, true);
        }

        /// <summary>
        /// Writes the text under the given name in this instance's folder and returns the full path
        /// for the readers to open.
        /// </summary>
        private string WriteFile(string strName, string strText)
        {
            string strFile = Path.Combine(strDir, strName);
            File.WriteAllText(strFile, strText);
            return strFile;
        }

        [Fact]
        public void ReadsRespondentsLabelsAndCategories()
        {
            // The first column is the respondent number and the rest are variables; respondent 102
            // leaves Income empty, which the assertions below expect to read back as NaN.
            string strFile = WriteFile("demo.csv", "Resp,Region,Income\n101,2,1500.5\n102,3,\n");
            DemographicData data = new DemographicData();
            data.ApplicationSettings = new Settings();
            Assert.True(data.SetDemographicFile(strFile));
            data.ReadDemographicFile(null);

            double[] adValues;
            Assert.True(data.GetRespondent("101", out adValues));
            Assert.Equal(new double[] { 2, 1500.5 }, adValues);
            Assert.True(data.GetRespondent("102", out adValues));
            Assert.True(double.IsNaN(adValues[1]));
            Assert.False(data.GetRespondent("103", out adValues));
            Assert.Equal(new string[] { "Region", "Income" }, data.GetDemographicLabels());
            // The test expects 3 for Region, whose values are 2 and 3, and -1 for Income, which
            // holds a fraction.
            Assert.Equal(new int[] { 3, -1 }, data.GetDemographicCategories());
            Assert.Empty(data.QueryErrors());

            string strSummary = DemographicFile.Analyze(strFile, CultureInfo.InvariantCulture, null);
            Assert.Contains("Number of cases: 2", strSummary);
            Assert.Contains("Number of variables per case: 2", strSummary);

            // Numbers are read in the file's locale, header or not.
            string strGerman = WriteFile("german.csv", "101;1.234,5\n102;2\n");
            // Under de-DE the cells are split on semicolons and "1.234,5" reads as 1234.5; the
            // first line starts with a respondent number, and the test expects it to be read as
            // data with no labels.
            DemographicFile file = DemographicFile.Open(strGerman, new CultureInfo("de-DE"), null);
            Assert.False(file.HasLabels);
            Assert.Equal(new double[] { 1234.5 }, file["101"].Variables);
        }

        [Fact]
        public void ReportsDuplicatesAndNonNumericCells()
        {
            string strDuplicate = WriteFile("dup.csv", "1,2\n1,3\n");
            string strText = WriteFile("text.csv", "Resp,Age\n1,old\n");
            Assert.Contains("duplicate respondent number", DemographicFile.Analyze(strDuplicate, CultureInfo.InvariantCulture, null));
            Assert.Contains("cannot be converted to numbers", DemographicFile.Analyze(strText, CultureInfo.InvariantCulture, null));
        }

        [Fact]
        public void QueryErrorsChecksTheFile()
        {
            DemographicData data = new DemographicData();
            data.SetDemographicFile(Path.Combine(strDir, "missing.csv"));
            // Single also asserts that no second error comes with the missing-file error.
            Assert.Equal("Error: The demographic data file does not exist.", data.QueryErrors().Single().Message);
            data.SetDemographicFile(WriteFile("demo.txt", "1,2\n"));
            // The file exists this time, so only the extension check fails.
            Assert.Equal("Error: The response file requires one of the following extensions: *.csv", data.QueryErrors().Single().Message);
        }
    }
}
