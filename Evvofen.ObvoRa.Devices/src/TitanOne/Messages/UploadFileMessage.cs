/*
 * Builds a POST that uploads a local file as JSON holding the file's name and its bytes in Base64.
 * It posts to /files for a new server file, or to /files/{name} otherwise.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages
{
    public class UploadFileMessage : TitanOneRequestMessage
    {
        public UploadFileMessage(
            string fullPathAndFilename,
            bool newFileOnServer = true)
            : base(HttpMethod.Post, newFileOnServer ? "/files" : $"/files/{Path.GetFileName(fullPathAndFilename)}")
        {
            if (fullPathAndFilename == null)
                throw new ArgumentNullException(nameof(fullPathAndFilename));

            if (!File.Exists(fullPathAndFilename))
                throw new FileNotFoundException("File not found", fullPathAndFilename);
            string data;
            // The whole file is read into memory at once, with the stream length cast to int for
            // ReadBytes.
            using (var fsr = File.OpenRead(fullPathAndFilename))
            using (var br = new BinaryReader(fsr, Encoding.UTF8))
                data = Convert.ToBase64String(br.ReadBytes((int)fsr.Length));
            // Serialized as {"filename": name, "data": base64}.
            var file = new
            {
                filename = Path.GetFileName(fullPathAndFilename),
                data = data
            };
            this.Content = new StringContent(JsonConvert.SerializeObject(file));
        }
    }
}
