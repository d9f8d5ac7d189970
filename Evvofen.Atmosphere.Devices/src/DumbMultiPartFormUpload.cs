/*
 * Builds a multipart/form-data request body in memory from form fields and files, then posts it
 * with a WebClient whose request timeout is ten minutes. UploadAsync copies the given headers onto
 * the client and turns each parameter and each file into a MimePart. It writes each part's header
 * block, its data and a CRLF into one buffer, closes the body with the boundary footer and uploads
 * the whole array at once. File bytes come from the shared FileDataCache when their path is
 * present there, otherwise from disk. Client progress events are re-raised as
 * UploadProgressChanged, and HTTP error responses are returned as UploadResponse values instead of
 * being thrown.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System;
using System.Collections.Specialized;

namespace Evvofen.Atmosphere.Devices;

public class DumbMultiPartFormUpload
{
    /// <summary>
    /// Keyed by local file path; a cached entry is uploaded in place of the file's current disk
    /// contents.
    /// </summary>
    public static readonly ConcurrentDictionary<string, byte[]> FileDataCache = new ConcurrentDictionary<string, byte[]>();

    public class MimePart
    {
        public byte[] Header { get; private set; }

        public Stream DataStream { get; set; }

        /// <summary>
        /// Must run before Header is read, and DataStream must already be set. The returned size
        /// counts the header bytes, the data length and the CRLF written after the data, so a
        /// 40-byte header with a 10-byte stream gives 52.
        /// </summary>
        public long GenerateHeaderFooterData(string boundary)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("--");
            stringBuilder.Append(boundary);
            stringBuilder.Append("\r\n");
            // Headers are written in insertion order as "Key: value" lines, and the blank line
            // after them separates the header block from the part's data.
            foreach (string key in Headers.AllKeys)
            {
                stringBuilder.Append(key);
                stringBuilder.Append(": ");
                stringBuilder.Append(Headers[key]).Append("\r\n");
            }

            stringBuilder.Append("\r\n");
            Header = Encoding.UTF8.GetBytes(stringBuilder.ToString());
            return Header.Length + DataStream.Length + "\r\n".Length;
        }

        public NameValueCollection Headers { get; } = new NameValueCollection();
    }

    public class FileEntry
    {
        public FileEntry(string filePath, string formName, string remoteFileName)
        {
            FilePath = filePath;
            FormName = formName;
            RemoteFileName = remoteFileName;
        }

        public string FilePath { get; }
        public string FormName { get; }
        public string RemoteFileName { get; }
    }

    public class UploadResponse
    {
        public UploadResponse(HttpStatusCode httpStatusCode, string responseBody)
        {
            HttpStatusCode = httpStatusCode;
            ResponseBody = responseBody;
        }

        public HttpStatusCode HttpStatusCode { get; set; }
        public string ResponseBody { get; set; }
    }

    public class TimeoutWebClient : WebClient
    {
        public TimeoutWebClient(TimeSpan timeout)
        {
            Timeout = timeout;
        }

        private TimeSpan Timeout { get; }

        /// <summary>
        /// WebRequest.Timeout is in milliseconds, so ten minutes becomes 600000.
        /// </summary>
        override protected WebRequest GetWebRequest(Uri address)
        {
            WebRequest wr1 = base.GetWebRequest(address) ?? throw new InvalidOperationException("No web request returned");
            wr1.Timeout = (int)Timeout.TotalMilliseconds;
            return wr1;
        }
    }

    public event EventHandler<UploadProgressChangedEventArgs> UploadProgressChanged;

    protected virtual void OnUploadProgressChanged(UploadProgressChangedEventArgs e)
    {
        UploadProgressChanged?.Invoke(this, e);
    }

    public async Task<UploadResponse> UploadAsync(string url, NameValueCollection requestHeaders,
        NameValueCollection requestParameters, IReadOnlyList<FileEntry> files)
    {
        using TimeoutWebClient client = new TimeoutWebClient(TimeSpan.FromMinutes(10));
        // Declared outside the try so the catch can dispose any streams created before a failure.
        List<MimePart> mimeParts = new List<MimePart>();
        try
        {
            foreach (string key in requestHeaders.AllKeys)
            {
                client.Headers.Add(key, requestHeaders[key]);
            }

            foreach (string key in requestParameters.AllKeys)
            {
                MimePart part = new MimePart();
                part.Headers["Content-Disposition"] = "form-data; name=\"" + key + "\"";
                part.DataStream = new MemoryStream(Encoding.UTF8.GetBytes(requestParameters[key]));
                mimeParts.Add(part);
            }

            foreach (FileEntry file in files)
            {
                MimePart part = new MimePart();
                part.Headers["Content-Disposition"] = "form-data; name=\"" + file.FormName + "\"; filename=\"" +
                                                      file.RemoteFileName + "\"";
                part.Headers["Content-Type"] = "application/octet-stream";

                // A cache hit takes priority over disk; a miss reads the whole file and does not
                // add it to the cache.
                if (!FileDataCache.TryGetValue(file.FilePath, out byte[] fileData))
                {
                    fileData = File.ReadAllBytes(file.FilePath);
                }

                part.DataStream = new MemoryStream(fileData);
                mimeParts.Add(part);
            }

            // The boundary is the current tick count in hex, so it differs between calls; it is
            // not checked against the content.
            String boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            client.Headers.Add(HttpRequestHeader.ContentType, "multipart/form-data; boundary=" + boundary);
            byte[] footer = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
            foreach (MimePart part in mimeParts)
            {
                // Header bytes must exist before the write loop below reads them; the returned
                // sizes are not used.
                part.GenerateHeaderFooterData(boundary);
            }

            byte[] buffer = new byte[8192];
            byte[] afterFile = Encoding.UTF8.GetBytes("\r\n");
            using MemoryStream memoryStream = new MemoryStream();
            // Reserves 125 MiB up front so that typical bodies avoid repeated buffer growth;
            // larger bodies still grow past it.
            memoryStream.Capacity = 125 * 1024 * 1024;
            foreach (var mimePart in mimeParts)
            {
                await memoryStream.WriteAsync(mimePart.Header, 0, mimePart.Header.Length);
                int bytesRead;
                while ((bytesRead = await mimePart.DataStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    await memoryStream.WriteAsync(buffer, 0, bytesRead);
                }

                // Each data stream is disposed as soon as it has been copied; the catch may
                // dispose it again, which a MemoryStream allows.
                mimePart.DataStream.Dispose();

                await memoryStream.WriteAsync(afterFile, 0, afterFile.Length);
            }

            await memoryStream.WriteAsync(footer, 0, footer.Length);

            // Attached before the upload starts so that progress for this request is forwarded to
            // subscribers.
            client.UploadProgressChanged +=
                (s, e) => { OnUploadProgressChanged(e); };

            Uri uri = new Uri(url, UriKind.Absolute);
            byte[] responseBodyBuffer =
                await client.UploadDataTaskAsync(uri, memoryStream.ToArray());
            string responseBody = Encoding.UTF8.GetString(responseBodyBuffer);
            // Any upload that returns without throwing is reported as OK; the actual status code
            // is not read.
            return new UploadResponse(HttpStatusCode.OK, responseBody);
        }
        catch (Exception exception)
        {
            foreach (MimePart mimePart in mimeParts)
            {
                mimePart.DataStream?.Dispose();
            }

            // A WebException that carries a response becomes an UploadResponse with that status
            // and body; one with no response, such as a timeout or a name lookup failure, is
            // rethrown.
            if (exception.GetType().Name == "WebException")
            {
                WebException webException = (WebException)exception;
                HttpWebResponse response = (HttpWebResponse)webException.Response;
                if (response == null)
                {
                    throw;
                }

                string responseBody;
                using (var reader = new StreamReader(response.GetResponseStream() ?? throw new InvalidOperationException("No response"), Encoding.UTF8))
                {
                    responseBody = await reader.ReadToEndAsync();
                }

                return new UploadResponse(response.StatusCode, responseBody);
            }

            throw;
        }
    }
}
