using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Application;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Data.IO {
	/// <summary>
	/// Implements an abstraction of CSV data.
	/// </summary>
	public class CSVFile : IDisposable {
		/// <summary>
		/// Regular expression formatter. The .Net general-purpose splitter has issues with the numeric group separator
		/// (typically a comma), and treats it as a separator.
		/// </summary>
		protected const string strExpressionFormatter = @"{0}\s*(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
		/// <summary>
		/// Text streamreader for reading the main file.
		/// </summary>
		protected StreamReader reader;
		/// <summary>
		/// General-purpose regular expression splitter.
		/// </summary>
		protected Regex regCSV;

		/// <summary>
		/// Gets a file filter suitable for .csv files.
		/// </summary>
		public static readonly string FileFilter = "Comma-separated values (*.csv)|*.csv";
		/// <summary>
		/// Gets the standard file extension for .csv files.
		/// </summary>
		public static readonly string FileExtension = ".csv";

		/// <summary>
		/// Gets the name of the current CSV file.
		/// </summary>
		/// <value>The name of the current CSV file, as a string.</value>
		public string FileName { get; private set; }
		/// <summary>
		/// Gets the locale of the current data.
		/// </summary>
		/// <value>The CSV locale, as a CultureInfo.</value>
		public CultureInfo Locale { get; private set; }
		/// <summary>
		/// Gets the current line number.
		/// </summary>
		/// <value>The current line number, as an int.</value>
		public int Line { get; private set; }
		/// <summary>
		/// Gets the file encoding.
		/// </summary>
		/// <value>The file encoding, as an instance of <see cref="System.Text.Encoding"/>.</value>
		public Encoding Encoding { get; private set; }

		/// <summary>
		/// Initializes a new instance of the class. Should be public, but can't be because we need to handle errors.
		/// </summary>
		/// <param name="strFile">The file name.</param>
		/// <param name="locale">The locale with which to use the data.</param>
		protected CSVFile( string strFile, CultureInfo locale ) {
			FileName = strFile;
			Locale = locale;
			Line = 0;
			// The field separator is taken from the locale's list separator, and the lookahead
			// splits only where an even number of quotes follows, so separators inside quoted
			// fields are kept. With a list separator of ";" the pattern becomes ;\s* with that
			// lookahead.
			regCSV = new Regex( string.Format( strExpressionFormatter, Locale.TextInfo.ListSeparator ) );
			reader = new StreamReader( strFile );
			// The encoding is detected on the first read.
			reader.Peek();
			Encoding = reader.CurrentEncoding;
		}
		/// <summary>
		/// Opens a CSV file.
		/// </summary>
		/// <param name="strFile">The filename.</param>
		/// <param name="locale">The locale with which to use the file.</param>
		/// <returns>A <see cref="CSVFile"/> object.</returns>
		public static CSVFile Open( string strFile, CultureInfo locale ) {
			// A missing file gives null rather than an exception. Other open failures, such as a
			// denied read, still throw from the constructor.
			if( !File.Exists( strFile ) )
				return null;
			return new CSVFile( strFile, locale );
		}
		/// <summary>
		/// Closes a CSV file.
		/// </summary>
		public void Close() {
			reader.Close();
			reader = null;
		}
		/// <summary>
		/// Seeks to the start of the data file.
		/// </summary>
		public void SeekToBegin() {
			reader.BaseStream.Seek( 0, SeekOrigin.Begin );
			reader.DiscardBufferedData();
		}
		/// <summary>
		/// Reads a line from the current location in the CSV file.
		/// </summary>
		/// <returns>The fields of the line, or <c>null</c> at the end of the data.</returns>
		public string[] ReadLine() {
			// Peek returning -1 means end of stream, which the caller tells apart from a line
			// through the null result.
			if( reader.Peek() == -1 )
				return null;
			string strLine = reader.ReadLine();
			// A blank line also returns null, so ReadToEnd stops at the first blank line even if
			// data follows it.
			if( strLine.Trim().Length == 0 )
				return null;
			// Line counts only the non-blank lines returned, not the physical lines in the file.
			++Line;
			return regCSV.Split( strLine.Trim() );
		}
		/// <summary>
		/// Reads the rest of the CSV file starting at the current location.
		/// </summary>
		/// <param name="progress">A progress-indicating object, which will be autoinitialized.</param>
		/// <returns>A two-dimensional array of strings representing the remainder of the CSV file.</returns>
		public string[][] ReadToEnd( IProgressMeter progress ) {
			List<string[]> data = new List<string[]>();
			if( progress != null ) {
				progress.EnableVisualProgress( false );
				progress.EnableCancel( true );
				progress.Begin();
			}
			string[] saLine = ReadLine();
			while( saLine != null ) {
				data.Add( saLine );
				saLine = ReadLine();
				if( progress != null ) {
					// Cancel is checked after each line is read, so reading stops between lines.
					if( progress.CheckForCancel() )
						break;
				}
			}
			if( progress != null ) {
				progress.End();
				// Cancel is checked again after End so that a cancelled read returns null rather
				// than partial data.
				if( progress.CheckForCancel() )
					return null;
			}
			return data.ToArray();
		}
		/// <summary>
		/// Returns the labels from the current CSV file.
		/// </summary>
		/// <returns>A string array of the labels, if exist.</returns>
		public string[] GetLabels() {
			// Take the first line, and see if they're not numbers
			StreamReader readerCurrent = reader;
			// Labels always come from the first line of the file, whatever the current position,
			// so they are read through a second reader and the current one keeps the text it has
			// buffered. Line is not restored, so it is one higher after this call.
			reader = new StreamReader( FileName );
			string[] saLine = ReadLine();
			reader.Close();
			reader = readerCurrent;
			if( saLine == null )
				return null;
			foreach( string strLabel in saLine ) {
				double d = 0;
				// The first non-blank field that does not parse as a number in Locale marks the
				// line as a header.
				if( strLabel.Trim().Length > 0 && !double.TryParse( strLabel, NumberStyles.Float | NumberStyles.AllowThousands, Locale, out d ) )
					return saLine;
			}
			return null;
		}


		#region IDisposable Members

		/// <summary>
		/// Releases all resources used by this object.
		/// </summary>
		[SuppressMessage( "Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "reader", Justification = "Closed by Close() method." )]
		public void Dispose() {
			// The null check lets Dispose run after Close, or more than once.
			if( reader != null ) {
				reader.Close();
				reader = null;
			}
		}

		#endregion
	}
}
