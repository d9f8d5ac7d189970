/*
 * Reads typed records from CSV text streams and writes them back.
 */
using System.Collections.Generic;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;

namespace Evvofen.Discover.Repositories
{
	public interface ICsvSerializer
	{
		IList<T> GetRecords<T>(StreamReader reader);
		void WriteRecords<T>(StreamWriter writer, IEnumerable<T> records);
	}
}
