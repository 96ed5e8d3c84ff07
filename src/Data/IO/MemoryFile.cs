/*
 * Collects bytes in a growable in-memory buffer. Each Write overload turns its value into bytes
 * and appends them at the current position, and the buffer grows in whole multiples of the growth
 * amount when needed. Length reports how many bytes have been written. BufferContents returns a
 * copy of just those bytes, without the unused spare capacity.
 */
using System;
using System.Text;

namespace BRASATEC.Data.IO
{
	#region public class MemoryFile
	public class MemoryFile
	{	
		
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="MemoryFile"/> class, with a default buffer growth value of 1kb.
		/// </summary>
		public MemoryFile()
		{
			// The first allocation is one growth step; 1024 bytes unless the other constructor
			// sets it.
			abytBuffer = new Byte[uiGrowBy];

			if(abytBuffer == null)
			{
				throw new OutOfMemoryException();
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MemoryFile"/> class, with a specified buffer growth amount.
		/// </summary>
		public MemoryFile(uint uiGrowBy)
		{
			this.uiGrowBy = uiGrowBy;
			abytBuffer = new Byte[this.uiGrowBy];
			
			if(abytBuffer == null)
			{
				throw new OutOfMemoryException();
			}
		}

		#endregion

		#region Write methods
		public uint Write(byte[] abytBuf)
		{
			uint uiBytesWritten;
			
			if(abytBuf == null)
			{
				throw new ArgumentNullException();
			}

			uiBytesWritten = Convert.ToUInt32(abytBuf.Length);

			//if writing buf would go past the current buffer, an extension of uiGrowBy is added 
			if (uiPosition + uiBytesWritten > abytBuffer.Length)
			{
				uint uiExtension = Convert.ToUInt32(abytBuffer.Length) + uiGrowBy;

				// Extension keeps growing by one step until it fits; e.g. length 1024, position
				// 1000, writing 3000 bytes gives 2048, then 3072, then 4096.
				while (uiPosition + uiBytesWritten > uiExtension)
				{
					uiExtension += uiGrowBy;
				}

				Byte[] abytNewBuffer = new Byte[uiExtension];
				abytBuffer.CopyTo(abytNewBuffer, 0);

				abytBuffer = abytNewBuffer;

				System.GC.Collect();
			}

			abytBuf.CopyTo(abytBuffer, uiPosition);

			uiPosition += uiBytesWritten;

			if (uiPosition > uiSize)
			{
				uiSize = uiPosition;
			}

			return uiBytesWritten;
		}

		public uint Write(uint uiValue)
		{
			// Numeric and bool overloads append BitConverter bytes in the machine's byte order,
			// such as 4 bytes for uint or int.
			return Write(BitConverter.GetBytes(uiValue));
		}

		public uint Write(int iValue)
		{
			return Write(BitConverter.GetBytes(iValue));
		}

		public uint Write(ushort uiValue)
		{
			return Write(BitConverter.GetBytes(uiValue));
		}

		public uint Write(short iValue)
		{
			return Write(BitConverter.GetBytes(iValue));
		}

		public uint Write(bool b)
		{
			return Write(BitConverter.GetBytes(b));
		}

		public uint Write(double dValue)
		{
			return Write(BitConverter.GetBytes(dValue));
		}

		public uint Write(string str)
		{
			uint uiBytesWritten;
			// Encoding.UTF8.GetBytes throws ArgumentNullException for a null string.
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);

			// The byte count is written first as a 4-byte int, so "abc" returns 4 + 3 = 7.
			uiBytesWritten = Write(bytes.Length);

			uiBytesWritten += Write(bytes);

			return uiBytesWritten;
		}

		#endregion

		#region Private members

		private byte[] abytBuffer;
		private uint uiPosition;
		/// <summary>
		/// Highest position reached so far; it bounds what BufferContents copies.
		/// </summary>
		private uint uiSize;
		private uint uiGrowBy = 1024;
		#endregion

		#region Public properties

		public byte[] BufferContents
		{
			get
			{
				byte[] buf = new byte[uiSize];

				Array.Copy(abytBuffer, 0, buf, 0, uiSize);

				return buf;
			}
		}

		public uint Length
		{
			get
			{
				return uiSize;
			}
		}

		#endregion
	}
	#endregion
}
