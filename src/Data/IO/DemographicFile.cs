using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using BRASATEC.Application;

namespace BRASATEC.Data.IO
{
    /// <summary>
    /// Reads a CSV file of respondent demographics: the first column is the respondent identifier
    /// and the remaining columns are numeric variables.
    /// </summary>
    public class DemographicFile
    {
        #region Nested Types

        public class RespondentDemographicInfo
        {
            public string RespondentID { get; set; }
            public double[] Variables { get; set; }

            public int NumVariables
            {
                get
                {
                    if (Variables == null)
                        return 0;
                    return Variables.Length;
                }
            }

            public RespondentDemographicInfo(string strRespID, double[] adVars)
            {
                RespondentID = strRespID;
                Variables = adVars;
            }
        }

        #endregion

        #region Members

        private string strFileName = string.Empty;
        private string strRespondentLabel = "Respondent";
        private List<string> lstLabels = new List<string>();

        /// <summary>
        /// The key is the respondent identifier from the first column.
        /// </summary>
        private Dictionary<string, RespondentDemographicInfo> dicRespondents = new Dictionary<string, RespondentDemographicInfo>();
        #endregion
        #region Construction and Destruction

        private DemographicFile(string strFile, CultureInfo locale, IProgressMeter progress)
        {
            try
            {
                strFileName = strFile;

                using (CSVFile file = CSVFile.Open(strFile, locale))
                {
                    string[] asLabels = file.GetLabels();
                    if (asLabels != null)
                    {
                        // Column 0 holds the respondent identifier, so its header is the
                        // respondent column's label, not a variable label.
                        strRespondentLabel = asLabels[0];
                        for (int i = 1; i < asLabels.Length; i++)
                            lstLabels.Add(asLabels[i]);
                    }

                    if (progress != null)
                    {
                        progress.EnableVisualProgress(false);
                        progress.EnableCancel(true);
                        progress.Begin();
                    }

                    // iRow counts file rows from 1 and is used only in error messages.
                    int iRow = 1;
                    int iCurrColCount = 0;
                    string[] asTokensRow = file.ReadLine();
                    // Cancelling stops reading but keeps the rows already loaded, and progress.End
                    // is still called.
                    while (asTokensRow != null && (progress == null || !progress.CheckForCancel()))
                    {
                        try
                        {
                            // the first row is the header row when labels are present
                            if (iRow == 1 && asLabels != null)
                            {
                                // The header row only sets the expected width; every later row
                                // must match it exactly.
                                iCurrColCount = asLabels.Length;
                            }
                            else
                            {
                                // Without a header, each row sets its own width, so rows of
                                // different lengths are accepted.
                                if (asLabels == null)
                                    iCurrColCount = asTokensRow.Length;
                                // for some reason, the user file has the wrong amount of columns
                                else if (asTokensRow.Length != iCurrColCount)
                                    throw new Exception(
                                        string.Format("On row {0}, {1} columns were expected"
                                        + " but {2} were found.  Demographic files should be rectangular.",
                                        iRow, iCurrColCount, asTokensRow.Length));

                                // A blank cell becomes NaN. Parsing uses the locale passed in.
                                double[] adVars = new double[asTokensRow.Length - 1];
                                for (int iCol = 1; iCol < asTokensRow.Length; iCol++)
                                {
                                    // missing data
                                    if (asTokensRow[iCol].Trim().Length == 0)
                                        adVars[iCol - 1] = double.NaN;
                                    else
                                        adVars[iCol - 1] = double.Parse(asTokensRow[iCol], locale);
                                }
                                // Dictionary.Add throws ArgumentException on a repeated
                                // identifier, which the handler below reports as a duplicate
                                // respondent.
                                dicRespondents.Add(asTokensRow[0], new RespondentDemographicInfo(asTokensRow[0], adVars));
                            }
                            iRow++;
                            asTokensRow = file.ReadLine();
                        }
                        catch (ArgumentException)
                        {
                            throw new ArgumentException(
                                string.Format("On or near line {0}: There is a duplicate respondent number in the demographic data.", iRow));
                        }
                        catch (FormatException)
                        {
                            throw new Exception(string.Format("On or near line {0}: One or more fields cannot be converted to numbers.", iRow));
                        }
                        catch (Exception exNonNumber)
                        {
                            // Every row error is wrapped here and then wrapped again by the outer
                            // handler, so the final message holds both texts.
                            throw new Exception(string.Format("On or near line {0}: {1}",
                                iRow, exNonNumber.Message));
                        }

                    }
                    if (progress != null)
                        progress.End();
                }
            }
            catch(Exception ex)
            {
                throw new Exception(
                    string.Format("An error occurred reading the demographics file.  The file may be corrupted or have non-numeric values (excluding the header row).\n\nMore information: {0}", ex.Message));
            }
        }

        public static DemographicFile Open(string strFile, CultureInfo locale, IProgressMeter progress)
        {
            return new DemographicFile(strFile, locale, progress);
        }
        #endregion
        #region Helper Methods

        public static string FileFilter { get { return CSVFile.FileFilter; } }

        #endregion
        #region Helper Properties

        public string FileName { get { return strFileName; } }

        public bool HasLabels { get { return (lstLabels.Count > 0); } }

        /// <summary>
        /// Takes the width from whichever respondent the dictionary enumerates first; this is 0
        /// when no rows were read.
        /// </summary>
        public int NumVariables
        {
            get
            {
                /* Determine the number of variables based on the first item */
                foreach (RespondentDemographicInfo respondent in dicRespondents.Values)
                    return respondent.NumVariables;
                return 0;
            }
        }

        public int NumRespondents { get { return dicRespondents.Count; } }


        /// <summary>Returns the labels. If labels are not present, a default set is created.
        /// </summary>
        public string[] VariableLabels
        {
            get
            {
                if (lstLabels.Count > 0)
                    return lstLabels.ToArray();
                else
                {
                    // Default names are 1-based: Variable1, Variable2, and so on.
                    string[] asLabels = new string[NumVariables];
                    for (int i = 0; i < NumVariables; i++)
                        asLabels[i] = string.Format("Variable{0}", i + 1);
                    return asLabels;
                }
            }
        }

        /// <summary>
        /// Returns the column label for the respondent column.  
        /// </summary>
        public string RespondentColumnLabel { get { return strRespondentLabel; } }

        /// <summary>Gets a given respondent's demographic values. The returned object should
        /// be treated as read only!
        /// </summary>
        /// <param name="strRespID">The respondent identifier.</param>
        /// <returns>An array of demographic values or null if the respondent doesn't exist.</returns>
        public RespondentDemographicInfo this[string strRespID]
        {
            get
            {
                RespondentDemographicInfo info = null;
                // A null identifier throws from TryGetValue instead of returning null.
                if (dicRespondents.TryGetValue(strRespID, out info))
                    return info;

                return null;
            }
        }
        #endregion
        #region Analysis Methods

        public static string Analyze(string strFile, CultureInfo locale, IProgressMeter progress)
        {
            StringBuilder sbuild = new StringBuilder();
            try
            {
                // Errors are returned as the message text instead of thrown, so callers cannot
                // tell a summary from a failure by type.
                if (progress == null || !progress.CheckForCancel())
                {
                    DemographicFile file = Open(strFile, locale, progress);

                    sbuild.AppendFormat("Summary of {0}\n", strFile);
                    sbuild.AppendFormat("   Number of cases: {0}\n", file.NumRespondents);
                    sbuild.AppendFormat("   Number of variables per case: {0}\n", file.NumVariables);
                    if (file.HasLabels)
                    {
                        sbuild.AppendFormat("   The file contains these variable labels:\n");
                        foreach (string strLabel in file.VariableLabels)
                            sbuild.AppendFormat("      {0}\n", strLabel);
                    }
                    else
                        sbuild.AppendFormat("   The file does not contain labels.  Default labels will be used.\n");
                }
                else
                    sbuild.Append("**Canceled");
                return sbuild.ToString();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>Read headers in CSV file and the first row of data. If the labels are numeric,
        /// default labels (Variable1, Variable2...) are generated. Otherwise the labels from the CSV file
        /// are returned.
        /// </summary>
        /// <param name="strFile">CSV file.</param>
        /// <returns>CSV labels or default labels if row one contains numeric data.</returns>
        public static string[] GetVariableLabels(string strFile, CultureInfo locale)
        {
            string[] astrLabels;
            // Only the first row is read.
            using (CSVFile file = CSVFile.Open(strFile, locale))
                astrLabels = file.ReadLine();

            bool bHasLabels = false;

            if (astrLabels != null)
            {
                foreach (string strLabel in astrLabels)
                {
                    double d = 0;
                    // Any non-empty, non-numeric cell in the first row, including the identifier
                    // column, makes the row count as labels. TryParse uses the file's locale.
                    if (strLabel.Trim().Length > 0 && !double.TryParse(strLabel, NumberStyles.Float | NumberStyles.AllowThousands, locale, out d))
                    {
                        bHasLabels = true;
                        break;
                    }
                }
            }
            else
                return new string[0];

            // The result has one entry fewer than the row because the identifier column is
            // dropped. A row with no cells would give a negative array length.
            string[] strLabelArray = new string[astrLabels.Length - 1];

            if (bHasLabels)
            {
                for (int i = 1; i < astrLabels.Length; i++)
                {
                    strLabelArray[i - 1] = astrLabels[i];
                }
            }
            else
            {
                for (int i = 1; i < astrLabels.Length; i++)
                {
                    strLabelArray[i - 1] = string.Format("Variable{0}", i);
                }
            }
            return strLabelArray;
        }
        #endregion
        #region Demographic Utility Methods

        /// <summary>
        /// Parses the demographic file and determines the number of categories
        /// in each column.
        /// </summary>
        /// <returns>The number of categories for each column in the demographic file.</returns>
        public static int[] BuildDemographicCategories(string strFile, CultureInfo locale)
        {
            try
            {
                DemographicFile df = Open(strFile, locale, null);
                // Each entry holds the largest positive whole value seen in that column, or -1
                // once any value is not a positive whole number. For example, values 1, 3, 2 give
                // 3, while a 0, 2.5 or NaN gives -1 for good. A new int array already starts at
                // zero.
                int[] categories = new int[df.NumVariables];
                // Columns past the first respondent's width have no entry and are skipped.
                foreach (RespondentDemographicInfo respondent in df.dicRespondents.Values)
                {
                    for (int col = 0; col < respondent.NumVariables && col < categories.Length; col++)
                    {
                        // Once a column is marked -1 it is never reconsidered.
                        if (categories[col] >= 0)
                        {
                            // if the column is not a positive integer, mark it special (-1)
                            if (Math.Floor(respondent.Variables[col]) == Math.Ceiling(respondent.Variables[col])
                                && respondent.Variables[col] > 0)
                                categories[col] = Math.Max(categories[col], Convert.ToInt32(respondent.Variables[col]));
                            else
                                categories[col] = -1;
                        }
                    }
                }
                return categories;
            }
            catch
            {
                throw;
            }
        }
        #endregion
    }
    /* End of Class */
}
