namespace BRASATEC.Application
{
    /// <summary>
    /// Handles a file name that the user has changed.
    /// </summary>
    public delegate void FileNameChangedHandler(string strFileName);
}
