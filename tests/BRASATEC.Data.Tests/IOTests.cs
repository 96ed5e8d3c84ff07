/*
 * Exercises the IO classes. CSVFile reads labels, single lines and whole files, with cancellation
 * through an IProgressMeter. MemoryFile grows its buffer as values are appended, and
 * TextFileReader splits text into tokens and detects byte order marks. Each test writes files with
 * a chosen encoding into a per-instance temporary folder that Dispose removes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using BRASATEC.Application;
using BRASATEC.Data.IO;
using Xunit;

namespace BRASATEC.Data.Tests
{
    public class IOTests : IDisposable
    {
        private readonly string strDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public IOTests()
        {
            Directory.CreateDirectory(strDir);
        }

        public void Dispose()
        {
            Directory.Delete(strDir, true);
        }

        private string WriteFile(string strName, string strText, Encoding encoding)
        {
            string strFile = Path.Combine(strDir, strName);
            File.WriteAllText(strFile, strText, encoding);
            return strFile;
        }

        /// <summary>
        /// Counts the lines read and asks to cancel after the given number.
        /// </summary>
        private class CancellingMeter : IProgressMeter
        {
            public int iChecks;
            public int iCancelAfter;
            public bool bEnded;
            public void EnableVisualProgress(bool bEnable) { }
            public void EnableCancel(bool bEnable) { }
            public void Begin() { }
            public void End() { bEnded = true; }
            /// <summary>
            /// Counts each call and returns true once the count passes iCancelAfter; with 1, the
            /// first call returns false and the second true.
            /// </summary>
            public bool CheckForCancel() { return ++iChecks > iCancelAfter; }
        }

        [Fact]
        public void CSVFileReadsLinesLabelsAndWholeFile()
        {
            // BOM-less UTF-8 keeps the first label free of a preamble; the quoted label keeps its
            // quotes, and its inner comma does not split it, so three fields come back.
            string strFile = WriteFile("data.csv", "Resp,\"Name, full\",Age\n1,\"Smith, J\",30\n2,Doe,40\n", new UTF8Encoding(false));
            using (CSVFile file = CSVFile.Open(strFile, new CultureInfo("en-US")))
            {
                Assert.Equal(new string[] { "Resp", "\"Name, full\"", "Age" }, file.GetLabels());
                // The first ReadLine still returns the label line, so GetLabels did not consume
                // it.
                Assert.Equal(new string[] { "Resp", "\"Name, full\"", "Age" }, file.ReadLine());
                // Reading the labels again leaves the place of the next line as it was.
                Assert.Equal(new string[] { "Resp", "\"Name, full\"", "Age" }, file.GetLabels());
                // After the label line only the two data lines remain, and ReadToEnd returns them
                // in order.
                string[][] aastrRest = file.ReadToEnd(null);
                Assert.Equal(2, aastrRest.Length);
                Assert.Equal(new string[] { "2", "Doe", "40" }, aastrRest[1]);
                Assert.Null(file.ReadLine());
            }
            // Open returns null for a missing file instead of throwing.
            Assert.Null(CSVFile.Open(Path.Combine(strDir, "missing.csv"), CultureInfo.InvariantCulture));
        }

        [Fact]
        public void CSVFileReadToEndReturnsNullWhenCancelled()
        {
            string strFile = WriteFile("data.csv", "1;2\n3;4\n5;6\n", new UTF8Encoding(false));
            // With iCancelAfter at 1 the second check asks to cancel before all three lines are
            // read; ReadToEnd then yields null, and End is still called.
            CancellingMeter meter = new CancellingMeter { iCancelAfter = 1 };
            using (CSVFile file = CSVFile.Open(strFile, new CultureInfo("de-DE")))
            {
                // The first line "1;2" is numeric, so the file has no labels.
                Assert.Null(file.GetLabels());
                Assert.Null(file.ReadToEnd(meter));
            }
            Assert.True(meter.bEnded);
        }

        [Fact]
        public void MemoryFileGrowsAndKeepsWhatWasWritten()
        {
            MemoryFile file = new MemoryFile(4);
            // Write returns the bytes added: 4 for an int; 4 plus 3 for "hé", a length prefix
            // followed by UTF-8 bytes where "é" takes two; and 8 for a double.
            Assert.Equal(4u, file.Write(7));
            Assert.Equal(4u + 3u, file.Write("hé"));
            Assert.Equal(8u, file.Write(1.5));
            // Started at 4 bytes, the buffer has grown to hold all 19 bytes (4 + 7 + 8), and
            // BufferContents returns exactly that many.
            byte[] abBuffer = file.BufferContents;
            Assert.Equal(19, abBuffer.Length);
            Assert.Equal(19u, file.Length);
            Assert.Equal(7, BitConverter.ToInt32(abBuffer, 0));
            Assert.Equal(3, BitConverter.ToInt32(abBuffer, 4));
            Assert.Equal("hé", Encoding.UTF8.GetString(abBuffer, 8, 3));
            Assert.Equal(1.5, BitConverter.ToDouble(abBuffer, 11));
        }

        [Fact]
        public void TextFileReaderReadsTokensLinesAndQuotedStrings()
        {
            string strFile = WriteFile("plain.txt", "12  3.5\r\nfirst line\n\"a quoted string\" tail\u00ff\n", Encoding.GetEncoding(1252));
            using (TextFileReader reader = new TextFileReader(strFile))
            {
                // The two spaces between the numbers are skipped between tokens.
                Assert.Equal(12, reader.ReadInt32());
                Assert.Equal(3.5, reader.ReadDouble());
                // A token ends at the whitespace after it, so the rest of its line comes first.
                Assert.Equal("", reader.ReadLine());
                Assert.Equal("first line", reader.ReadLine());
                Assert.Equal("a quoted string", reader.ReadQuotedString());
                Assert.Equal("tail\u00ff", reader.ReadString());
                Assert.Null(reader.ReadLine());
            }

            // GetEncoding recognises a UTF-16 or a UTF-8 byte order mark; for a file with none it
            // returns an encoding whose preamble is empty.
            Assert.Equal(Encoding.Unicode.EncodingName, TextFileReader.GetEncoding(WriteFile("utf16.txt", "x", Encoding.Unicode)).EncodingName);
            Assert.Equal(Encoding.UTF8.EncodingName, TextFileReader.GetEncoding(WriteFile("utf8.txt", "x", new UTF8Encoding(true))).EncodingName);
            Assert.Empty(TextFileReader.GetEncoding(strFile).GetPreamble());
        }
    }
}
