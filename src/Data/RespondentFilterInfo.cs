using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BRASATEC.Application;

namespace BRASATEC.Data {
	/// <summary>
	/// Implements the respondent-filter portion of a project file.
	/// </summary>
	public class RespondentFilterInfo : IRespondentFilterInfo, ISupportDirtyEvents, ISupportErrorQueries {
		/// <summary> 
		/// Flag indicating whether respondent filters are enabled. If they are enabled and the
		/// respondent does not qualify (using IsQualified), the respondent data are not shown.
		/// </summary>
		bool bEnabled;

		/// <summary>
		/// Gets the filters associated with this respondent filter set, as a respondent filter array.
		/// </summary>
		public RespondentFilter[] Filters {
			get {
				// Empty filters are dropped from this copy only; the stored list, FilterCount and
				// the indexer still include them.
				List<RespondentFilter> lstFilters = new List<RespondentFilter>( lstRespFilters );
				lstFilters.RemoveAll( delegate( RespondentFilter filter ) {
					return filter.IsEmpty;
				} );
				return lstFilters.ToArray();
			}
			set {
				// Replaces the list with a copy of the given array without raising the dirty
				// state.
				lstRespFilters = new List<RespondentFilter>( value );
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether respondent filters are enabled.
		/// </summary>
		/// <value><c>true</c> if respondent filters are enabled; <c>false</c> if respondent filters are disabled.</value>
		public bool Enabled {
			get {
				return bEnabled;
			}
			set {
				bEnabled = value;
			}
		}
		/// <summary>
		/// Gets or sets the respondent filter at the specified zero-based index.
		/// </summary>
		[XmlIgnore]
		public RespondentFilter this[int iIdx] {
			get {
				// The index counts every stored filter, empty ones included, so it can differ from
				// the position in the Filters array.
				return lstRespFilters[iIdx];
			}
			set {
				lstRespFilters[iIdx] = value;
				SetDirty();
			}
		}
		/// <summary>
		/// Gets the number of filters in this filterset.
		/// </summary>
		/// <value>An integer value representing the number of filters in this filterset.</value>
		[XmlIgnore]
		public int FilterCount {
			get {
				return lstRespFilters.Count;
			}
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="RespondentFilterInfo"/> class.
		/// </summary>
		public RespondentFilterInfo() { }
		/// <summary>
		/// Gets the number of filters in this filterset.
		/// </summary>
		/// <returns>The number of filters in this filterset.</returns>
		public int GetRespondentFilterCount() {
			return lstRespFilters.Count;
		}
		/// <summary>
		/// Gets a given respondent filter.
		/// </summary>
		/// <param name="iIdx">The given filter number.</param>
		/// <param name="iVariable">A 32-bit signed integer, returned by reference, containing the filter variable.</param>
		/// <param name="comparator">A <see cref="RespondentFilterComparator"/> value, returned by reference, containing the filter comparator.</param>
		/// <param name="dCompareValue">A double-precision float-point value, returned by reference, containing the value against which
		/// the given filter is compared.</param>
		public void GetRespondentFilter( int iIdx, ref int iVariable, ref RespondentFilterComparator comparator, ref double dCompareValue ) {
			if( iIdx < 0 || iIdx >= lstRespFilters.Count )
				throw new ArgumentException();
			iVariable = lstRespFilters[iIdx].Variable;
			comparator = lstRespFilters[iIdx].Comparator;
			dCompareValue = lstRespFilters[iIdx].CompareValue;
		}
		/// <summary>
		/// Sets a given respondent filter.
		/// </summary>
		/// <param name="iIdx">A zero-based index containing the filter number to set.</param>
		/// <param name="iVariable">A 32-bit signed integer value representing the new filter variable (must be greater than or equal to 1).</param>
		/// <param name="comparator">A <see cref="RespondentFilterComparator"/> value, representing the comparator.</param>
		/// <param name="dCompareValue">A double-precision floating point value, representing the value against which
		/// the given filter should be compared.</param>
		/// <returns><c>true</c> if the given filter information was modified; <c>false</c> otherwise.</returns>
		public bool SetRespondentFilter( int iIdx, int iVariable, RespondentFilterComparator comparator, double dCompareValue ) {
			if( iIdx < 0 || iIdx >= lstRespFilters.Count )
				throw new ArgumentException();
			// Only an actual change marks the object dirty. A NaN CompareValue never compares
			// equal, so setting NaN over NaN still counts as a change.
			if( lstRespFilters[iIdx].Variable != iVariable || 
				lstRespFilters[iIdx].Comparator != comparator ||
				lstRespFilters[iIdx].CompareValue != dCompareValue ) {
				lstRespFilters[iIdx].Variable = iVariable;
				lstRespFilters[iIdx].Comparator = comparator;
				lstRespFilters[iIdx].CompareValue = dCompareValue;
				SetDirty();
			}
			// The return value is the overall dirty flag, so it is true when an earlier edit left
			// the object dirty even if this call changed nothing.
			return bIsDirty;
		}
		/// <summary>
		/// Adds a new filter to the end of the collection of filters.
		/// </summary>
		/// <param name="filter">The filter to add.</param>
		/// <returns><c>true</c> if the filter was added successfully; <c>false</c> otherwise.</returns>
		public bool AddRespondentFilter( RespondentFilter filter ) {
			// The filter is stored by reference, so later changes made through the caller's object
			// also change this set without marking it dirty.
			lstRespFilters.Add( filter );
			SetDirty();
			return bIsDirty;
		}
		/// <summary>
		/// Adds a new filter to the collection of filters.
		/// </summary>
		/// <param name="iVariable">The filter variable.</param>
		/// <param name="comparator">The filter comparator, as an element of a
		/// <see cref="RespondentFilterComparator"/>.</param>
		/// <param name="dCompareValue">The double-precision floating-point value against which the 
		/// filter should be compared.</param>
		public bool AddRespondentFilter( int iVariable, RespondentFilterComparator comparator, double dCompareValue ) {
			return AddRespondentFilter( new RespondentFilter( iVariable, comparator, dCompareValue ) );
		}
		/// <summary>
		/// Removes the specified filter.
		/// </summary>
		/// <param name="iIdx">The zero-based filter to remove.</param>
		/// <returns><c>true</c> if the filter was removed successfully; <c>false</c> otherwise.</returns>
		public bool RemoveRespondentFilter( int iIdx ) {
			if( iIdx < 0 || iIdx >= lstRespFilters.Count )
				throw new ArgumentException();
			lstRespFilters.RemoveAt( iIdx );
			SetDirty();
			return bIsDirty;
		}
		/// <summary>
		/// Determines whether the specified respondent qualifies (its values fit within the
		/// filter range).
		/// </summary>
		/// <param name="adVariables">An array of double-precision floating-point values,
		/// C# equivalent of adVariables.</param>
		/// <returns><c>true</c> if the respondent qualifies for display; <c>false</c> otherwise.</returns>
		public bool IsQualified( double[] adVariables ) {
			// Invalid and empty filters are skipped, so a set holding only those lets every
			// respondent qualify. Enabled is not checked here.
			foreach( RespondentFilter filter in lstRespFilters )
				if( filter.IsValid ) {
					switch( filter.Comparator ) {
						case RespondentFilterComparator.Equal:
							// adVariables must hold at least Variable entries. With a 1-based
							// variable of 3, index 2 is read, and a shorter array throws
							// IndexOutOfRangeException.
							if( adVariables[filter.Variable - 1] != filter.CompareValue )
								return false;
							break;
						case RespondentFilterComparator.NotEqual:
							if( adVariables[filter.Variable - 1] == filter.CompareValue )
								return false;
							break;
						case RespondentFilterComparator.GreaterThan:
							// The negated form makes a NaN respondent value fail every ordered
							// comparison, as NaN makes >, <, >= and <= all false.
							if( !( adVariables[filter.Variable - 1] > filter.CompareValue ) )
								return false;
							break;
						case RespondentFilterComparator.LessThan:
							if( !( adVariables[filter.Variable - 1] < filter.CompareValue ) )
								return false;
							break;
						case RespondentFilterComparator.GreaterThanOrEqual:
							if( !( adVariables[filter.Variable - 1] >= filter.CompareValue ) )
								return false;
							break;
						case RespondentFilterComparator.LessThanOrEqual:
							if( !( adVariables[filter.Variable - 1] <= filter.CompareValue ) )
								return false;
							break;
					}
				}
			return true;
		}
		/// <summary>
		/// List of respondent filters.
		/// </summary>
		List<RespondentFilter> lstRespFilters = new List<RespondentFilter>();
		#region ISupportDirtyEvents Members
		/// <summary>
		/// Occurs when the <see cref="P:BRASATEC.Application.ISupportDirtyEvents.IsDirty"/> state of the
		/// object has changed.
		/// </summary>
		public event DirtyEventHandler DirtyChanged {
			// Synchronized accessors lock on this instance, so subscribing and unsubscribing from
			// several threads cannot lose a handler.
			[System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			add { DirtyChangedDelegate += value; }
			[System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			remove { DirtyChangedDelegate -= value; }
		}
		/// <summary>
		/// Delegate invoked when dirty state changes.
		/// </summary>
		private DirtyEventHandler DirtyChangedDelegate;
		/// <summary>
		/// Gets a value indicating whether the object is dirty (changed since its last
		/// save).
		/// </summary>
		/// <value><c>true</c> if the object is dirty; <c>false</c> otherwise.</value>
		[XmlIgnore]
		public bool IsDirty {
			get {
				return bIsDirty;
			}
		}
		/// <summary>
		/// Sets the dirty state and raises the appropriate events.
		/// </summary>
		public void SetDirty() {
			bIsDirty = true;
			// The event is raised on every call, even when the flag already had the same value.
			if( DirtyChangedDelegate != null )
				DirtyChangedDelegate( this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty );
		}
		/// <summary>
		/// Clears the dirty state and raises any necessary events.
		/// </summary>
		public void ClearDirty() {
			bIsDirty = false;
			if( DirtyChangedDelegate != null )
				DirtyChangedDelegate( this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty );
		}
		#endregion
		/// <summary>
		/// Flag indicating whether this object is dirty.
		/// </summary>
		private bool bIsDirty;
		#region ISupportErrorQueries Members

		/// <summary>
		/// Gets any errors associated with the respondent filter set.
		/// </summary>
		/// <returns>A collection of error information, as an <see cref="IEnumerable{QueryErrorInfo}">IList</see>
		/// of <see cref="BRASATEC.Application.QueryErrorInfo"/> objects.</returns>
		public IEnumerable<QueryErrorInfo> QueryErrors() {
			List<QueryErrorInfo> errors = new List<QueryErrorInfo>();
			if( Enabled ) {
				// Filters drops the empty filters, so a set made only of those gives the warning.
				if( Filters.Length > 0 ) {
					foreach( RespondentFilter filter in Filters )
						if( !filter.IsValid ) {
							errors.Add( QueryErrorInfo.Create( "Error: One or more respondent filters contain empty values." ) );
							// One message covers all invalid filters, so the loop stops at the
							// first.
							break;
						}
				} else
					errors.Add( QueryErrorInfo.Create( QueryErrorInfo.ErrorTypes.Warning, "Warning: Respondent filters are enabled, but will be ignored because none are defined." ) );
			}
			return errors;
		}
		#endregion
	}
}
