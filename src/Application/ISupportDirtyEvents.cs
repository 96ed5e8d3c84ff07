using System;

namespace BRASATEC.Application
{
    /// <summary>
    /// Handles a change of an object's dirty state.
    /// </summary>
    public delegate void DirtyEventHandler(object sender, DirtyEventArgs e);

    /// <summary>
    /// Tells the handlers of DirtyChanged whether the object is now dirty; the two shared instances
    /// Dirty and NotDirty are the only ones.
    /// </summary>
    public class DirtyEventArgs : EventArgs
    {
        public static readonly DirtyEventArgs Dirty = new DirtyEventArgs(true);
        public static readonly DirtyEventArgs NotDirty = new DirtyEventArgs(false);

        private bool bIsDirty;

        private DirtyEventArgs(bool bIsDirty)
        {
            this.bIsDirty = bIsDirty;
        }

        /// <summary>
        /// Gets whether the object that raised the event is dirty.
        /// </summary>
        public bool IsDirty
        {
            get { return bIsDirty; }
        }
    }

    /// <summary>
    /// An object that tracks unsaved changes and raises DirtyChanged when they are set or cleared.
    /// </summary>
    public interface ISupportDirtyEvents
    {
        event DirtyEventHandler DirtyChanged;
        bool IsDirty { get; }
        void SetDirty();
        void ClearDirty();
    }
}
