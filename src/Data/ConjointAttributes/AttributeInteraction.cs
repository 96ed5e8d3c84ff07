/*
 * Represents an unordered pair of attribute indices. The two-argument constructor stores the
 * smaller index first, and equality, hashing and ordering all work on that stored pair, so a pair
 * built either way round matches as a key and sorts consistently.
 */
using System;

namespace BRASATEC.Data.ConjointAttributes
{
	/// <summary>
	/// Summary description for AttributeInteraction.
	/// </summary>
	public class AttributeInteraction : IComparable
	{
		private int iAttribute1;
		private int iAttribute2;

		public int Attribute1
		{
			get
			{
				return this.iAttribute1;
			}
			set
			{
				this.iAttribute1 = value;
			}
		}

		public int Attribute2
		{
			get
			{
				return this.iAttribute2;
			}
			set
			{
				this.iAttribute2 = value;
			}
		}

		public static bool Equals(AttributeInteraction ai1, AttributeInteraction ai2)
		{
			// Two null references are equal through this reference check; exactly one null makes
			// the pair unequal.
			if (object.ReferenceEquals(ai1, ai2))
				return true;
			if (object.ReferenceEquals(ai1, null) || object.ReferenceEquals(ai2, null))
				return false;
			return ai1.Attribute1 == ai2.Attribute1 && ai1.Attribute2 == ai2.Attribute2;
		}

		public override bool Equals(object o)
		{
			// An argument of any other type becomes null through the as cast, so it compares
			// unequal.
			return AttributeInteraction.Equals(this, o as AttributeInteraction);
		}

		public override int GetHashCode()
		{
			// Scaling the first index by 397 before the XOR keeps swapped pairs apart, e.g. (1,2)
			// gives 397 ^ 2 = 399 while (2,1) gives 794 ^ 1 = 795.
			return (this.iAttribute1 * 397) ^ this.iAttribute2;
		}

		public static bool operator ==(AttributeInteraction ai1, AttributeInteraction ai2)
		{
			return AttributeInteraction.Equals(ai1, ai2);
		}

		public static bool operator !=(AttributeInteraction ai1, AttributeInteraction ai2)
		{
			return !(ai1 == ai2);
		}

		public AttributeInteraction()
		{
		}

		/// <summary>
		/// (5,2) and (2,5) both store Attribute1 = 2 and Attribute2 = 5, so they compare equal;
		/// equal inputs store the same index twice.
		/// </summary>
		public AttributeInteraction(int iAtt1, int iAtt2)
		{
			if (iAtt1 < iAtt2)
			{
				this.iAttribute1 = iAtt1;
				this.iAttribute2 = iAtt2;
			}
			else
			{
				this.iAttribute1 = iAtt2;
				this.iAttribute2 = iAtt1;
			}
		}

		#region IComparable Members

		public int CompareTo(object obj)
		{
			AttributeInteraction ai = obj as AttributeInteraction;
			// Orders by Attribute1, using Attribute2 only to break ties, so (1,9) sorts before
			// (2,0).
			if (this.Attribute1 < ai.Attribute1)
				return -1;
			else if (this.Attribute1 > ai.Attribute1)
				return 1;
			else if (this.Attribute2 < ai.Attribute2)
				return -1;
			else if (this.Attribute2 > ai.Attribute2)
				return 1;
			else
				return 0;
		}

		#endregion
	}
}
