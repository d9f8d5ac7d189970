/*
 * Generates random log entries for any log name. It accepts user-action and fault-suppression
 * writes without storing them and always reports success.
 */
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Mock
{
    public class MockLogRepository : ILogRepository, IUserLogger
    {
        private readonly Random _r = new Random();
        public List<LogEntry> GetLog(string logName)
        {
            // The upper bound is exclusive, so each call yields 10 to 99 entries.
            var size = _r.Next(10, 100);
            var list = new List<LogEntry>();
            for (int i = 0; i < size; i++)
            {
                // Each entry is dated 5 to 99 seconds before the current local time.
                var entry = new LogEntry()
                {
                    Source = logName,
                    EntryType = "Test",
                    Message = RandomString(16),
                    Time = DateTime.Now - TimeSpan.FromSeconds(_r.Next(5,100))
                };
                list.Add(entry);
            }
            // Sorted oldest first, because the times are generated in random order.
            return list.OrderBy(a=>a.Time).ToList();
        }

        private string RandomString(int size)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < size; i++)
            {
                // Next(97, 122) gives codes 97 to 121, which are 'a' to 'y', so 'z' never appears.
                sb.Append((char) _r.Next(97, 122));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns success without recording the user or the message.
        /// </summary>
        public GenericResponse SaveUserLogAction(string user, string message)
        {
            return GenericResponse.Succeed(null);
        }

        public GenericResponse LogFaultSuppression(bool isSuppressed, int? deviceId, int? faultType, int? faultNumber, string description)
        {
            return GenericResponse.Succeed(null);
        }
    }
}
