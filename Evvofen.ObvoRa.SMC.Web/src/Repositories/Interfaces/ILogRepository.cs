/*
 * Returns the entries of a log, selected by name, as a list of LogEntry.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    public interface ILogRepository
    {
        List<LogEntry> GetLog(string logName);
    }
}
