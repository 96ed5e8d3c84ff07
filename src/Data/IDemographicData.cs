/*
 * Supplies per-respondent demographic variables from a file. ReadDemographicFile must run before
 * GetRespondent, which otherwise returns false.
 */
using System;

using BRASATEC.Application;

namespace BRASATEC.Data
{
    public interface IDemographicData
    {
        event EventHandler DemographicFileChanged;

        string GetDemographicFile();
        bool SetDemographicFile(string strDemoFile);
        string[] GetDemographicLabels();
        int[] GetDemographicCategories();
        void ReadDemographicFile(IProgressMeter progress);

        /// <summary>
        /// On failure the out array is null and the method returns false.
        /// </summary>
        bool GetRespondent(string strRespID, out double[] adDemographics);
    }
}
