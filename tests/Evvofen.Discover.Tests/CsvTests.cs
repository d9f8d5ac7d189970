using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Evvofen.Discover.Repositories;
using Evvofen.Discover.ViewModels;
using Xunit;

namespace Evvofen.Discover.Tests
{
    public class CsvTests
    {
        [Fact]
        public void The_event_log_exports_time_device_and_message()
        {
            var time = new DateTime(2024, 5, 6, 7, 8, 9);
            var events = new[]
            {
                new StatusEventViewModel { TimeOccurred = time, DeviceDescription = "Hall, left", Message = "Found IPX", IsError = true },
            };

            var text = Write(events.Select(StatusEventExportModel.FromStatusEvent));

            var lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("TimeOccurred,DeviceDescription,Message", lines[0]);
            Assert.Equal(time.ToString(CultureInfo.CurrentCulture) + ",\"Hall, left\",Found IPX", lines[1]);
            Assert.Equal(2, lines.Length);
        }

        [Fact]
        public void A_device_list_without_some_columns_still_reads()
        {
            var serializer = new CsvSerializer();
            using (var reader = new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("Type,IP,Description\nipx,127.0.0.1,Lobby\n"))))
            {
                var entry = Assert.Single(serializer.GetRecords<DeviceCsvEntry>(reader));
                Assert.Equal("ipx", entry.Type);
                Assert.Equal("Lobby", entry.Description);
                Assert.Null(entry.Location);
            }
        }

        private static string Write<T>(System.Collections.Generic.IEnumerable<T> records)
        {
            var stream = new MemoryStream();
            using (var writer = new StreamWriter(stream))
            {
                new CsvSerializer().WriteRecords(writer, records);
            }

            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }
    }
}
