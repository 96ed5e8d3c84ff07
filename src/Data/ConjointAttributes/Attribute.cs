using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;


namespace BRASATEC.Data.ConjointAttributes
{
    #region Attributes

    public class Attribute
    {
        #region Members
        private string strLabel = string.Empty;
        private List<AttributeLevel> lstLevels = new List<AttributeLevel>();
        private AttributeCodingMethod enumCoding;
        private AttributeRankOrder enumOrder;
        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets the label for the attribute
        /// </summary>
        public string Label
        {
            get { return strLabel; }
            set { strLabel = value; }
        }

        /// <summary>
        /// Gets and sets the coding method for the attribute
        /// </summary>
        public AttributeCodingMethod CodingMethod
        {
            get { return enumCoding; }
            set { enumCoding = value; }
        }

        /// <summary>
        /// Gets or sets the rank order for the attribute
        /// </summary>
        public AttributeRankOrder RankOrder
        {
            get { return enumOrder; }
            set { enumOrder = value; }
        }

        /// <summary>
        /// Gets or sets the attribute levels
        /// </summary>
        public AttributeLevel[] Levels
        {
            // Returns a copy, so changing elements of the returned array does not add or remove
            // levels; the level objects themselves are shared.
            get
            { return lstLevels.ToArray(); }
            // Copies the incoming array into a new list, replacing all levels; a null array throws
            // ArgumentNullException.
            set
            { lstLevels = new List<AttributeLevel>(value); }
        }

        /// <summary>
        /// Gets or sets the attribute levels by index
        /// </summary>
        /// <param name="iIndex">The index of the attribute level</param>
        /// <returns>The value of the AttributeLevel at the given index</returns>
        [XmlIgnore]
        public AttributeLevel this[int iIndex]
        {
            // Index must be in 0..LevelCount-1, otherwise ArgumentOutOfRangeException.
            get { return lstLevels[iIndex]; }
            set { lstLevels[iIndex] = value; }
        }

        /// <summary>
        /// Gets the number of attribute levels
        /// </summary>
        [XmlIgnore]
        public int LevelCount
        {
            get { return lstLevels.Count; }
        }

        /// <summary>
        /// Checks if any level value is not 0
        /// </summary>
        [XmlIgnore]
        public bool LevelValuesInitialized
        {
            get
            {
                // True as soon as one level is non-zero, e.g. values {0, 0, 2.5} give true; no
                // levels, or all zero, give false.
                for (int i = 0; i < this.LevelCount; i++)
                {
                    if (this[i].Value != 0)
                        return true;
                }
                return false;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Needed by XmlSerializer, which fills the object through the public properties, including
        /// Levels.
        /// </summary>
        public Attribute()
        {
        }

        /// <summary>
        /// Instantiates an attribute
        /// </summary>
        /// <param name="strLabel">The label of the attribute</param>
        /// <param name="enumCoding">The coding method of the attribute</param>
        /// <param name="enumOrder">The rank order of the attribute</param>
        public Attribute(string strLabel, AttributeCodingMethod enumCoding, AttributeRankOrder enumOrder)
        {
            this.Label = strLabel;
            this.CodingMethod = enumCoding;
            this.RankOrder = enumOrder;
        }

        /// <summary>
        /// Instantiates an attribute
        /// </summary>
        /// <param name="strLabel">The label of the attribute</param>
        /// <param name="enumCoding">The coding method of the attribute</param>
        /// <param name="enumOrder">The rank order of the attribute</param>
        /// <param name="lstLevels">The list of levels</param>
        public Attribute(string strLabel, AttributeCodingMethod enumCoding, AttributeRankOrder enumOrder, List<AttributeLevel> lstLevels)
        {
            this.Label = strLabel;
            this.CodingMethod = enumCoding;
            this.RankOrder = enumOrder;
            // Stores the caller's list itself, so later changes to that list show up in this
            // attribute and the reverse; a null list makes later level calls throw.
            this.lstLevels = lstLevels;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds an attribute level
        /// </summary>
        /// <param name="lev">The level being added</param>
        public void AddLevel(AttributeLevel lev)
        {
            // Duplicates and null are accepted as given; nothing is checked.
            lstLevels.Add(lev);
        }

        /// <summary>
        /// Removes an attribute level at a given index
        /// </summary>
        /// <param name="iIndex">The index of the level to be removed</param>
        public void RemoveLevel(int iIndex)
        {
            // Later levels shift down one position, so stored indices past iIndex become stale.
            lstLevels.RemoveAt(iIndex);
        }

        /// <summary>
        /// Removes all attribute levels
        /// </summary>
        public void RemoveAllLevels()
        {
            lstLevels.Clear();
        }

        #endregion



    }


    #endregion
}
