/*
 * Reads and writes CSV records of any type through CsvHelper, logging each failure and sending a
 * user-facing error message instead of throwing.
 */
using System;
using System.Collections.Generic;
using CsvHelper;
using System.IO;
using System.Linq;
using Evvofen.ObvoRa.Logging;

namespace Evvofen.Discover.Repositories
{
    public class CsvSerializer
        : ICsvSerializer
    {
        public IList<T> GetRecords<T>(StreamReader reader)
        {
            try {
                var csvReader = new CsvReader(reader);
                // Ignore header errors
                csvReader.Configuration.HeaderValidated = null;
                // With both callbacks null, CsvHelper does not throw on header mismatches or
                // absent columns, so a file lacking some columns still loads.
                csvReader.Configuration.MissingFieldFound = null;
                // ToList reads every record now, inside the try, so a failure returns null rather
                // than a partial list.
                return csvReader.GetRecords<T>().ToList();
            } catch (Exception ex) {
                Logger.Exception(ex);
                Messages.SendError("Error loading CSV records");
                return null;
            }
        }

        public void WriteRecords<T>(StreamWriter writer, IEnumerable<T> records)
        {
            try {
                var csvWriter = new CsvWriter(writer);
                csvWriter.WriteRecords(records);
            } catch (Exception ex) {
                Logger.Exception(ex);
                Messages.SendError("Error writing CSV records");
            }
        }
    }
}
