/*
 * Builds a POST request that uploads a local file's bytes as base64 inside a JSON body. With
 * newFileOnServer true it posts to /files; otherwise it posts to /files/{name}, using only the
 * file name without its directory. The file must exist when the message is constructed, because it
 * is read in full in the constructor.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace Evvofen.ObvoRa.Devices.IPX.Messages
{
    public class UploadFileMessage : IPXRequestMessage
    {
        public UploadFileMessage(string fullPathAndFilename, bool newFileOnServer = true) : base(HttpMethod.Post, newFileOnServer ? $"/files" : $"/files/{Path.GetFileName(fullPathAndFilename)}")
        {
            if (fullPathAndFilename == null)
            {
                throw new ArgumentNullException(nameof(fullPathAndFilename));
            }
            else if (!File.Exists(fullPathAndFilename))
            {
                throw new FileNotFoundException("File not found", fullPathAndFilename);
            }

            string base64EncodedFileContent;
            using (var fileStream = File.OpenRead(fullPathAndFilename))
            using (var reader = new BinaryReader(fileStream, Encoding.UTF8))
            {
                // Reads the whole file in one call and base64-encodes the raw bytes; the reader's
                // text encoding has no effect on ReadBytes.
                base64EncodedFileContent = Convert.ToBase64String(reader.ReadBytes((int)fileStream.Length));
            }

            // Json.NET serializes a Tuple as {"Item1": name, "Item2": base64}, so those are the
            // body's field names.
            var json = new Tuple<string, string>(Path.GetFileName(fullPathAndFilename), base64EncodedFileContent);
            Content = new StringContent(JsonConvert.SerializeObject(json));
        }
    }
}
