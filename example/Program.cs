/*
 * Builds a demo window over the library's conjoint data objects: an attribute table with one
 * interaction, an alpha matrix with covariates, a respondent filter, a prior covariance matrix and
 * demographics read from a temporary CSV. Each object goes either to a view on its own tab or to a
 * dialog opened from the bottom button bar. Every view and dialog is handed the same instances. So
 * an edit made anywhere shows up in the error report that each queryable object prints to the
 * console when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using BRASATEC.Application;
using BRASATEC.Data;
using BRASATEC.Data.ConjointAttributes;
using BRASATEC.Data.HierarchicalBayes;
using BRASATEC.Forms;
using BRASATEC.Forms.Controls;

namespace BRASATEC.Example
{
    /// <summary>
    /// Does a host program's part: creates the library's data objects, hands them to the views
    /// in one window, and prints the objects' errors when the window closes.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The host's settings: data files are read in the culture chosen in the CSV locale tab.
        /// </summary>
        private class Settings : IApplicationSettings
        {
            /// <summary>
            /// Read by CurrentCulture without a null check, so it has to be assigned before
            /// anything asks for the culture; Main sets it once the other tabs are built.
            /// </summary>
            public CSVCulturePicker pickerCulture;

            /// <summary>
            /// Falls back to the thread's culture when the picker has no culture chosen; with the
            /// en-US start value set in Main, numbers are read with a '.' decimal mark.
            /// </summary>
            public CultureInfo CurrentCulture
            {
                get { return pickerCulture.CurrentCulture ?? CultureInfo.CurrentCulture; }
            }
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its message loop and the modal
        /// dialogs opened below.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // Called before any control is created, so every control in the window draws with
            // visual styles.
            System.Windows.Forms.Application.EnableVisualStyles();

            // Brand is part worth with three levels whose values stay 0, which needs no values;
            // Price is linear, so its level values 10 and 20 are the numbers coded.
            AttributeTable table = new AttributeTable();
            table.AddAttribute("Brand", AttributeCodingMethod.PartWorth, AttributeRankOrder.None);
            table.AddAttributeLevel(0, "Brand A", 0);
            table.AddAttributeLevel(0, "Brand B", 0);
            table.AddAttributeLevel(0, "Brand C", 0);
            table.AddAttribute("Price", AttributeCodingMethod.Linear, AttributeRankOrder.WorstToBest);
            table.AddAttributeLevel(1, "$10", 10);
            table.AddAttributeLevel(1, "$20", 20);
            // With 3 Brand levels and linear Price, the tests' counting gives 2 + 1 + 2 x 1 = 5
            // estimation parameters, the number later handed to the prior covariance dialog.
            table.AddInteraction(0, 1);

            AlphaMatrix alpha = new AlphaMatrix();
            // By the coding the tests check, this gives four coded columns: a leading 1, two for
            // the three Region categories and Age as it is.
            alpha.SetCovariates(new CovariateVariableInfo[] {
                new CovariateVariableInfo(true, "Region", CovariateTypes.Categorical, 3),
                new CovariateVariableInfo(true, "Age", CovariateTypes.Continuous, 0) });

            RespondentFilterInfo filters = new RespondentFilterInfo();
            filters.AddRespondentFilter(2, RespondentFilterComparator.GreaterThanOrEqual, 18);

            PriorCovarianceMatrix priorCovariance = new PriorCovarianceMatrix(3);

            // The file is written to the temp folder on every run, overwriting the last one, so
            // the demographics tab always has a two-respondent file with a header row and CRLF
            // line ends.
            string strDemographics = Path.Combine(Path.GetTempPath(), "demographics.csv");
            File.WriteAllText(strDemographics, "Respondent,Region,Age\r\n1,2,34\r\n2,3,51\r\n");
            Settings settings = new Settings();
            DemographicData demographics = new DemographicData();
            // The demographics object gets its reading culture through these settings, the same
            // ones the edit handler below uses.
            demographics.ApplicationSettings = settings;
            demographics.SetDemographicFile(strDemographics);

            Form form = new Form();
            form.Text = "BRASATEC.Data example";
            form.ClientSize = new Size(820, 660);
            TabControl tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;

            AttributeView viewAttributes = new AttributeView();
            viewAttributes.AttributeInfo = table;
            AddTab(tabs, "Attributes", viewAttributes);

            AlphaMatrixView viewAlpha = new AlphaMatrixView();
            viewAlpha.AlphaMatrixInfo = alpha;
            // The alpha view is docked Top with its own height (see AddTab), so the page scrolls
            // rather than clipping it when the window is shorter.
            AddTab(tabs, "Alpha prior", viewAlpha).AutoScroll = true;

            DemographicDataView viewDemographics = new DemographicDataView();
            viewDemographics.DemographicDataInfo = demographics;
            // Rather than opening an editor, the handler shows the file's analysis text, read in
            // whatever culture the picker holds when the event fires.
            viewDemographics.EditDemographicFile += delegate(string strFile)
            {
                MessageBox.Show(form, BRASATEC.Data.IO.DemographicFile.Analyze(strFile, settings.CurrentCulture, null), "Demographic file");
            };
            AddTab(tabs, "Demographics", viewDemographics);

            // Assigned only now; the edit handler reads settings.CurrentCulture only when the
            // event fires, by which time the field is set.
            settings.pickerCulture = new CSVCulturePicker();
            settings.pickerCulture.CurrentCulture = new CultureInfo("en-US");
            AddTab(tabs, "CSV locale", settings.pickerCulture);

            FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 32;
            Button btFilters = new Button();
            btFilters.Text = "Respondent filters...";
            btFilters.AutoSize = true;
            btFilters.Click += delegate
            {
                // A new dialog is made on each click and disposed when ShowDialog returns, but it
                // is given the same filters instance every time.
                using (RespondentFilterForm formFilters = new RespondentFilterForm())
                {
                    formFilters.RespondentFilterInfo = filters;
                    formFilters.ShowDialog(form);
                }
            };
            Button btPriorCovariance = new Button();
            btPriorCovariance.Text = "Prior covariance...";
            btPriorCovariance.AutoSize = true;
            btPriorCovariance.Click += delegate
            {
                using (PriorCovarianceMatrixForm formMatrix = new PriorCovarianceMatrixForm())
                {
                    formMatrix.PriorCovarianceMatrixInfo = priorCovariance;
                    // Read from the table on each click, so the count follows any edits made in
                    // the Attributes tab since the window opened.
                    formMatrix.NumParameters = table.GetEstimationParameterCount();
                    formMatrix.ShowDialog(form);
                }
            };
            pnlButtons.Controls.Add(btFilters);
            pnlButtons.Controls.Add(btPriorCovariance);

            // Docking is laid out from the end of the Controls collection backwards, so the bottom
            // bar added after the tabs takes its 32 pixels first and the Fill tabs get the rest.
            form.Controls.Add(tabs);
            form.Controls.Add(pnlButtons);
            form.FormClosed += delegate
            {
                // The four objects are queried once each, in this order, after the window has
                // closed.
                List<ISupportErrorQueries> lstObjects = new List<ISupportErrorQueries> { table, alpha, filters, demographics };
                foreach (ISupportErrorQueries obj in lstObjects)
                {
                    // QueryErrors is only enumerated, so this counter is what tells an object with
                    // no errors, which prints a single "no errors" line.
                    int iCount = 0;
                    foreach (QueryErrorInfo error in obj.QueryErrors())
                    {
                        Console.WriteLine("{0}: {1}", obj.GetType().Name, error.Message);
                        iCount++;
                    }
                    if (iCount == 0)
                        Console.WriteLine("{0}: no errors", obj.GetType().Name);
                }
            };
            System.Windows.Forms.Application.Run(form);
        }

        /// <summary>
        /// Wraps the view in a new page and returns the page so the caller can set AutoScroll on
        /// it; the alpha view keeps its own height because its panels shrink as they close, while
        /// every other view fills the page.
        /// </summary>
        private static TabPage AddTab(TabControl tabs, string strTitle, Control view)
        {
            TabPage page = new TabPage(strTitle);
            view.Dock = (view is AlphaMatrixView) ? DockStyle.Top : DockStyle.Fill;
            page.Controls.Add(view);
            tabs.TabPages.Add(page);
            return page;
        }
    }
}
