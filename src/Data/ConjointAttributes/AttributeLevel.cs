namespace BRASATEC.Data.ConjointAttributes
{
    #region AttributeLevel

    /// <summary>
    /// A label paired with a numeric value; the value defaults to 0, which the owning attribute
    /// reads as "not yet set".
    /// </summary>
    public class AttributeLevel
    {
        #region Members
        private string strLabel = string.Empty;
        private double dVal = 0;
        #endregion

        #region Properties
        /// <summary>
        /// Gets and sets the attribute level label
        /// </summary>
        public string Label
        {
            get { return strLabel; }
            set { strLabel = value; }
        }

        /// <summary>
        /// Gets and sets the attribute level value
        /// </summary>
        public double Value
        {
            get { return dVal; }
            set { dVal = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless constructor kept so XmlSerializer can create instances.
        /// </summary>
        public AttributeLevel()
        {
        }

        public AttributeLevel(string strLabel, double dVal)
        {
            this.Label = strLabel;
            this.Value = dVal;
        }

        #endregion

    }

    #endregion
}
