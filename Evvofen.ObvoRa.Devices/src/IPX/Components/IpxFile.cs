/*
 * Holds an IPX file's name, size, modification time and optional base64 content, and converts it
 * to and from dictionary-based JSON. ToJson writes filename and size, plus content only when
 * present; it never writes LastModified. TryDeserialize requires filename, size and a parseable
 * lastModified, while content is optional.
 */
using Evvofen.ObvoRa.Logging;
using System;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.IPX.Components
{
    public class IPXFile
    {
        public string Filename { get; set; }

        public DateTime LastModified { get; private set; }

        public long Size { get; private set; }

        public string EncodedFileContent { get; set; }

        public IDictionary<string, object> ToJson()
        {
            var info = new Dictionary<string, object>()
            {
                { "filename", Filename },
                { "size", Size },
            };

            if (EncodedFileContent != null)
            {
                info["content"] = EncodedFileContent;
            }

            return info;
        }

        public static bool TryDeserialize(IDictionary<string, object> json, out IPXFile file)
        {
            // The out value stays null whenever the method returns false.
            file = null;

            var filename = JsonHelpers.GetString(json, "filename");
            var size = JsonHelpers.GetInt(json, "size");
            var lastModified = JsonHelpers.GetString(json, "lastModified");
            DateTime lastModifiedDate;

            // A size of -1 from GetInt is taken as missing, so an object with "size": -1 is
            // rejected along with one lacking the key.
            if (filename == null || size == -1 || lastModified == null || !DateTime.TryParse(lastModified, out lastModifiedDate))
            {
                Logger.Warning("Invalid or not enough properties to serialize file object");
                return false;
            }

            file = new IPXFile
            {
                Filename = filename,
                Size = size,
                LastModified = lastModifiedDate,
                EncodedFileContent = JsonHelpers.GetString(json, "content"),
            };
            return true;
        }
    }
}
