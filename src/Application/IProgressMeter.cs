namespace BRASATEC.Application
{
    /// <summary>
    /// Shows the progress of a long operation and lets the user cancel it; the host program hands
    /// it in.
    /// </summary>
    public interface IProgressMeter
    {
        void EnableVisualProgress(bool bEnable);
        void EnableCancel(bool bEnable);
        void Begin();
        void End();
        bool CheckForCancel();
    }
}
