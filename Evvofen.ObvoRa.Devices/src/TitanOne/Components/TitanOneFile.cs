using System;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.TitanOne.Components
{
    /// <summary>
    /// Represents a file system entry on the device
    /// </summary>
    public class TitanOneFile
    {
        /// <summary>
        /// Filename of entry. Paths are relative to the configured directory. The filename must be unique.
        /// </summary>
        public string Filename { get; set; }

        /// <summary>
        /// Entry last modified date and time in ISO 8601 format. For a file, this is the timestamp created by the client application. For a directory, this is the update time to the file system.
        /// </summary>
        public DateTime LastModified { get; private set; }

        /// <summary>
        /// For a file, the size in bytes.
        /// </summary>
        public long Size { get; private set; }

        /// <summary>
        /// Getting => Represents a base64-encoded string of the contents of a file. Required for PUT requests.
        /// Setting => The base64-encoded string of the file contents
        /// </summary>
        public string EncodedFileContent { get; set; }

        /// <summary>
        /// Returns a json representation for the file. Meant for examining the state of the file so only fields that can be set for a file or directory will be returned.
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> ToJson()
        {
            // LastModified is not written, because only fields the client can set are sent.
            var json = new Dictionary<string, object> {
                { @"filename", Filename },
                { @"size", Size }
            };
            // Content is included only when set, so a metadata-only entry leaves out "content".
            if (EncodedFileContent != null) json[@"content"] = EncodedFileContent;

            return json;
        }

        public static bool TryDeserialize(IDictionary<string, object> json, out TitanOneFile file)
        {
            file = null;

            string filename = JsonHelpers.GetString(json, @"filename");
            // -1 is the missing-size sentinel. A real size of -1 would also be rejected.
            int size = JsonHelpers.GetInt(json, @"size", -1);
            string lastModifiedString = JsonHelpers.GetString(json, @"lastModified");
            // filename, size and a parseable lastModified are all required, and content is
            // optional.
            if (filename == null || size == -1 || lastModifiedString == null || !DateTime.TryParse(lastModifiedString, out DateTime lastModified))
            {
                return false;
            }

            file = new TitanOneFile
            {
                Filename = filename,
                Size = size,
                LastModified = lastModified,
                EncodedFileContent = JsonHelpers.GetString(json, @"content")
            };
            return true;
        }
    }
}
