using System;
using System.Xml.Serialization;
using BRASATEC.Application;

namespace BRASATEC.Data {
	/// <summary>
	/// Represents a single respondent filter.
	/// </summary>
	public class RespondentFilter {
		/// <summary>
		/// Gets or sets the variable associated with this respondent filter.
		/// </summary>
		/// <value>A non-zero integer representing the variable associated with the filter, or -1 if the 
		/// filter variable is invalid.</value>
		public int Variable { get; set; }
		/// <summary>
		/// Gets or sets the comparator used by this respondent filter.
		/// </summary>
		/// <value>A <see cref="RespondentFilterComparator"/> value.</value>
		public RespondentFilterComparator Comparator { get; set; }
		/// <summary>
		/// Gets or sets the value against which the filter will be compared.
		/// </summary>
		/// <value>A double-precision floating-point value.</value>
		public double CompareValue { get; set; }
		/// <summary>
		/// Gets a value indicating whether this respondent filter is valid.
		/// </summary>
		/// <value>A Boolean value: true if the filter is valid, false otherwise.</value>
		public bool IsValid {
			get {
				// Variable is 1-based because IsQualified indexes the respondent array with
				// Variable - 1; a NaN CompareValue marks a value the user has not filled in.
				return (Variable >= 1 && !double.IsNaN(CompareValue));
			}
		}
		/// <summary>
		/// Gets a value indicating whether this respondent filter is empty.
		/// </summary>
		/// <value>A Boolean value: true if the filter is empty, false otherwise.</value>
		public bool IsEmpty {
			get {
				// Empty means both parts are unset, so a filter with only one part missing is
				// neither empty nor valid and is reported by QueryErrors.
				return (Variable == -1 && double.IsNaN(CompareValue));
			}
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RespondentFilter"/> class.
		/// </summary>
		public RespondentFilter() { }
		/// <summary>
		/// Initializes a new instance of the <see cref="RespondentFilter"/> class
		/// with the given properties.
		/// </summary>
		/// <param name="iVariable">The filter variable, as an integer greater than or equal to 1.</param>
		/// <param name="enumComparator">The filter comparator, as a 
		/// value of the <see cref="RespondentFilterComparator"/> enumeration.</param>
		/// <param name="dCompareValue">The value against which the filter should compare itself.</param>
		public RespondentFilter(int iVariable, RespondentFilterComparator enumComparator, double dCompareValue) {
			// No range check here, so an invalid filter can be built and stored; validity is
			// judged later through IsValid.
			Variable = iVariable;
			Comparator = enumComparator;
			CompareValue = dCompareValue;
		}
	}
}
