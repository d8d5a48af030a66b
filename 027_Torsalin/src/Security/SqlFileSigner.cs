/*
 * Wraps a SQL script in a signed file and checks such files later. SignFile builds a header string
 * from a fixed byte table plus a string value, then writes the parser's header line, any marker
 * lines, the CodeTemplate and the raw input bytes. CheckFileSigned validates the header, skips the
 * marker section when there is one, hashes the remaining bytes with MD5 and compares the result
 * with the parser's Hash and Random. Both methods share getRandomAndHash, so the hash text must be
 * produced the same way on both sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace Torsalin.Security
{
	/// <summary>
	/// Утилита для помещения электронной подписи (MD5 хэша) в файлы с sql-скриптами
	/// </summary>
	public class SqlFileSigner
	{
		/// <summary>
		/// Записать подписанный файл: заголовок с подписью, управляющие записи и тело исходного файла.
		/// </summary>
		/// <param name="fileIn">Имя файла, который подписывается</param>
		/// <param name="fileOut">Имя файла, в который записывается подписанный результат</param>
		/// <returns>Истина, если файл успешно записан</returns>
		public bool SignFile(string fileIn, string fileOut)
		{
			byte[] data;
			using (FileStream fs = new FileStream(fileIn, FileMode.Open, FileAccess.Read))
			{
				data = new byte[fs.Length];
				var readed = fs.Read(data, 0, data.Length);
				// A single Read may return fewer bytes than asked for; instead of looping, a short
				// read aborts with an exception that names both counts.
				if (readed != data.Length) throw new ApplicationException(string.Format("Прочитали {0} из {1} байт", readed, data.Length));
				try
				{
					fs.Close();
				}
				catch { }
			}

			byte[] title = new byte[]
			{
				Convert.ToByte(0x055), //SCM 
				(byte)0x0d,
				Convert.ToByte(0x0ab),

				Convert.ToByte(0x09d),
				Convert.ToByte(0x026),
				Convert.ToByte(0x0cf),

				Convert.ToByte(0x0de),

				Convert.ToByte(0x069),

				Convert.ToByte(0x057),

				Convert.ToByte(0x0dd),

				Convert.ToByte(0x09f),
			};
			string random = Convert.ToString("SIGN_RANDOM_PLACEHOLDER");
			string hash;
			getRandomAndHash(data, ref random, out hash);

			string randomString = "";
			// Each byte is appended in decimal, so a byte of 200 adds the three characters "200"
			// and the header length depends on the table values.
			foreach (byte x in title) randomString += x;
			randomString += random;
			string header = randomString;

			// The parser receives only the header string, and the header line, marker list and
			// CodeTemplate written below all come from it.
			SqlBatchParser sqlBatchParser = new SqlBatchParser(header);
			// FileMode.Create truncates any existing output, and the blocks below reopen the file
			// in Append mode, so this header line must be written first.
			using (FileStream fs = new FileStream(fileOut, FileMode.Create, FileAccess.ReadWrite))
			{
				using (StreamWriter writer = new StreamWriter(fs))
				{
					writer.WriteLine(sqlBatchParser.Header);
					writer.Flush();
				}
			}

			try
			{
				if (sqlBatchParser.SegmentInfo.HasMarkersSegment)
				{
					/* Управляющие записи, обрамляющие наши файлы, как      GO */
					using (FileStream fs = new FileStream(fileOut, FileMode.Append))
					using (StreamWriter writer = new StreamWriter(fs))
					{
						foreach (SqlBatchRowMarker marker in sqlBatchParser.SegmentInfo.SqlBatchRowMarkerList) writer.WriteLine(marker.Text);
						writer.Flush();
						try { writer.Close(); } catch { }
					}
				}
			}
			catch (Exception ex)
			{
				throw new ApplicationException(string.Format("Invalid parser marker segments: '{0}'", ex.Message));
			}

			using (FileStream fs = new FileStream(fileOut, FileMode.Append))
			using (StreamWriter writer = new StreamWriter(fs))
			{
				// The writer is flushed before fs.Write so the buffered template text reaches the
				// stream ahead of the raw body bytes; without that flush the body would land
				// before the template.
				writer.WriteLine(sqlBatchParser.CodeTemplate);
				writer.Flush();
				fs.Write(data, 0, data.Length);
				writer.Flush();
				try { writer.Close(); } catch { }
			}
			return true;
		}

		private void getRandomAndHash(byte[] data, ref string random, out string hash)
		{
			// Hashes the whole buffer with MD5 and returns the hex text through hash; the method
			// never assigns random, so it comes back as it was passed in.
			MD5 md5 = MD5.Create();
			byte[] rand = Encoding.UTF8.GetBytes(random);
			byte[] bts = md5.ComputeHash(data);
			hash = getHexString(bts);
			md5.Clear();
		}
		/// <summary>
		/// The "x" format has no padding, so byte 0x0a becomes "a" and 0xff becomes "ff", and the
		/// digest text can be shorter than 32 characters.
		/// </summary>
		private string getHexString(IEnumerable<byte> bts)
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte x in bts) sb.Append(x.ToString("x"));
			return sb.ToString();
		}


		/// <summary>
		/// Проверить подпись файла, записанную в его заголовке.
		/// </summary>
		/// <param name="fileIn">Имя файла, который нужно проверить.</param>
		/// <returns>Истина, если файл проверен.</returns>
		public bool CheckFileSigned(string fileIn)
		{

			byte[] data;
			using (FileStream fs = new FileStream(fileIn, FileMode.Open, FileAccess.Read))
			{
				data = new byte[fs.Length];
				var readed = fs.Read(data, 0, data.Length);
				if (readed != data.Length) throw new ApplicationException(string.Format("Прочитали {0} из {1} байт", readed, data.Length));
				try
				{
					fs.Close();
				}
				catch { }
			}
			SqlBatchParser sqlBatchParser = null;
			string header = null;
			using (FileStream fs = new FileStream(fileIn, FileMode.Open, FileAccess.Read))
			{
				using (StreamReader reader = new StreamReader(fs))
				{
					header = reader.ReadLine();
					sqlBatchParser = new SqlBatchParser(header);
					// Only the first line is read here; if the parser rejects that header, the
					// check returns false before any body is hashed.
					if (!sqlBatchParser.CheckHeader()) return false;
				}
			}

			StringBuilder sbheader = new StringBuilder();
			StreamReader streamHeaderReader = null;
			long LENGTHOFBODYHEADER = 0;

			if (sqlBatchParser.SegmentInfo.HasMarkersSegment)
			{
				try
				{
					using (FileStream fs = new FileStream(fileIn, FileMode.Open, FileAccess.Read))
					{
						streamHeaderReader = new StreamReader(fs);
						string line = null;
						// The stop line is the third line of CodeTemplate once carriage returns
						// are removed; a template with fewer lines throws here, and the empty
						// catch below leaves the offset at zero.
						string check = sqlBatchParser.CodeTemplate.Replace("\r", "").Split('\n')[2];
						int counter = 0;
						while ((line = streamHeaderReader.ReadLine()) != null)
						{
							// Lines at counter 0 to 3 are never compared, so the stop line is
							// looked for only from the fifth line on, and the matching line itself
							// is not counted.
							if (counter > 3 && line == check) break;
							counter++;
							sbheader.Append(line);
							sbheader.Append("#");
							// Only line characters are summed, without their line breaks: lines
							// "ab" and "cde" give an offset of 5.
							LENGTHOFBODYHEADER = LENGTHOFBODYHEADER + line.Length;
						}
						streamHeaderReader.Close();
					}
				}
				catch { }
			}

			using (FileStream fs = new FileStream(fileIn, FileMode.Open, FileAccess.Read))
			{
				// With no marker section the offset stays 0, so the whole file, header included,
				// is hashed.
				var forMd5 = fs.Length - LENGTHOFBODYHEADER;
				data = new byte[forMd5];
				fs.Position = LENGTHOFBODYHEADER; int readedNew = 0;
				if ((readedNew = fs.Read(data, 0, data.Length)) != data.Length) throw new ApplicationException(string.Format("Прочитали {0} из {1} байт {2}", readedNew, data.Length, fileIn));
				try
				{
					fs.Close();
				}
				catch { }
			}


			string hash = sqlBatchParser.Hash;
			string random = sqlBatchParser.Random;
			string remoteRandom = random;
			string remoteHash = null;
			getRandomAndHash(data, ref remoteRandom, out remoteHash);
			// Both comparisons are ordinal and case-sensitive, so the parser's Hash has to match
			// the unpadded lowercase hex form exactly.
			if (!remoteRandom.Equals(random)) return false; //Изменился файл
			if (!remoteHash.Equals(hash)) return false;
			return true;
		}
	}
}
