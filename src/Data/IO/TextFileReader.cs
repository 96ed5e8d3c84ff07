/*
 * Reads whitespace-separated tokens, quoted strings and lines from a text file, decoding one
 * character at a time from a FileStream with an encoding found from the byte order mark or given
 * by the caller. ReadChar is the base step: at offset 0 it checks the preamble, then feeds bytes
 * to a decoder until a character comes out. ReadToken, ReadQuotedString and ReadLine build on it
 * and use Peek, a raw-byte look-ahead, to detect end of file. PeekToken and Seek move the stream
 * position directly, and after Close or Dispose the reader cannot be used.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace BRASATEC.Data.IO
{
    public class TextFileReader : IDisposable
    {
        private Encoding encoding = null;
        private FileStream fs = null;

        public string FileName
        {
            get { return this.fs.Name; }
        }

        /// <summary>
        /// Byte offset in the file, counting any preamble; not a character count.
        /// </summary>
        public ulong Position
        {
            get { return Convert.ToUInt64(this.fs.Position); }
        }

        /// <summary>
        /// The encoding comes from GetEncoding, which opens and closes the file on its own before
        /// this stream is opened.
        /// </summary>
        public TextFileReader(string strFile)
        {
            this.encoding = GetEncoding(strFile);
            this.fs = new FileStream(strFile, FileMode.Open, FileAccess.Read);
        }
        public TextFileReader(string strFile, Encoding encoding)
        {
            this.encoding = encoding;
            this.fs = new FileStream(strFile, FileMode.Open, FileAccess.Read);
        }

        /// <summary>
        /// Convert uses the current culture and throws FormatException on text that is not a
        /// number.
        /// </summary>
        public int ReadInt32()
        {
            return Convert.ToInt32(this.ReadToken());
        }
        public uint ReadUInt32()
        {
            return Convert.ToUInt32(this.ReadToken());
        }
        public double ReadDouble()
        {
            return Convert.ToDouble(this.ReadToken());
        }
        public string ReadString()
        {
            return this.ReadToken();
        }
        public string ReadQuotedString()
        {
            char chr = this.ReadChar();
            while (this.Peek() != -1 && Char.IsWhiteSpace(chr))
                chr = this.ReadChar();
            // If no byte follows the first non-whitespace character, this throws even when that
            // character is a quote, since a closing quote must still come.
            if (this.Peek() == -1)
                throw new IOException("Read beyond end of file.");

            if (chr != '"')
                throw new IOException("Unexpected string layout.");

            string strToken = String.Empty;
            chr = this.ReadChar();
            // Collects characters until the closing quote; escaped quotes are not supported.
            // Reaching the last byte without the closing quote is an unterminated string.
            while (this.Peek() != -1 && chr != '"')
            {
                strToken += chr;
                chr = this.ReadChar();
            }
            if (chr != '"')
                throw new IOException("Unexpected end of file.");

            return strToken;
        }
        public string ReadLine()
        {
            // Returns null once only whitespace remains, so trailing blank lines give nothing; an
            // empty line followed by more text returns an empty string.
            if (!PeekToken())
                return null;

            char chr = this.ReadChar();
            string strLine = string.Empty;
            // The newline is consumed but not returned, carriage returns are dropped anywhere in
            // the line, and a last line without a newline is still returned.
            while(chr != '\n')
            {
                if (chr != '\r') strLine += chr;
                if (this.Peek() == -1) break;
                chr = this.ReadChar();
            }
            return strLine;
        }
        /// <summary>
        /// Returns the next raw byte, not a decoded character, and steps back so nothing is
        /// consumed; the methods here use it only to test for end of file.
        /// </summary>
        public int Peek()
        {
            int iByte = this.fs.ReadByte();
            if (iByte > -1)
            {
                this.fs.Seek(-1, SeekOrigin.Current);
                return iByte;
            }
            return -1;
        }
        public bool PeekToken()
        {
            // The trial read scans a whole token; restoring offset 0 also makes the next ReadChar
            // check the preamble again.
            long iOffset = this.fs.Position;
            try
            {
                this.ReadToken();
            }
            catch (Exception)
            {
                // Any failure, including end of file, is taken to mean no more tokens.
                return false;
            }
            finally
            {
                // Restores the position after a trial read, whether it succeeded or not.
                this.fs.Seek(iOffset, SeekOrigin.Begin);
            }
            return true;
        }
        /// <summary>
        /// Offsets are in bytes; an offset inside a multi-byte character makes decoding start from
        /// the wrong byte.
        /// </summary>
        public long Seek(long iOffset, SeekOrigin origin)
        {
            return this.fs.Seek(iOffset, origin);
        }
        public void Close()
        {
            // A second call returns at once because the stream was set to null.
            if (this.fs == null)
                return;
            this.fs.Close();
            this.fs = null;
        }
        public char ReadChar()
        {
            int iPreambleIdx = 0;
            // At offset 0 the preamble bytes must be present and are skipped. An ANSI code page
            // encoding has an empty preamble, so nothing is read.
            if (this.fs.Position == 0)
            {
                byte[] abPreamble = this.encoding.GetPreamble();
                if (abPreamble == null)
                    throw new Exception("Could not get the preamble from the encoder.");

                for (iPreambleIdx = 0; iPreambleIdx < abPreamble.Length; iPreambleIdx++)
                {
                    if (this.fs.ReadByte() != abPreamble[iPreambleIdx])
                        throw new Exception("The file format does not match the encoder.");
                }
            }

            // A new decoder per call carries no state, so bytes are fed one at a time until a
            // character appears: after two bytes for UTF-16, or after the last byte of a UTF-8
            // sequence.
            Decoder decoder = this.encoding.GetDecoder();
            int iByte = this.fs.ReadByte();
            byte[] abBytes = new byte[1] { (byte)iByte };
            char[] achChars = new char[1];
            // ReadByte returns -1 at end of stream; a 0xFF byte in the data is read as any other.
            while (iByte != -1 && decoder.GetChars(abBytes, 0, 1, achChars, 0) == 0)
            {
                iByte = this.fs.ReadByte();
                abBytes[0] = (byte)iByte;
            }
            if (iByte == -1)
                throw new Exception("Read beyond end of stream.");
            return achChars[0];
        }
        private string ReadToken()
        {
            // Skips whitespace while bytes remain; a file ending in whitespace with no token left
            // throws IOException, which PeekToken turns into false.
            char chr = this.ReadChar();
            while (this.Peek() != -1 && Char.IsWhiteSpace(chr))
                chr = this.ReadChar();
            if (this.Peek() == -1 && Char.IsWhiteSpace(chr))
                throw new IOException("Read beyond end of file.");

            string strToken = String.Empty;
            // Collects characters up to a whitespace character, which is consumed, or up to the
            // last byte, whose character is kept. Example: on "ab c" the first call returns ab and
            // leaves the stream at c.
            while (!Char.IsWhiteSpace(chr))
            {
                strToken += chr;
                if (this.Peek() == -1) break;
                chr = this.ReadChar();
            }
            return strToken;
        }
        public static Encoding GetEncoding(string strFile)
        {
            // Falls back to the current culture's ANSI code page when no known byte order mark
            // starts the file.
            Encoding encoding = Encoding.GetEncoding(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage);
            try
            {
                using (FileStream fs = new FileStream(strFile, FileMode.Open, FileAccess.Read))
                {
                    // On an empty file ReadByte returns -1, which becomes 0xFF as a byte and
                    // matches the first byte of the little-endian UTF-16 mark; the next read fails
                    // that match, so the fallback stands.
                    byte chFirst = (byte)fs.ReadByte();
                    int iByte = 0;
                    // Each branch needs every byte of its mark (FE FF big-endian UTF-16, FF FE
                    // little-endian, EF BB BF UTF-8); a partial match keeps the fallback.
                    if (chFirst == Encoding.BigEndianUnicode.GetPreamble()[0]) // Big Endian Unicode.
                    {
                        for(iByte = 1; iByte < Encoding.BigEndianUnicode.GetPreamble().Length; iByte++)
                        {
                            if (fs.ReadByte() != Encoding.BigEndianUnicode.GetPreamble()[iByte])
                                break;
                        }
                        if (iByte == Encoding.BigEndianUnicode.GetPreamble().Length)
                            encoding = Encoding.BigEndianUnicode;
                    }
                    else if (chFirst == Encoding.Unicode.GetPreamble()[0]) // Unicode.
                    {
                        for(iByte = 1; iByte < Encoding.Unicode.GetPreamble().Length; iByte++)
                        {
                            if (fs.ReadByte() != Encoding.Unicode.GetPreamble()[iByte])
                                break;
                        }
                        if (iByte == Encoding.Unicode.GetPreamble().Length)
                            encoding = Encoding.Unicode;
                    }
                    else if (chFirst == Encoding.UTF8.GetPreamble()[0]) // UTF8
                    {
                        for (iByte = 1; iByte < Encoding.UTF8.GetPreamble().Length; iByte++)
                        {
                            if (fs.ReadByte() != Encoding.UTF8.GetPreamble()[iByte])
                                break;
                        }
                        if (iByte == Encoding.UTF8.GetPreamble().Length)
                            encoding = Encoding.UTF8;
                    }
                }
            }
            catch { return null; }
            return encoding;
        }
        public static RichTextBoxStreamType GetRichTextBoxStreamType(string strFile)
        {
            // Both UTF-16 byte orders map to UnicodePlainText, matched by EncodingName; UTF-8 and
            // the ANSI fallback map to PlainText.
            Encoding encoding = GetEncoding(strFile);
            if (encoding.EncodingName == Encoding.BigEndianUnicode.EncodingName)
                return RichTextBoxStreamType.UnicodePlainText;
            if (encoding.EncodingName == Encoding.Unicode.EncodingName)
                return RichTextBoxStreamType.UnicodePlainText;
            return RichTextBoxStreamType.PlainText;
        }

        //------------------

        #region IDisposable Members

        public void Dispose()
        {
            this.Close();
        }

        #endregion
    }
}
