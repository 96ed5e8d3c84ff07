using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BRASATEC.Application;

#pragma warning disable 1591

namespace BRASATEC.Data.ConjointAttributes
{
    /// <summary>Stores the list of attributes and interactions for a conjoint survey</summary>
    public class AttributeTable : IAttributeInfo, ISupportDirtyEvents, ISupportErrorQueries
    {
        #region Members

        /// <summary>
        /// A list storing all of the attributes
        /// </summary>
        protected List<Attribute> lstAttributes = new List<Attribute>();

        /// <summary>
        /// A list storing all of the interaction pairs
        /// </summary>
        protected List<AttributeInteraction> lstInteractions = new List<AttributeInteraction>();
        /// <summary>
        /// The list starts with every value of AttributeCodingMethod until
        /// SetAvailableCodingMethods narrows it.
        /// </summary>
        protected List<AttributeCodingMethod> lstAvailableCodings = new List<AttributeCodingMethod>(EnumHelper.GetValuesArray<AttributeCodingMethod>());
        #endregion

        #region Serializable Properties

        /// <summary>Gets or sets a collection with all of the defined attributes.</summary>
        public Attribute[] Attributes
        {
            // Returns a new array each call, but the elements are the same Attribute objects, so
            // editing one through it changes this table.
            get { return lstAttributes.ToArray(); }
            // The setter does not raise DirtyChanged; loading through serialization leaves the
            // dirty flag as it was.
            set { lstAttributes = new List<Attribute>(value); }
        }

        /// <summary>Gets or sets a collection with all of the attribute level interactions.</summary>
        public AttributeInteraction[] Interactions
        {
            get { return lstInteractions.ToArray(); }
            set
            {
                // Interactions are kept in sorted order, so every path that replaces or edits them
                // re-sorts.
                lstInteractions = new List<AttributeInteraction>(value);
                SortInteractions();
            }
        }

        #endregion
        #region Helper Properties

        /// <summary>Gets an attribute directly from the collection.
        /// </summary>
        /// <param name="iIdx">Index of the attribute.  This is a zero-based index.</param>
        /// <returns>Attribute</returns>
        [System.Xml.Serialization.XmlIgnore()]
        public Attribute this[int iIdx]
        {
            get { return lstAttributes[iIdx]; }
            set { lstAttributes[iIdx] = value; }
        }

        /// <summary>Gets the actual number of defined attributes</summary>
        [System.Xml.Serialization.XmlIgnore()]
        public int AttributeCount
        {
            get { return lstAttributes.Count; }
        }

        /// <summary>Gets whether the attribute levels have numeric values specified.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool AttributeLevelValuesInitialized
        {
            get
            {
                // Labels and level values must be set on all attributes or on none; a mix throws
                // instead of returning a value. An empty table returns false.
                int iInitialized = 0;
                for (int iIdx = 0; iIdx < lstAttributes.Count; iIdx++)
                {
                    if (this[iIdx].LevelValuesInitialized)
                        iInitialized++;
                }
                if (iInitialized != 0 && iInitialized != lstAttributes.Count)
                    throw new Exception("Some attributes have initialized level values while others do not.  This is usually caused by an invalid ATT file.");
                return (iInitialized > 0);
            }
        }

        /// <summary>Gets whether the attribute labels are defined.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool AttributeLabelsInitialized
        {
            get
            {
                // Same all-or-none rule as the level values: a null or empty label counts as not
                // set, and a mix throws.
                int iInitialized = 0;
                for (int iIdx = 0; iIdx < lstAttributes.Count; iIdx++)
                {
                    if (this[iIdx].Label != null && this[iIdx].Label.Length > 0)
                        iInitialized++;
                }
                if (iInitialized != 0 && iInitialized != lstAttributes.Count)
                    throw new Exception("Some attributes have initialized labels while others do not.  This is usually caused by an invalid ATT file.");
                return (iInitialized > 0);
            }
        }

        /// <summary>Gets the actual number of defined attribute interactions</summary>
        [System.Xml.Serialization.XmlIgnore()]
        public int InteractionCount
        {
            get { return lstInteractions.Count; }
        }

        /// <summary>Gets the number of variable required to code the design matrix.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public int VariableCount
        {
            get
            {
                // Part worth coding adds k-1 variables for k levels, Linear and UserSpecified add
                // one, and Excluded adds none. For example, a 4-level part worth attribute adds 3
                // and a linear one adds 1, giving 4.
                int iVariableCount = 0;
                foreach (Attribute att in lstAttributes)
                {
                    if (att.CodingMethod == AttributeCodingMethod.PartWorth)
                        iVariableCount += att.LevelCount - 1; // k-1 method
                    else if (att.CodingMethod == AttributeCodingMethod.Linear || att.CodingMethod == AttributeCodingMethod.UserSpecified)
                        iVariableCount++; // only 1 variable
                }
                int iAtt1Count = 0;
                int iAtt2Count = 0;
                foreach (AttributeInteraction interaction in lstInteractions)
                {
                    // Each interaction adds the product of its two attributes' counts. A 4-level
                    // part worth attribute crossed with a linear one adds 3 × 1 = 3. An
                    // interaction with an Excluded attribute adds 0, and one with an index outside
                    // the attribute list is ignored, as QueryErrors warns.
                    iAtt1Count = 0;
                    iAtt2Count = 0;
                    if (interaction.Attribute1 < 0 || interaction.Attribute1 >= AttributeCount
                        || interaction.Attribute2 < 0 || interaction.Attribute2 >= AttributeCount)
                        continue;
                    if (this[interaction.Attribute1].CodingMethod == AttributeCodingMethod.PartWorth)
                        iAtt1Count = this[interaction.Attribute1].LevelCount - 1; // k-1 method
                    else if (this[interaction.Attribute1].CodingMethod == AttributeCodingMethod.Linear || this[interaction.Attribute1].CodingMethod == AttributeCodingMethod.UserSpecified)
                        iAtt1Count = 1; // only 1 variable
                    if (this[interaction.Attribute2].CodingMethod == AttributeCodingMethod.PartWorth)
                        iAtt2Count = this[interaction.Attribute2].LevelCount - 1;
                    else if (this[interaction.Attribute2].CodingMethod == AttributeCodingMethod.Linear || this[interaction.Attribute2].CodingMethod == AttributeCodingMethod.UserSpecified)
                        iAtt2Count = 1;
                    iVariableCount += iAtt1Count * iAtt2Count;
                }

                return iVariableCount;
            }
        }

        #endregion
        /// <summary>Constructor for <see cref="AttributeTable"/>
        /// </summary>
        public AttributeTable() {}

        #region Attribute Operations

        /// <summary>Gets the number of defined attributes.
        /// </summary>
        /// <returns>Number of defined attributes.</returns>
        public int GetAttributeCount()
        {
            return AttributeCount;
        }

        /// <summary>Gets the label for the attribute by index.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <returns>Label.</returns>
        public string GetAttributeLabel(int iAtt)
        {
            if (iAtt < 0 || iAtt >= AttributeCount)
                throw new ArgumentException();

            return lstAttributes[iAtt].Label;
        }

        /// <summary>Sets the label for the attribute.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <param name="strLabel">New label</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool SetAttributeLabel(int iAtt, string strLabel)
        {
            if (iAtt < 0 || iAtt >= AttributeCount)
                throw new ArgumentException();

            // The trimmed label is what is compared and stored, so a change in surrounding
            // whitespace alone does not mark the table dirty. A null label throws on Trim.
            if (strLabel.Trim() != lstAttributes[iAtt].Label)
            {
                lstAttributes[iAtt].Label = strLabel.Trim();
                SetDirty();
            }
            // Returns the table-wide flag, not whether this call changed anything. After any
            // earlier change it stays true until ClearDirty.
            return bIsDirty;
        }

        /// <summary>Gets the descriptive string for the attribute.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <returns>String</returns>
        public string GetAttributeInfoString(int iAtt)
        {
            if (iAtt < 0 || iAtt >= AttributeCount)
                throw new ArgumentException();

            string strLabel = lstAttributes[iAtt].Label;
            // Only part worth attributes show a level count in the text; any coding value outside
            // the four known cases throws.
            switch (lstAttributes[iAtt].CodingMethod)
            {
                case AttributeCodingMethod.PartWorth:
                    return string.Format("{0} [{1}, {2} levels]",
                        strLabel,
                        GetAttributeCodingMethodString(iAtt),
                        GetAttributeLevelCount(iAtt));
                case AttributeCodingMethod.Linear:
                case AttributeCodingMethod.UserSpecified:
                case AttributeCodingMethod.Excluded:
                    return string.Format("{0} [{1}]",
                        strLabel,
                        GetAttributeCodingMethodString(iAtt));
                default:
                    throw new Exception("The attribute coding method is invalid.");
            }
        }

        /// <summary>Gets the coding method for the attribute.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <returns>Coding method.</returns>
        public AttributeCodingMethod GetAttributeCodingMethod(int iAtt)
        {
            if (iAtt < 0 || iAtt >= AttributeCount)
                throw new ArgumentException();

            return lstAttributes[iAtt].CodingMethod;
        }

        /// <summary>Sets the attribute's coding method to the specified value.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <param name="coding">Coding method.</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool SetAttributeCodingMethod(int iAtt, AttributeCodingMethod coding)
        {
            if (iAtt < 0 || iAtt >= AttributeCount)
                throw new ArgumentException();

            if (coding != lstAttributes[iAtt].CodingMethod)
            {
                lstAttributes[iAtt].CodingMethod = coding;
                SetDirty();
            }
            return bIsDirty;
        }

        /// <summary>Gets the description for the coding method.
        /// </summary>
        /// <param name="coding">Coding method</param>
        /// <returns>Attribute description.</returns>
        public string GetAttributeCodingMethodString(AttributeCodingMethod coding)
        {
            return EnumHelper.ToDescription(coding);
        }

        /// <summary>Gets the description for the attribute's coding method.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <returns>Attribute description.</returns>
        public string GetAttributeCodingMethodString(int iAtt)
        {
            return GetAttributeCodingMethodString(GetAttributeCodingMethod(iAtt));
        }

        /// <summary>Gets the rank order of the attribute.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <returns>Rank order.</returns>
        public AttributeRankOrder GetAttributeRankOrder(int iAtt)
        {
            if (iAtt < 0 || iAtt >= AttributeCount)
                throw new ArgumentException();

            return lstAttributes[iAtt].RankOrder;
        }

        /// <summary>Sets the attribute's rank order to the specified value.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <param name="order">Attribute rank order.</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool SetAttributeRankOrder(int iAtt, AttributeRankOrder order)
        {
            if (iAtt < 0 || iAtt >= AttributeCount)
                throw new ArgumentException();

            if (order != lstAttributes[iAtt].RankOrder)
            {
                lstAttributes[iAtt].RankOrder = order;
                SetDirty();
            }
            return bIsDirty;
        }

        /// <summary>Gets the description for the attribute rank order preference.
        /// </summary>
        /// <param name="order">rank order.</param>
        /// <returns>Attribute rank order description.</returns>
        public string GetAttributeRankOrderString(AttributeRankOrder order)
        {
            return EnumHelper.ToDescription(order);
        }

        /// <summary>Gets the description for the attribute's rank order preference.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <returns>Attribute rank order description.</returns>
        public string GetAttributeRankOrderString(int iAtt)
        {
            return GetAttributeRankOrderString(GetAttributeRankOrder(iAtt));
        }

        /// <summary>Adds the attribute to the attribute list.
        /// </summary>
        /// <param name="att">Attribute</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool AddAttribute(Attribute att)
        {
            // Duplicate attributes are not checked; every add marks the table dirty.
            lstAttributes.Add(att);
            SetDirty();
            return bIsDirty;
        }

        /// <summary>Adds the attribute to the attribute list.
        /// </summary>
        /// <param name="strLabel">Label.</param>
        /// <param name="coding">Coding method.</param>
        /// <param name="order">Rank order.</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool AddAttribute(string strLabel, AttributeCodingMethod coding, AttributeRankOrder order)
        {
            return AddAttribute(new Attribute(strLabel, coding, order));
        }

        /// <summary>Removes the attribute from the attribute list.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool RemoveAttribute(int iAtt)
        {
            if (iAtt < 0 || iAtt >= AttributeCount)
                throw new ArgumentException();
            // Interactions with the removed attribute go with it, and the later attributes'
            // indexes in the others move down by one, which keeps the list in order.
            lstAttributes.RemoveAt(iAtt);
            for (int i = lstInteractions.Count - 1; i >= 0; i--)
            {
                if (lstInteractions[i].Attribute1 == iAtt || lstInteractions[i].Attribute2 == iAtt)
                    lstInteractions.RemoveAt(i);
                else
                {
                    if (lstInteractions[i].Attribute1 > iAtt)
                        lstInteractions[i].Attribute1--;
                    if (lstInteractions[i].Attribute2 > iAtt)
                        lstInteractions[i].Attribute2--;
                }
            }
            SetDirty();
            return bIsDirty;
        }

        /// <summary>Replaces the existing attribute table with a shallow copy of the argument.
        /// </summary>
        /// <param name="table">Attribute table.</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool SetAttributeTable(AttributeTable table)
        {
            // A null argument is ignored and does not set the dirty flag.
            if (table != null)
            {
                // Both tables now share the same lists, so an edit through either one shows in the
                // other.
                lstAttributes = table.lstAttributes; // shallow copy
                lstInteractions = table.lstInteractions; // shallow copy
                SetDirty();
            }
            return bIsDirty;
        }

        #endregion
        #region Attribute Level Operations

        /// <summary>Gets the number of defined levels for an attribute.
        /// </summary>
        /// <remarks>Attribute's level count is 0 for a non-part worth attribute.</remarks>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <returns>Number of defined levels.</returns>
        public int GetAttributeLevelCount(int iAtt)
        {
            // No range check, unlike the setters: a bad index throws from List instead of as an
            // ArgumentException.
            return lstAttributes[iAtt].LevelCount;
        }

        /// <summary>Gets the label for the attribute level.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <param name="iLev">Index of the level.</param>
        /// <returns>Label.</returns>
        public string GetAttributeLevelLabel(int iAtt, int iLev)
        {
            return lstAttributes[iAtt][iLev].Label;
        }

        /// <summary>Sets the label for the attribute level.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <param name="iLev">Index of the level.</param>
        /// <param name="strLabel">New label.</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool SetAttributeLevelLabel(int iAtt, int iLev, string strLabel)
        {
            if (iAtt < 0 || iAtt >= AttributeCount)
                throw new ArgumentException();
            if (iLev < 0 || iLev >= lstAttributes[iAtt].LevelCount)
                throw new ArgumentException();

            if (strLabel.Trim() != lstAttributes[iAtt][iLev].Label)
            {
                lstAttributes[iAtt][iLev].Label = strLabel.Trim();
                SetDirty();
            }
            return bIsDirty;
        }

        /// <summary>Gets the (actual) attribute level value.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <param name="iLev">Index of the level.</param>
        /// <returns>Attribute level value.</returns>
        public double GetAttributeLevelValue(int iAtt, int iLev)
        {
            return lstAttributes[iAtt][iLev].Value;
        }

        /// <summary>Sets the (actual) attribute level value.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <param name="iLev">Index of the level.</param>
        /// <param name="dValue">New value.</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool SetAttributeLevelValue(int iAtt, int iLev, double dValue)
        {
            if (iAtt < 0 || iAtt >= AttributeCount)
                throw new ArgumentException();
            if (iLev < 0 || iLev >= lstAttributes[iAtt].LevelCount)
                throw new ArgumentException();

            if (dValue != lstAttributes[iAtt][iLev].Value)
            {
                lstAttributes[iAtt][iLev].Value = dValue;
                SetDirty();
            }
            return bIsDirty;
        }

        /// <summary>Adds a new level to the specified attribute.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <param name="strLabel">New label.</param>
        /// <param name="dValue">New value.</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool AddAttributeLevel(int iAtt, string strLabel, double dValue)
        {
            if (iAtt < 0 || iAtt >= AttributeCount)
                throw new ArgumentException();
            lstAttributes[iAtt].AddLevel(new AttributeLevel(strLabel, dValue));
            SetDirty();
            return bIsDirty;
        }

        /// <summary>Removes a level from an attribute's level collection.
        /// </summary>
        /// <param name="iAtt">Index of the attribute.</param>
        /// <param name="iLev">Index of the level.</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool RemoveAttributeLevel(int iAtt, int iLev)
        {
            if (iAtt < 0 || iAtt >= AttributeCount)
                throw new ArgumentException();
            if (iLev < 0 || iLev >= lstAttributes[iAtt].LevelCount)
                throw new ArgumentException();
            lstAttributes[iAtt].RemoveLevel(iLev);
            SetDirty();
            return bIsDirty;
        }

        #endregion
        #region Attribute Interaction Operations

        /// <summary>Gets the number of interactions that have been defined.
        /// </summary>
        /// <returns>Number of defined attribute interactions.</returns>
        public int GetInteractionCount()
        {
            return InteractionCount;
        }

        /// <summary>Gets the indexes of the two attributes that comprise the interaction.
        /// </summary>
        /// <param name="iIdx">Index of the interaction.</param>
        /// <param name="iAtt1">Index of attribute1 referenced by reference.</param>
        /// <param name="iAtt2">Index of attribute2 referenced by reference.</param>
        public void GetInteraction(int iIdx, ref int iAtt1, ref int iAtt2)
        {
            if (iIdx < 0 || iIdx >= InteractionCount)
                throw new ArgumentException();
            // Interactions builds a fresh array on every access, so each read here copies the
            // whole list.
            iAtt1 = Interactions[iIdx].Attribute1;
            iAtt2 = Interactions[iIdx].Attribute2;
        }

        /// <summary>Sets the indexes of the two attributes that comprise the interaction.
        /// </summary>
        /// <param name="iIdx">Index of the interaction.</param>
        /// <param name="iAtt1">Index of first attribute.</param>
        /// <param name="iAtt2">Index of second attribute.</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool SetInteraction(int iIdx, int iAtt1, int iAtt2)
        {
            if (iIdx < 0 || iIdx >= InteractionCount)
                throw new ArgumentException();

            // Edits go through the array copy from Interactions; they reach the stored
            // interactions only if AttributeInteraction is a reference type.
            if (iAtt1 != Interactions[iIdx].Attribute1 || iAtt2 != Interactions[iIdx].Attribute2)
            {
                Interactions[iIdx].Attribute1 = iAtt1;
                Interactions[iIdx].Attribute2 = iAtt2;
                SetDirty();
            }
            // Re-sorting can move the edited interaction, so iIdx may no longer refer to it
            // afterwards.
            SortInteractions();

            return bIsDirty;
        }

        /// <summary>Adds the interaction.
        /// </summary>
        /// <param name="iAtt1">Index of first attribute.</param>
        /// <param name="iAtt2">Index of second attribute.</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool AddInteraction(int iAtt1, int iAtt2)
        {
            // A pair that already exists, in either order, is not added and does not set the dirty
            // flag. The order rule is the one the DoesInteractionExist remarks state.
            AttributeInteraction ai = new AttributeInteraction(iAtt1, iAtt2);
            foreach (AttributeInteraction interaction in lstInteractions)
            {
                if (ai == interaction)
                    return bIsDirty;
            }
            lstInteractions.Add(ai);
            // Sorting happens before SetDirty, so DirtyChanged handlers see the list already in
            // order.
            SortInteractions();
            SetDirty();
            return bIsDirty;
        }

        /// <summary>Removes an interaction from the interaction list.
        /// </summary>
        /// <param name="iIdx">Index of the interaction.</param>
        /// <returns>Boolean indicating whether the table is dirty</returns>
        public bool RemoveInteraction(int iIdx)
        {
            if (iIdx < 0 || iIdx >= InteractionCount)
                throw new ArgumentException();
            // Removing from a sorted list keeps it sorted, so no re-sort is needed.
            lstInteractions.RemoveAt(iIdx);
            SetDirty();
            return bIsDirty;
        }

        /// <summary>Checks whether the interaction exists in the list.
        /// </summary>
        /// <remarks>The attribute order does not matter.  The pair iAtt1-iAtt2 is
        /// considered equal to iAtt2-iAtt1.
        /// </remarks>
        /// <param name="iAtt1">Index of first attribute.</param>
        /// <param name="iAtt2">Index of second attribute.</param>
        /// <returns>True if the interaction exists, false if it does not.</returns>
        public bool DoesInteractionExist(int iAtt1, int iAtt2)
        {
            AttributeInteraction ai = new AttributeInteraction(iAtt1, iAtt2);
            foreach (AttributeInteraction interaction in lstInteractions)
            {
                if (ai == interaction)
                    return true;
            }
            return false;
        }

        /// <summary>Gets the interaction index for the specified interaction.
        /// </summary>
        /// <param name="iAtt1">Index of first attribute.</param>
        /// <param name="iAtt2">Index of second attribute.</param>
        /// <returns>Index or -1 if the interaction does not exist.</returns>
        public int GetInteractionIdx(int iAtt1, int iAtt2)
        {
            AttributeInteraction ai = new AttributeInteraction(iAtt1, iAtt2);
            for (int i = 0; i < lstInteractions.Count; i++)
            {
                if (ai == lstInteractions[i])
                    return i;
            }
            return -1;
        }

        /// <summary>Gets the number of variables required to code the interaction.
        /// </summary>
        /// <param name="iIdx">Index of the interaction.</param>
        /// <returns>Number of terms required to code the interaction.</returns>
        public int GetInteractionTermCount(int iIdx)
        {
            if (iIdx < 0 || iIdx >= InteractionCount)
                throw new ArgumentException();

            return GetInteractionTermCount(lstInteractions[iIdx].Attribute1, lstInteractions[iIdx].Attribute2);
        }

        /// <summary>Gets the number of variables required to code the interaction defined by the two attributes.
        /// </summary>
        /// <param name="iAtt1">Index of the first attribute.</param>
        /// <param name="iAtt2">Index of the second attribute.</param>
        /// <returns>Number of terms required to code the interaction.</returns>
        public int GetInteractionTermCount(int iAtt1, int iAtt2)
        {
            // Part worth attributes count all k levels here, not k-1 as in VariableCount. For
            // example, a 4-level part worth attribute crossed with a linear one gives 4 × 1 = 4
            // terms. Excluded attributes give 0.
            int iAtt1Count = 0;
            int iAtt2Count = 0;
            if (lstAttributes[iAtt1].CodingMethod == AttributeCodingMethod.PartWorth)
                iAtt1Count = lstAttributes[iAtt1].LevelCount;
            else if (lstAttributes[iAtt1].CodingMethod == AttributeCodingMethod.Linear || lstAttributes[iAtt1].CodingMethod == AttributeCodingMethod.UserSpecified)
                iAtt1Count = 1;
            if (lstAttributes[iAtt2].CodingMethod == AttributeCodingMethod.PartWorth)
                iAtt2Count = lstAttributes[iAtt2].LevelCount;
            else if (lstAttributes[iAtt2].CodingMethod == AttributeCodingMethod.Linear || lstAttributes[iAtt2].CodingMethod == AttributeCodingMethod.UserSpecified)
                iAtt2Count = 1;
            return iAtt1Count * iAtt2Count;
        }

        /// <summary>Gets the number of variables required to code all interactions.
        /// </summary>
        /// <returns>Number of terms required to code all interactions.</returns>
        public int GetTotalInteractionTerms()
        {
            // Sums GetInteractionTermCount over all interactions, so it uses the full level
            // counts, not k-1.
            int iTotal = 0;
            for (int i = 0; i < InteractionCount; i++)
            {
                iTotal += GetInteractionTermCount(i);
            }
            return iTotal;
        }

        #endregion
        #region Misc. Functions

        public void SetAvailableCodingMethods(params AttributeCodingMethod[] codings)
        {
            // Replaces the whole list; passing no arguments leaves no coding method available.
            lstAvailableCodings.Clear();
            lstAvailableCodings.AddRange(codings);
        }

        public IEnumerable<AttributeCodingMethod> GetAvailableCodingMethods()
        {
            // Returns the live list, so a caller casting it back to a List can change the table's
            // choices.
            return lstAvailableCodings;
        }

        public int GetEstimationParameterCount()
        {
            // Uses the same counting as VariableCount: k-1 per part worth attribute, 1 for Linear
            // or UserSpecified, 0 for Excluded. Each interaction adds the product of its two
            // counts.
            int iTotal = 0;
            foreach (Attribute att in lstAttributes)
            {
                switch (att.CodingMethod)
                {
                    case AttributeCodingMethod.PartWorth:
                        iTotal += att.LevelCount - 1; break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserSpecified:
                        iTotal++; break;
                }
            }
            int iAtt1Count, iAtt2Count; 
            foreach (AttributeInteraction ia in lstInteractions)
            {
                iAtt1Count = 0;
                iAtt2Count = 0;
                switch (lstAttributes[ia.Attribute1].CodingMethod)
                {
                    case AttributeCodingMethod.PartWorth:
                        iAtt1Count = lstAttributes[ia.Attribute1].LevelCount - 1; break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserSpecified:
                        iAtt1Count = 1; break;
                }
                switch (lstAttributes[ia.Attribute2].CodingMethod)
                {
                    case AttributeCodingMethod.PartWorth:
                        iAtt2Count = lstAttributes[ia.Attribute2].LevelCount - 1; break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserSpecified:
                        iAtt2Count = 1; break;
                }
                iTotal += iAtt1Count * iAtt2Count;
            }

            return iTotal;
        }
        #endregion

        #region ISupportDirtyEvents Members

        private DirtyEventHandler DirtyChangedHandler;

        /// <summary>
        /// Raised when the attributes or interactions have changed.
        /// </summary>
        public event DirtyEventHandler DirtyChanged
        {
            // Synchronized accessors lock on this instance while subscribing or unsubscribing.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { DirtyChangedHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { DirtyChangedHandler -= value; }
        }

        /// <summary>
        /// Gets a flag indicating whether the attributes or interaction list has changed.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool IsDirty
        {
            get { return bIsDirty; }
        }
        private bool bIsDirty;

        /// <summary>
        /// Sets the dirty flag and raises the DirtyChanged event.
        /// </summary>
        public void SetDirty()
        {
            // The event fires on every call, even when the table was already dirty, so handlers
            // can run many times for one edit session.
            bIsDirty = true;
            if (DirtyChangedHandler != null)
                DirtyChangedHandler(this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        /// <summary>
        /// Clears the dirty flag and raises the DirtyChanged event.
        /// </summary>
        public void ClearDirty()
        {
            bIsDirty = false;
            if (DirtyChangedHandler != null)
                DirtyChangedHandler(this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        // Orders the interaction list using the interactions' CompareTo.
        private void SortInteractions()
        {
            // Exchange sort by CompareTo. It runs in quadratic time and does not keep equal items
            // in their original order.
            for (int i = 0; i < lstInteractions.Count - 1; i++)
            {
                for (int j = i + 1; j < lstInteractions.Count; j++)
                {
                    if (lstInteractions[i].CompareTo(lstInteractions[j]) > 0)
                    {
                        AttributeInteraction ai = lstInteractions[i];
                        lstInteractions[i] = lstInteractions[j];
                        lstInteractions[j] = ai;
                    }
                }
            }
        }

        #endregion

        #region ISupportErrorQueries Members

        /// <summary>
        /// Returns a collection of warnings and errors in the data that could result in invalid 
        /// or less than ideal results.
        /// </summary>
        public IEnumerable<QueryErrorInfo> QueryErrors()
        {
            List<QueryErrorInfo> lstErrors = new List<QueryErrorInfo>();

            // UserSpecified and Excluded attributes get no level checks. Part worth and Linear
            // need at least two levels, and Linear also needs level values.
            if (AttributeCount > 0)
            {
                foreach (Attribute attr in Attributes)
                {
                    switch (attr.CodingMethod)
                    {
                        case AttributeCodingMethod.UserSpecified:
                        case AttributeCodingMethod.Excluded:
                            break;
                        case AttributeCodingMethod.PartWorth:
                            if (attr.LevelCount < 2)
                                lstErrors.Add(QueryErrorInfo.Create("Error: '{0}' [Part Worth] requires at least two levels to be defined.", attr.Label));
                            break;
                        case AttributeCodingMethod.Linear:

                            if (attr.LevelCount < 2)
                                lstErrors.Add(QueryErrorInfo.Create("Error: '{0}' [Linear] requires at least two levels to be defined.", attr.Label));
                            else if (!attr.LevelValuesInitialized)
                                lstErrors.Add(QueryErrorInfo.Create("Error: '{0}' [Linear] requires the level values to be defined.", attr.Label));
                            break;
                    }
                }
            }
            else
            {
                lstErrors.Add(QueryErrorInfo.Create("Error: There are no defined attributes."));
            }

            // Interactions are numbered from 1 in messages. Invalid index and Excluded problems
            // are only warnings; the range check comes first so that the Attributes lookups below
            // cannot go out of range.
            for (int i = 0; i < InteractionCount; i++)
            {
                AttributeInteraction interaction = Interactions[i];

                if (interaction.Attribute1 <0 || interaction.Attribute1 >= AttributeCount
                    || interaction.Attribute2 < 0 || interaction.Attribute2 >= AttributeCount)
                {
                    lstErrors.Add(QueryErrorInfo.Create(QueryErrorInfo.ErrorTypes.Warning,
                        "Warning: Ignoring interaction #{0} because one of the "
                        + " attributes does not exist.", i + 1));
                }
                else if(Attributes[interaction.Attribute1].CodingMethod == AttributeCodingMethod.Excluded)
                {
                    lstErrors.Add(QueryErrorInfo.Create(QueryErrorInfo.ErrorTypes.Warning,
                        "Warning: Ignoring interaction #{0} because one of the "
                        + "attributes is excluded.", i + 1));
                }
                else if (Attributes[interaction.Attribute2].CodingMethod == AttributeCodingMethod.Excluded)
                {
                    lstErrors.Add(QueryErrorInfo.Create(QueryErrorInfo.ErrorTypes.Warning,
                        "Warning: Ignoring interaction #{0} because one of the attributes is excluded.", i + 1));
                }
            }

            // Reports an error when every attribute is Excluded or lacks variables, because the
            // count comes out as zero.
            if(VariableCount == 0)
                lstErrors.Add(QueryErrorInfo.Create("Error: The number of parameters to estimate is zero."));

            return lstErrors;
        }
        #endregion
    }
}
