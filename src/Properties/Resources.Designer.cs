namespace BRASATEC.Data.Properties
{
    /// <summary>
    /// A strongly typed class for looking up the library's resources, such as the tool button
    /// images of AttributeView.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Gets the ResourceManager of this class's resources.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("BRASATEC.Data.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Copy
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Copy"); }
        }

        internal static global::System.Drawing.Bitmap HideInteractions
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("HideInteractions"); }
        }

        internal static global::System.Drawing.Bitmap Paste
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Paste"); }
        }

        internal static global::System.Drawing.Bitmap ShowInteractions
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ShowInteractions"); }
        }
    }
}
