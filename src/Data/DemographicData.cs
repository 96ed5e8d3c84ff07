using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

using BRASATEC.Data.IO;

using BRASATEC.Application;

namespace BRASATEC.Data
{
    /// <summary>
    /// Holds the path to a demographic file, loads it on request and looks up each respondent's
    /// values; path changes raise DemographicFileChanged and mark the object dirty.
    /// </summary>
    public class DemographicData : IRequireApplicationSettings, IDemographicData, ISupportDirtyEvents, ISupportErrorQueries
    {
        public event EventHandler DemographicFileChanged = null;
        
        public string DemographicsFile { get; set; }

        #region Constructors

        public DemographicData()
        {
            // Starts empty rather than null, so QueryErrors reports nothing until a path is set.
            this.DemographicsFile = string.Empty;
        }
        #endregion // Constructors

        #region IRequireApplicationSettings Members

        /// <summary>
        /// The application settings.
        /// </summary>
        [XmlIgnore]
        public IApplicationSettings ApplicationSettings { get; set; }

        #endregion

        #region IDemographicData Members

        public string GetDemographicFile()
        {
            return this.DemographicsFile;
        }

        public bool SetDemographicFile(string strDemoFile)
        {
            // The comparison ignores case, so changing only the letter case of the path fires no
            // event and leaves the dirty flag alone.
            if (string.Compare(this.DemographicsFile, strDemoFile, true) != 0)
            {
                this.DemographicsFile = strDemoFile;
                // The change event fires before SetDirty, so handlers see the new path while
                // IsDirty may still be false.
                if (this.DemographicFileChanged != null)
                    this.DemographicFileChanged(this, EventArgs.Empty);
                this.SetDirty();
            }
            // Returns the dirty state, not whether this call changed anything; an earlier unsaved
            // change also makes this true.
            return this.bIsDirty;
        }

        /// <summary>
        /// Retrieve the variable labels for the demographic file.  The first label is the respondent label.
        /// </summary>
        /// <returns>A list of labels for the respondent and the demographic variables.</returns>
        public string[] GetDemographicLabels()
        {
            // Needs ApplicationSettings to be set first, because the file is parsed with its
            // culture.
            return DemographicFile.GetVariableLabels(this.DemographicsFile, this.ApplicationSettings.CurrentCulture);
        }

        public int[] GetDemographicCategories()
        {
            return DemographicFile.BuildDemographicCategories(this.DemographicsFile, this.ApplicationSettings.CurrentCulture);
        }

        /// <summary>
        /// Read the demographic file and prepare to get the demographic data.
        /// </summary>
        public void ReadDemographicFile(IProgressMeter progress)
        {
            // Replaces any previously loaded file; GetRespondent answers only from the last
            // successful read.
            this.filDemographics = DemographicFile.Open(this.DemographicsFile, this.ApplicationSettings.CurrentCulture, progress);
        }

        /// <summary>
        /// Get the demographic information for the respondent.
        /// </summary>
        /// <param name="strRespID">The respondent ID</param>
        /// <param name="adDemographics">The demographics, if the respondent is on file and demographics have been read successfully - null, otherwise.</param>
        /// <returns>True if the respondent is on file and demographics have been read successfully, false otherwise.</returns>
        public bool GetRespondent(string strRespID, out double[] adDemographics)
        {
            // The file has not been read yet, so every lookup fails until ReadDemographicFile has
            // been called.
            if (this.filDemographics == null)
            {
                adDemographics = null;
                return false;
            }

            DemographicFile.RespondentDemographicInfo respDemoInfo = this.filDemographics[strRespID];
            if (respDemoInfo == null)
            {
                adDemographics = null;
                return false;
            }
            else
            {
                // Hands out the respondent's own array, so callers that change it change the
                // loaded data.
                adDemographics = respDemoInfo.Variables;
                return true;
            }
        }

        #endregion // IDemographicData Methods

        private DemographicFile filDemographics;

        #region ISupportDirtyEvents Members

        /// <summary>
        /// Fired when the dirty status of the object changes.
        /// </summary>
        public event DirtyEventHandler DirtyChanged = null;

        /// <summary>
        /// The dirty state of the object.
        /// </summary>
        private bool bIsDirty;
        /// <summary>
        /// Kept out of XML serialization, so a freshly loaded object always starts clean.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty { get { return this.bIsDirty; } }

        /// <summary>
        /// Mark the object as being dirty.
        /// </summary>
        public void SetDirty()
        {
            this.bIsDirty = true;

            // SetDirty raises DirtyChanged on every call, even when the object was already dirty.
            if (this.DirtyChanged != null)
                this.DirtyChanged(this, this.bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        /// <summary>
        /// Clear the dirty state of the object.
        /// </summary>
        public void ClearDirty()
        {
            this.bIsDirty = false;

            if (this.DirtyChanged != null)
                this.DirtyChanged(this, this.bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        #endregion // ISupportDirtyEvents Methods

        #region ISupportErrorQueries Members

        public IEnumerable<QueryErrorInfo> QueryErrors()
        {
            List<QueryErrorInfo> listErrors = new List<QueryErrorInfo>();

            // An empty or null path is not an error, so demographics are optional.
            if (!string.IsNullOrEmpty(this.DemographicsFile))
            {
                if (!File.Exists(this.DemographicsFile))
                    listErrors.Add(QueryErrorInfo.Create("Error: The demographic data file does not exist."));
                else
                {
                    // Builds a pattern such as "*.csv" from the path to match the entries in the
                    // filter; a file without an extension gives "*", which matches only a literal
                    // "*" entry.
                    string strExtension = string.Format("*{0}", Path.GetExtension(this.DemographicsFile));
                    string strFilter = DemographicFile.FileFilter;
                    // The filter is in the dialog format
                    // "Description|patterns|Description|patterns", so pieces at odd indexes hold
                    // the patterns.
                    string[] astrPieces = strFilter.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    // An odd count means a description has no matching pattern list.
                    if (astrPieces.Length % 2 == 1)
                        throw new Exception("The file filter could not be parsed correctly.");
                    List<string> listExtensions = new List<string>();
                    for (int i = 1; i < astrPieces.Length; i += 2)
                        listExtensions.AddRange(astrPieces[i].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                    bool bExtensionOk = false;
                    foreach (string strExt in listExtensions)
                    {
                        // Trim allows spaces after the ';' separators; the check ignores case, so
                        // ".CSV" matches "*.csv".
                        if (string.Compare(strExt.Trim(), strExtension, true) == 0)
                        {
                            bExtensionOk = true;
                            break;
                        }
                    }

                    if (!bExtensionOk)
                        listErrors.Add(QueryErrorInfo.Create("Error: The response file requires one of the following extensions: {0}", string.Join("; ", listExtensions.ToArray())));
                }
            }

            return listErrors;
        }

        #endregion // ISupportErrorQueries Methods
    }
}
