using System.Globalization;

namespace BRASATEC.Application
{
    /// <summary>
    /// The host program's settings.
    /// </summary>
    public interface IApplicationSettings
    {
        /// <summary>
        /// Gets the culture in which data files are read.
        /// </summary>
        CultureInfo CurrentCulture { get; }
    }

    /// <summary>
    /// An object that the host program hands its settings to.
    /// </summary>
    public interface IRequireApplicationSettings
    {
        IApplicationSettings ApplicationSettings { get; set; }
    }
}
