/*
 * Talks to a Dante HTTP service through Flurl: it lists devices, fetches one device by name, and
 * posts a ConMon control payload to a device and decodes the reply. The control call turns the
 * payload bytes into a space-separated hex string and posts it as JSON. It reads back a JSON
 * object whose body is a hex string, parses that to bytes and trims fixed counts from each end
 * into a ConMonMessageResponse. HTTP timeouts become TimeoutException, and other HTTP errors
 * become AggregateException when the service sends a JSON error body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Flurl;
using Flurl.Http;
using Evvofen.Dante.Api.Contracts.Dante;
using Newtonsoft.Json;
using static Evvofen.ObvoRa.Devices.Dante.DanteServiceCommunicator;

namespace Evvofen.ObvoRa.Devices.Dante;

public static class DanteServiceCommunicator
{
    public static async Task<ConMonMessageResponse> GetConMonMessageResponseAsync(string danteServicePath, string deviceName, int? returnResponseId, byte[] payload, string vendorName, TimeSpan timeout)
    {

        // BitConverter.ToString gives dash-separated pairs such as "01-A2-FF"; the next line turns
        // that into "01 A2 FF", which is the form posted as the JSON body.
        string payloadString = BitConverter.ToString(payload);
        payloadString = payloadString.Replace("-", " ");
        // This template only fixes the property names and types that DeserializeAnonymousType
        // reads from the reply.
        var responseObject = new
        {
            vendorID = string.Empty,
            deviceName = string.Empty,
            type = int.MinValue,
            version = int.MinValue,
            sequenceNumber = int.MinValue,
            bodyHexString = string.Empty,
            metadataHexString = string.Empty,
        };
        try
        {
            // The URL is {danteServicePath}/devices/{deviceName}/conmon/control, and the client
            // timeout is 2 s longer than the timeoutMS given to the service, so 3 s becomes
            // timeoutMS=3000 with a 5 s HTTP limit.
            IFlurlRequest request = danteServicePath
                .AppendPathSegment("devices")
                .AppendPathSegment(deviceName)
                .AppendPathSegment("conmon")
                .AppendPathSegment("control")
                .SetQueryParam("vendor", vendorName, Flurl.NullValueHandling.Ignore)
                .SetQueryParam("timeoutMS", (int)timeout.TotalMilliseconds, Flurl.NullValueHandling.Ignore)
                .WithHeader("accept", "application/json")
                .WithHeader("Content-Type", "application/json")
                .WithTimeout(timeout + TimeSpan.FromSeconds(2));

            if (returnResponseId.HasValue)
            {
                request = request
                    .SetQueryParam("returnResponseID", returnResponseId, Flurl.NullValueHandling.Ignore);
            }

            string responseString = await request.PostJsonAsync(payloadString).ReceiveString();

            responseObject = JsonConvert.DeserializeAnonymousType(responseString, responseObject);
        }
        catch (FlurlHttpTimeoutException ex)
        {
            throw new TimeoutException(ex.Message, ex);
        }
        catch (FlurlHttpException ex)
        {
            // A JSON error body is read as dynamic and its detail member goes into the message;
            // with no body the original Flurl exception is rethrown.
            object error = await ex.GetResponseJsonAsync();
            if (error != null)
            {
                var problem = error as dynamic;
                throw new AggregateException("Dante Service returned an exception: " + problem.detail, ex);
            }
            throw;
        }

        if (responseObject == null) return null;
        {
            string byteString = responseObject.bodyHexString ?? string.Empty;

            List<byte> bytes = new List<byte>();
            // Two hex characters are parsed per byte, so "0A1B" gives 0x0A, 0x1B; a null body
            // gives no bytes.
            for (int i = 0; i < byteString.Length; i += 2)
            {
                // Get two characters from the string at a time.
                string hexString = byteString.Substring(i, 2);

                // Convert the hexadecimal string to a byte.
                bytes.Add(Byte.Parse(hexString, System.Globalization.NumberStyles.HexNumber));
            }
            // The first 13 and last 2 bytes of the body are dropped, so a 20-byte body keeps bytes
            // 13 to 17. Under 15 bytes, Take gets a zero or negative count and Data is empty.
            var substring = bytes.Skip(13).ToList();
            byte[] responseBytes = substring.Take(substring.Count - 2).ToArray();
            var result = new ConMonMessageResponse()
            {
                VendorId = responseObject.vendorID,
                DeviceName = responseObject.deviceName,
                Type = responseObject.type,
                Version = responseObject.version,
                SequenceNumber = responseObject.sequenceNumber,
                Data = responseBytes
            };

            return result;
        }
    }

    public static Task<List<DanteDevice>> GetDevicesAsync(string danteServicePath)
    {
        // The task is returned unawaited, so HTTP failures, including the 5 s timeout, surface to
        // whoever awaits it.
        Task<List<DanteDevice>> task = danteServicePath
            .AppendPathSegment("devices")
            .WithHeader("Accept", "application/json")
            .WithTimeout(new TimeSpan(0, 0, 5))
            .GetJsonAsync<List<DanteDevice>>();
        return task;
    }

    public static async Task<DanteDevice> GetDeviceAsync(string danteServicePath, string danteName)
    {
        try
        {
            DanteDevice task = await danteServicePath
           .AppendPathSegment("devices")
           .AppendPathSegment(danteName)
           .WithHeader("Accept", "application/json")
           .WithTimeout(new TimeSpan(0, 0, 5))
           .GetJsonAsync<DanteDevice>();

            return task;
        }
        catch (FlurlHttpException e)
        {
            // An unknown device name maps to null, and any other HTTP failure propagates.
            if (e.StatusCode == 404)
                return null;
            else
                throw;
        }
    }

    public class ConMonMessageResponse
    {
        public string VendorId { get; set; }
        public string DeviceName { get; set; }
        public int Type { get; set; }
        public int Version { get; set; }
        public int SequenceNumber { get; set; }
        public byte[] Data { get; set; }
    }
}
