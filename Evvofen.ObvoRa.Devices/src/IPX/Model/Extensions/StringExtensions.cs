/*
 * Parses raw HTTP response text into an HttpResponseMessage. The string is written to a memory
 * stream and read back line by line. The second token of the status line becomes the status code,
 * and the lines up to the first blank one become headers. Everything after the blank line becomes
 * the body. A non-numeric status code makes int.Parse throw.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Evvofen.ObvoRa.Devices.IPX.Model.Extensions
{
    public static class StringExtensions
    {
        public static HttpResponseMessage Deserialize(this string message)
        {
            return message.Deserialize(null);
        }
        public static HttpResponseMessage Deserialize(this string message, HttpResponseMessage r)
        {
            if (string.IsNullOrWhiteSpace(message)) return null;
            using (var stream = new MemoryStream())
            using (var writer = new StreamWriter(stream))
            {
                writer.Write(message);
                writer.Flush();
                stream.Position = 0;
                var sr = new StreamReader(stream);

                while (!sr.EndOfStream)
                {
                    var statusLine = sr.ReadLine()?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (statusLine == null || statusLine.Length < 2)
                        throw new Exception("Invalid status line");

                    var statusCode = (HttpStatusCode)int.Parse(statusLine[1]);
                    // A supplied response keeps its own status code and only receives the headers
                    // and content; the parsed code is used only when a new response is created.
                    var response = r ?? new HttpResponseMessage(statusCode);
                    string header;
                    while (!string.IsNullOrWhiteSpace(header = sr.ReadLine()))
                    {
                        // Splitting into at most two parts keeps later colons in the value, so
                        // "Host: a:80" gives name Host and value a:80.
                        var splitHeader = header.Split(new[] { ':' }, 2, StringSplitOptions.RemoveEmptyEntries);
                        var name = splitHeader[0].Trim();
                        var value = splitHeader[1].Trim();
                        response.Headers.TryAddWithoutValidation(name, value);
                    }
                    response.Content = new StringContent(sr.ReadToEnd());
                    return response;
                }
                return null;
            }
        }
    }
}
