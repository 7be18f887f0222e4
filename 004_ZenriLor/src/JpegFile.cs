using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Threading;
using ComponentAce.Compression.Archiver;

namespace ZenriLor
{
	/// <summary>
	/// Reads EXIF tags from a JPEG held in a seekable stream, either extracted from the session
	/// archive into memory or opened read-only from disk.
	/// </summary>
	internal class JpegFile
	{
		private string jpegFileName;
		private Stream jpegStream;

		/// <summary>
		/// The whole archive entry is copied into memory so later seeks work; any extraction
		/// failure surfaces as an ArgumentException.
		/// </summary>
		internal JpegFile(ArchiveItem jpegFile)
		{
			this.jpegFileName = jpegFile.FileName;
			this.jpegStream = new MemoryStream();
			try
			{
				Global.ZipServer.ExtractToStream(jpegFile.FileName, this.jpegStream);
			}
			catch (Exception x)
			{
				throw new ArgumentException("Error reading photo from session file.", x);
			}
		}

		/// <summary>
		/// The file stays open read-only for the life of this object; only the file name part of
		/// the path is kept.
		/// </summary>
		internal JpegFile(string jpegFilePath)
		{
			this.jpegFileName = Path.GetFileName(jpegFilePath);
			this.jpegStream = new FileStream(jpegFilePath, FileMode.Open, FileAccess.Read);
		}

		#region APP1 EXIF Tag Functionality ////////////////////////////////////////////////////////

		/// <summary>
		/// Returns the ASCII value of one tag, null when the header is not SOI, optional APP0
		/// (JFIF), then APP1 "Exif" with a valid TIFF header, and an empty string when the tag is
		/// absent.
		/// </summary>
		internal string GetTag(ExifTagId exifTagId)
		{
			// Read the file.
			this.jpegStream.Seek(0, SeekOrigin.Begin);

			// Check the SOI byte values.
			// "SOI" (Start Of Image) code should be first two bytes, 0xFFD8.
			if (this.getStreamInt16(this.jpegStream, ByteOrder.BigEndian) != 0xFFD8) return null;

			// Check for an APP0 (JFIF) section, and its length
			int marker = this.getStreamInt16(this.jpegStream, ByteOrder.BigEndian);
			// The APP0 length counts its own two bytes, so the next marker sits at the position of
			// the length field plus the length, e.g. 2 + 16 = 18.
			if (marker == 0xFFE0)
			{
				int nextMarker = (int)this.jpegStream.Position + this.getStreamInt16(this.jpegStream, ByteOrder.BigEndian);

				// Check for the "JFIF" name
				string appName = this.getStreamString(this.jpegStream, 4);
				if (appName != "JFIF") return null;

				// Skip past the APP0 section
				jpegStream.Seek(nextMarker, SeekOrigin.Begin);

				// Look for the APP1 tag
				marker = this.getStreamInt16(this.jpegStream, ByteOrder.BigEndian);
			}

			// Look for an "APP1" section beginning with 0xFFE1 EXIF tag marker
			if (marker != 0xFFE1) return null;

			// Check overall length of segment (starting with the length bytes and extending to the end of the segment).
			// (We don't actually use this for processing, but we need to move the stream position past these two bytes.)
			this.getStreamInt16(this.jpegStream, ByteOrder.BigEndian);

			// The next four bytes should be "Exif".
			string esiname = this.getStreamString(this.jpegStream, 4);
			if (esiname != "Exif") return null;

			// Skip over the null terminator and the following zero byte.
			this.jpegStream.Seek(2, SeekOrigin.Current);

			// Remember the start of the TIFF area so we can search for tags referenced from there.
			int tiffBasePosition = (int)this.jpegStream.Position;

			// The first two bytes are the byte order of the TIFF area.
			string tiffByteOrderString = this.getStreamString(this.jpegStream, 2);
			// Every multi-byte value after this point must be read in the TIFF byte order, not the
			// big-endian order of the JPEG markers.
			ByteOrder exifByteOrder;
			switch (tiffByteOrderString)
			{
				case "II":
					exifByteOrder = ByteOrder.LittleEndian;
					break;
				case "MM":
					exifByteOrder = ByteOrder.BigEndian;
					break;
				default:	// Should be either "II" or "MM"
					return null;
			}

			// The next 16-bit value is the TIFF identifer value (42 = 0x2A).
			if (this.getStreamInt16(this.jpegStream, exifByteOrder) != 42) return null;

			// The next 32-bit value is the offset of the first IFD.
			int idfOffset = this.getStreamInt32(this.jpegStream, exifByteOrder);

			// Search for the specified EXIF tag identifier.
			string tag = this.searchImageFileDirectory(this.jpegStream, tiffBasePosition, idfOffset, exifByteOrder, exifTagId);

			return tag;
		}

		/// <summary>
		/// Public entry point; resets the shared nesting level to 1 before walking the directory at
		/// the given offset.
		/// </summary>
		internal IEnumerable<ExifTag> GetJpegTags(Stream stream, int exifBasePosition, int idfOffset, ByteOrder exifByteOrder)
		{
			ifdLevel = 1;
			return this.getJpegTags(stream, exifBasePosition, idfOffset, exifByteOrder);
		}

		private IEnumerable<ExifTag> getJpegTags(Stream stream, int exifBasePosition, int idfOffset, ByteOrder exifByteOrder)
		{
			return this.getJpegTags(stream, exifBasePosition, idfOffset, exifByteOrder, new HashSet<long>());
		}

		/// <summary>
		/// Lazily yields the entries of one directory and of any Exif sub-directory it points to.
		/// Reading a directory twice throws, so looping offsets cannot recurse forever.
		/// </summary>
		private IEnumerable<ExifTag> getJpegTags(
			Stream stream, int exifBasePosition, int idfOffset, ByteOrder exifByteOrder, HashSet<long> visitedIfds)
		{
			// Each directory is read only once.
			long ifdPosition = (long)exifBasePosition + idfOffset;
			if (!visitedIfds.Add(ifdPosition)) throw new InvalidDataException("Image file directory referenced more than once.");

			// Read the file.
			this.seekWithin(stream, ifdPosition);

			// Read the number of directory entries.
			var tagCount = this.getStreamInt16(stream, exifByteOrder);
			// Search through all of the directory entries.
			for (int mm = 0; mm < tagCount; mm++)
			{
				// Each directory entry is 12 bytes: id (2), type (2), count (4) and value or
				// offset (4).
				int nextIfdEntryPosition = (int)stream.Position + 12;
				ExifTag tag = new ExifTag();
				tag.Level = ifdLevel;
				tag.Id = this.getStreamInt16(stream, exifByteOrder);
				tag.Type = this.getStreamInt16(stream, exifByteOrder);
				tag.Length = this.getStreamInt32(stream, exifByteOrder);

				switch (tag.Type)
				{
					case (int)TagType.UnsignedByte:
					case (int)TagType.SignedByte:
					case (int)TagType.Undefined:
						// Values of four bytes or less are stored inline in the entry; longer ones
						// sit at a TIFF-relative offset.
						if (tag.Length <= 4)
						{
							this.checkAvailable(stream, tag.Length);
							tag.Value = this.getStreamByteArray(stream, tag.Length);
						}
						else
						{
							int tagValueOffset = this.getStreamInt32(stream, exifByteOrder);
							this.seekWithin(stream, (long)exifBasePosition + tagValueOffset);
							this.checkAvailable(stream, tag.Length);
							tag.Value = this.getStreamByteArray(stream, tag.Length);
						}
						break;
					case (int)TagType.AsciiString:
						// The count includes the terminating null, so one byte fewer is read; a
						// count of zero gives -1 and fails the length check. Up to four bytes sit
						// in the entry itself, larger values at a TIFF-relative offset.
						if (tag.Length > 4)
							this.seekWithin(stream, (long)exifBasePosition + this.getStreamInt32(stream, exifByteOrder));
						this.checkAvailable(stream, tag.Length - 1);
						tag.Value = this.getStreamString(stream, tag.Length - 1);
						break;
					case (int)TagType.UnsignedShort:
					case (int)TagType.SignedShort:
						if (tag.Length != 1) throw new NotImplementedException("Array tag values not implemented.");
						tag.Value = this.getStreamInt16(stream, exifByteOrder);
						break;
					case (int)TagType.UnsignedLong:
					case (int)TagType.SignedLong:
						if (tag.Length != 1) throw new NotImplementedException("Array tag values not implemented.");
						tag.Value = this.getStreamInt32(stream, exifByteOrder);
						break;
					case (int)TagType.UnsignedRational:
					case (int)TagType.SignedRational:
						if (tag.Length != 1) throw new NotImplementedException("Array tag values not implemented.");
						int valueOffset = this.getStreamInt32(stream, exifByteOrder);
						this.seekWithin(stream, (long)exifBasePosition + valueOffset);
						// A rational is two 32-bit integers, numerator then denominator.
						tag.Value = this.getStreamInt32Array(stream, 2, exifByteOrder);
						break;
					case (int)TagType.SingleFloat:
						if (tag.Length != 1) throw new NotImplementedException("Array tag values not implemented.");
						tag.Value = this.getStreamSingle(stream, exifByteOrder);
						break;
					case (int)TagType.DoubleFloat:
						if (tag.Length != 1) throw new NotImplementedException("Array tag values not implemented");
						tag.Value = this.getStreamDouble(stream, exifByteOrder);
						break;
					default:
						throw new InvalidDataException("Unknown tag data type " + tag.Type + ".");
				}
				
				// The tag is yielded before its sub-directory is walked, so the parent entry comes
				// just ahead of its children.
				yield return tag;

				// If the tag value is another directory, search recursively.
				if (tag.Id == (int)ExifTagId.SubIFD)
				{
					if (tag.Length != 1)
					{
						throw new InvalidDataException();
					}

					if ((tag.Type != (int)TagType.UnsignedShort) && (tag.Type != (int)TagType.UnsignedLong))
					{
						throw new InvalidDataException();
					}

					ifdLevel++;
					// The inline value read above is taken as the sub-directory offset.
					int exifSubDirectoryOffset = (int)tag.Value;
					// The level goes back also when the walk throws or the caller stops early.
					try
					{
						foreach (var em in this.getJpegTags(stream, exifBasePosition, exifSubDirectoryOffset, exifByteOrder, visitedIfds))
						{
							yield return em;
						}
					}
					finally
					{
						ifdLevel--;
					}
				}

				// Move the stream back to the start of the next entry before doing the next loop.
				stream.Seek(nextIfdEntryPosition, SeekOrigin.Begin);
			}
		}

		/// <summary>
		/// Writes a text report of every tag in each chained IFD to the output file. Returns null
		/// on success or a message naming the first header check that failed.
		/// </summary>
		internal string ReportJPEGStreamTags(string inStreamName, string outFilePath)
		{
			// Keep trying until write access is obtained.
			StreamWriter sw = null;
			// Retries every second without limit while the file stays locked, pumping the UI
			// messages so the window stays responsive. A missing folder or a denied access is
			// returned as the error.
			while (sw == null)
			{
				try
				{
					sw = new StreamWriter(outFilePath, false, Encoding.ASCII);
				}
				catch (Exception exception) when (!(exception is IOException) || !Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(outFilePath))))
				{
					return exception.Message;
				}
				catch
				{
					Thread.Sleep(1000);
					Application.DoEvents();
				}
			}

			using (sw)
			{
				sw.WriteLine("JPEG Tags Report for {0}", inStreamName);
				// 21 is the length of the "JPEG Tags Report for " prefix, so the rule underlines
				// the whole heading.
				sw.WriteLine(new string('-',(21 + inStreamName.Length)));
				sw.WriteLine();

				// Read the file.
				this.jpegStream.Seek(0, SeekOrigin.Begin);
				
				// Check the SOI byte values.
				// "SOI" (Start Of Image) code should be first two bytes, 0xFFD8.
				if (this.getStreamInt16(this.jpegStream, ByteOrder.BigEndian) != 0xFFD8) return "Start-of-Image code missing (first byte of file).";

				// Check for an APP0 (JFIF) section, and its length
				int marker = this.getStreamInt16(this.jpegStream, ByteOrder.BigEndian);
				if (marker == 0xFFE0)
				{
					int lengthPosition = (int)this.jpegStream.Position;
					int app0Length = this.getStreamInt16(this.jpegStream, ByteOrder.BigEndian);
					int nextMarker = lengthPosition + app0Length;
					sw.WriteLine("APP0 Section, length = {0}", app0Length);
					string appName = this.getStreamString(this.jpegStream, 5);
					sw.WriteLine("   App Name: " + appName);
					if (appName != "JFIF\0") return "APP0 segment does not have the expected name \"JFIF\".";

					// Skip past the APP0 section
					jpegStream.Seek(nextMarker, SeekOrigin.Begin);

					// Check for the APP1 tag
					marker = this.getStreamInt16(this.jpegStream, ByteOrder.BigEndian);
				}

				// Look for an "APP1" section beginning with 0xFFE1 EXIF tag marker
				if (marker != 0xFFE1) return "APP1 (Exif) segment missing.";

				// Next two bytes are the size code.
				int segmentLength = this.getStreamInt16(this.jpegStream, ByteOrder.BigEndian);
				sw.WriteLine("APP1 Section, length = {0}", segmentLength);

				// The next five bytes should be "Exif" followed by a null terminator.
				string exifName = this.getStreamString(this.jpegStream, 5);
				sw.WriteLine("   App Name: {0}", exifName);
				if (exifName != "Exif\0") return "APP1 segment does not have the expected name \"Exif\".";

				// Then one odd null byte follows.
				byte nullByte = this.getStreamByte(this.jpegStream);
				sw.WriteLine("   Mystery byte: {0}", nullByte);
				// This should be a zero byte.

				// Remember the start of the TIFF area so we can search for tags referenced from there.
				int tiffBasePosition = (int)this.jpegStream.Position;

				// The first two bytes are the byte order of the TIFF area.
				string tiffByteOrderString = this.getStreamString(this.jpegStream, 2);
				ByteOrder tiffByteOrder;
				switch (tiffByteOrderString)
				{
					case "II":
						tiffByteOrder = ByteOrder.LittleEndian;
						break;
					case "MM":
						tiffByteOrder = ByteOrder.BigEndian;
						break;
					default:	// Should be either "II" or "MM"
						return "Unrecognized byte-order code.";
				}
				
				// Write out the byte order
				sw.WriteLine("   Byte order: {0}", tiffByteOrder);

				// The next 16-bit value is the TIFF identifer value (42 = 0x2A).
				if (this.getStreamInt16(this.jpegStream, tiffByteOrder) != 42) return "TIFF format identifier missing.";

				// The next 32-bit value is the offset of the first IFD.
				int nextIfdOffset = this.getStreamInt32(this.jpegStream, tiffByteOrder);

				// We go through the 0th section, then do a sub-string for 1st, etc.
				int firstLevel = 0;
				// Tracks the nesting level of the previous tag so a blank line and a heading can
				// be written when the level changes.
				int saveLevel = ifdLevel;
				string indent = new string(' ', 12);
				// Shared across all chained IFDs so a directory reached from two offsets throws
				// rather than repeating.
				HashSet<long> visitedIfds = new HashSet<long>();
				while (nextIfdOffset != 0)
				{
					sw.WriteLine();
					sw.WriteLine("   Begin IFD{0}", firstLevel++);
					foreach (ExifTag tag in this.getJpegTags(this.jpegStream, tiffBasePosition, nextIfdOffset, tiffByteOrder, visitedIfds))
					{
						if (tag.Level > saveLevel)
						{
							sw.WriteLine();
							sw.WriteLine("   Begin SubIFD to IDF{0}", firstLevel - 1);
							saveLevel = tag.Level;
						}
						if (tag.Level < saveLevel)
						{
							sw.WriteLine();
							saveLevel = tag.Level;
						}
						string tagRecord = String.Format("{0}Tag {1} = ({2}) ",
							indent.Substring(1, 3 * tag.Level), (ExifTagId)tag.Id, (TagType)tag.Type);
						switch ((TagType)tag.Type)
						{
							case TagType.UnsignedByte:
							case TagType.SignedByte:
							case TagType.Undefined:
								byte[] byteArrayValue = (byte[])tag.Value;
								// Write the first eight and then put in "..." if there are more.
								int lastPrintedByte = Math.Min(8, tag.Length);
								if (lastPrintedByte > 0) tagRecord += byteArrayValue[0].ToString();
								for (int i = 1; i < lastPrintedByte; i++) tagRecord += ", " + byteArrayValue[i].ToString();
								if (lastPrintedByte < tag.Length) tagRecord += ", ...";
								tagRecord += String.Format(" ({0} value{1})", tag.Length, Utility.IfPlural(tag.Length, "s"));
								break;
							case TagType.UnsignedRational:
							case TagType.SignedRational:
								int[] rationalValue = (int[])tag.Value;		// only returning [n,d]
								tagRecord += String.Format("{0} / {1}", rationalValue[0], rationalValue[1]);
								break;
							default:
								tagRecord += tag.Value?.ToString();
								break;
						}
						sw.WriteLine(tagRecord);
					}
					// Read the next IFD offset
					nextIfdOffset = this.getStreamInt32(this.jpegStream, tiffByteOrder);
				}
				sw.WriteLine();
				sw.WriteLine("End of report");
			}
			// The using block has already disposed the writer; the extra Dispose and Close calls
			// have no further effect.
			if (sw != null)
			{
				sw.Dispose();
				sw.Close();
			}
			return null;
		}
		#endregion

		#region Stream Data Extraction Functionality ///////////////////////////////////////////////

		private string searchImageFileDirectory(
			Stream stream, int tiffBasePosition, int idfOffset, ByteOrder exifByteOrder, ExifTagId exifTagId)
		{
			return this.searchImageFileDirectory(
				stream, tiffBasePosition, idfOffset, exifByteOrder, exifTagId, new HashSet<long>());
		}

		/// <summary>
		/// Depth-first search for an ASCII tag. Null means a stop (bad type, bad offset or a
		/// repeated directory); an empty string means not found here, so the caller goes on.
		/// </summary>
		private string searchImageFileDirectory(
			Stream stream, int tiffBasePosition, int idfOffset, ByteOrder exifByteOrder, ExifTagId exifTagId,
			HashSet<long> visitedIfds)
		{
			long ifdPosition = (long)tiffBasePosition + idfOffset;
			// Out-of-range or revisited directory offsets end the search instead of throwing.
			if (ifdPosition < 0 || ifdPosition > stream.Length || !visitedIfds.Add(ifdPosition)) return null;
			stream.Seek(ifdPosition, SeekOrigin.Begin);

			// Read the number of directory entries.
			int tagCount = this.getStreamInt16(stream, exifByteOrder);

			// Search through all of the directory entries.
			for (int mm = 0; mm < tagCount; mm++)
			{
				int nextIfdEntryPosition = (int)stream.Position + 12;
				int tagTypeId = this.getStreamInt16(stream, exifByteOrder);
				// If the tag is the one we want, then we return the tag value.
				if (tagTypeId == (int)exifTagId)
				{
					// Shoud be ASCII type (2)
					if (this.getStreamInt16(stream, exifByteOrder) != 2) return null;

					int tagLength = this.getStreamInt32(stream, exifByteOrder);

					// Seek to the offset to the tag value (which is TIFF-base-relative)
					// and read to the end or the next tag.
					long valuePosition = (long)tiffBasePosition + this.getStreamInt32(stream, exifByteOrder);
					// The range check rejects a value that would run past the end of the stream,
					// e.g. a count of 10 needs 9 readable bytes.
					if (tagLength < 1 || valuePosition < 0 || valuePosition > stream.Length ||
						tagLength - 1 > stream.Length - valuePosition) return null;
					stream.Seek(valuePosition, SeekOrigin.Begin);
					string returnString = this.getStreamString(stream, tagLength - 1);
					return returnString;
				}

				// If the tag value is another directory, search recursively.
				if (tagTypeId == (int)ExifTagId.SubIFD)
				{
					// Should be 4 (long) or 3 (short)
					int tagType = this.getStreamInt16(stream, exifByteOrder);
					// Should be count 1 (single offset value 4 bytes long)
					if (this.getStreamInt32(stream, exifByteOrder) != 1) return null;
					int subIfdOffset;
					switch (tagType)
					{
						case (int)TagType.UnsignedShort:
							// Unlike the tag walker, a short offset is read as 16 bits here.
							subIfdOffset = this.getStreamInt16(stream, exifByteOrder);
							break;
						case (int)TagType.UnsignedLong:
							subIfdOffset = this.getStreamInt32(stream, exifByteOrder);
							break;
						default:
							return null;
					}
					string returnString = this.searchImageFileDirectory(
						stream, tiffBasePosition, subIfdOffset, exifByteOrder, exifTagId, visitedIfds);
					// We return if we found the value, or if there is no more to search. Otherwise, continue search.
					if ((returnString == null) || returnString.Length > 0) return returnString;
				}

				// Move the stream back to the start of the next entry before doing the next loop.
				stream.Seek(nextIfdEntryPosition, SeekOrigin.Begin);
			}
			// An empty string means the tag is not found in this directory.
			return "";
		}

		/// <summary>
		/// Positions equal to the stream length are accepted; reads there return nothing.
		/// </summary>
		private void seekWithin(Stream stream, long position)
		{
			if (position < 0 || position > stream.Length) throw new InvalidDataException("Offset outside of the photo data.");
			stream.Seek(position, SeekOrigin.Begin);
		}

		/// <summary>
		/// Throws when fewer than the given number of bytes remain from the current position, or
		/// when the length is negative.
		/// </summary>
		private void checkAvailable(Stream stream, int length)
		{
			if (length < 0 || length > stream.Length - stream.Position) throw new InvalidDataException("Tag length exceeds the photo data.");
		}

		private byte getStreamByte(Stream stream)
		{
			byte[] byteArray = new byte[1];
			stream.Read(byteArray, 0, 1);
			return byteArray[0];
		}

		private byte[] getStreamByteArray(Stream stream, int length)
		{
			byte[] byteArray = new byte[length];
			stream.Read(byteArray, 0, length);
			return byteArray;
		}

		/// <summary>
		/// The result is 0 to 65535; unread bytes stay zero when the stream ends early.
		/// </summary>
		private int getStreamInt16(Stream stream, ByteOrder byteOrder)
		{
			int returnValue;
			byte[] byteArray2 = new byte[2];
			stream.Read(byteArray2, 0, 2);
			if (byteOrder == ByteOrder.BigEndian) returnValue = (byteArray2[0] << 8) | byteArray2[1];
			else returnValue = (byteArray2[1] << 8) | byteArray2[0];
			return returnValue;
		}

		private int[] getStreamInt16Array(Stream stream, int length, ByteOrder byteOrder)
		{
			int[] intArray = new int[length];
			byte[] byteArray = new byte[length * 2];
			int bytearrayindex = 0;
			stream.Read(byteArray, 0, length * 2);
			for (int mm = 0; mm < length; mm++)
			{
				byte byteValue1 = byteArray[bytearrayindex++];
				byte byteValue2 = byteArray[bytearrayindex++];
				intArray[mm] = byteOrder == ByteOrder.BigEndian ? (byteValue1 << 8) | byteValue2 : (byteValue2 << 8) | byteValue1;
			}
			return intArray;
		}

		/// <summary>
		/// Four bytes with the highest bit set give a negative int, which the offset range checks
		/// then reject.
		/// </summary>
		private int getStreamInt32(Stream stream, ByteOrder byteOrder)
		{
			int returnValue;
			byte[] byteArray4 = new byte[4];
			stream.Read(byteArray4, 0, 4);
			if (byteOrder == ByteOrder.BigEndian)
				returnValue = (byteArray4[0] << 24) | (byteArray4[1] << 16) | (byteArray4[2] << 8) | byteArray4[3];
			else returnValue = (byteArray4[3] << 24) | (byteArray4[2] << 16) | (byteArray4[1] << 8) | byteArray4[0];
			return returnValue;
		}

		private int[] getStreamInt32Array(Stream stream, int length, ByteOrder byteOrder)
		{
			int[] intArray = new int[length];
			byte[] byteArray = new byte[length * 4];
			int aiIndex = 0;
			stream.Read(byteArray, 0, length * 4);
			for (int mm = 0; mm < length; mm++)
			{
				byte byteValue1 = byteArray[aiIndex++];
				byte byteValue2 = byteArray[aiIndex++];
				byte byteValue3 = byteArray[aiIndex++];
				byte byteValue4 = byteArray[aiIndex++];
				intArray[mm] = byteOrder == ByteOrder.BigEndian ?
					(byteValue1 << 24) | (byteValue2 << 16) | (byteValue3 << 8) | byteValue4 :
					(byteValue4 << 24) | (byteValue3 << 16) | (byteValue2 << 8) | byteValue1;
			}
			return intArray;
		}

		private float getStreamSingle(Stream stream, ByteOrder byteOrder)
		{
			throw new NotImplementedException("Single float tag values not implemented.");
		}

		private double getStreamDouble(Stream stream, ByteOrder byteOrder)
		{
			throw new NotImplementedException("Double float tag values not implemented.");
		}

		/// <summary>
		/// Each byte maps straight to one char (Latin-1 range), so null bytes stay in the result,
		/// as the "JFIF\0" checks rely on.
		/// </summary>
		private string getStreamString(Stream stream, int stringLength)
		{
			string returnString;
			byte[] byteArray = new byte[stringLength];
			stream.Read(byteArray, 0, stringLength);
			returnString = "";
			foreach (byte returnByte in byteArray)
				returnString += ((char)returnByte).ToString();
			return returnString;
		}

		#endregion

		/// <summary>
		/// The nesting level is static, so it is shared between all instances and threads.
		/// </summary>
		private static int ifdLevel = 0;
	}
}
