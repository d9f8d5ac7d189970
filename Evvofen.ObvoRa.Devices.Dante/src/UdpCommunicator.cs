using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using System.Net.NetworkInformation;

/// <summary>
/// Provides facilities for sending UDP Messages and listening for responses.
/// </summary>
public static class UDPCommunicator
{
    //CARGO GENERIC
    public static async Task<UDPResponse> GetUDPMessageCargoResponseAsync(
        IPAddress ipAddress,
        ushort sendPort,
        ushort receivePort,
        byte[] messagePayload,
        TimeSpan timeout)
    {
        try
        {
            using var udpClient = new UdpClient();
            var remoteEndPoint = new IPEndPoint(ipAddress, sendPort);

            using var receiveClient = new UdpClient();
            receiveClient.Client.ReceiveTimeout = (int)timeout.TotalMilliseconds;
            receiveClient.Client.Bind(new IPEndPoint(IPAddress.Any, receivePort));
            // With port 0 the OS picks a free port at bind time, and that actual port has to be
            // written into the payload so the device replies to the right place.
            if (receivePort == 0)
                receivePort = (ushort)((IPEndPoint)receiveClient.Client.LocalEndPoint!).Port;

            // 1) Build IP:port and checksum prefix
            var localIP = GetLocalIPInSameSubnet(ipAddress);
            var ipBytes = localIP.GetAddressBytes();
            // BitConverter yields host order, so the port bytes are reversed on little-endian
            // machines to send it big-endian, e.g. 9000 becomes 0x23, 0x28.
            var portBytes = BitConverter.GetBytes(receivePort);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(portBytes);
            var ipPortBytes = new byte[6];
            // Only the first 4 address bytes are copied, which assumes the IPv4 address that
            // GetLocalIPInSameSubnet returns; a null result fails on the line above.
            Buffer.BlockCopy(ipBytes, 0, ipPortBytes, 0, 4);
            Buffer.BlockCopy(portBytes, 0, ipPortBytes, 4, 2);

            // replace the last 7 bytes with the 6 IP/port bytes
            messagePayload = messagePayload
                .Take(messagePayload.Length - 7)
                .Concat(ipPortBytes)
                .ToArray();

            // 2) recompute and append real checksum
            messagePayload = messagePayload
                .Concat(new byte[] { (byte)(messagePayload.Sum(b => b)) })
                .ToArray();

            var packets = new Dictionary<ushort, byte[]>();
            var lastRemote = new IPEndPoint(IPAddress.None, 0);
            // Stays -1 until the first valid chunk arrives; the first datagram's length field is
            // taken and later ones are not checked against it.
            int rawTotalLength = -1;

            // 3) Receive cargo chunks
            var receivingTask = Task.Run(() =>
            {
                var start = DateTime.UtcNow;
                while (DateTime.UtcNow - start < timeout)
                {
                    try
                    {
                        // Receive one UDP datagram
                        var data = receiveClient.Receive(ref remoteEndPoint);

                        // Must contain at least our fixed header (13 bytes)
                        if (data.Length < 13)
                            continue;

                        // Validate magic + message type
                        if (!(data[0] == 0x55 &&
                              data[1] == 0x10 &&
                              data[2] == 0xA0 &&
                              data[3] == 0x7C &&
                              data[4] == 0xD1))
                            continue;

                        // Pull total length (we trim 7 pad+checksum at the end)
                        int total = (data[9] << 8) | data[10];
                        // Only the first valid datagram sets the expected total, so a later chunk
                        // that disagrees does not change it.
                        if (rawTotalLength == -1)
                            rawTotalLength = total;

                        // Packet index
                        ushort idx = (ushort)((data[11] << 8) | data[12]);

                        // Payload always begins immediately after the 13‑byte header
                        int bodyStart = 13;

                        // Skip padding bits only on packet 0
                        int pad = (idx == 0) ? 7 : 0;

                        // Strip off the 1‑byte checksum at the end
                        int bodyLength = data.Length - bodyStart - 1;
                        // A packet 0 whose body is shorter than its 7 pad bytes is dropped, though
                        // it still updates lastRemote below.
                        if (bodyLength >= pad)
                        {
                            // Strip off pad, keep just your payload
                            var chunk = data
                                .Skip(bodyStart + pad)
                                .Take(bodyLength - pad)
                                .ToArray();

                            lock (packets)
                            {
                                // Duplicate indexes keep the first copy, so a retransmitted chunk
                                // cannot overwrite data already stored.
                                if (!packets.ContainsKey(idx))
                                    packets[idx] = chunk;
                            }
                        }

                        lastRemote = remoteEndPoint;

                        // Early exit once we have everything
                        lock (packets)
                        {
                            int sum = packets.Values.Sum(p => p.Length);
                            // The reported total includes 7 pad bytes that are stripped from
                            // packet 0, so completion is reached at total - 7 bytes of body; e.g.
                            // a total of 507 finishes after 500 bytes.
                            if (rawTotalLength > 0 && sum >= rawTotalLength - 7)
                                return;
                        }
                    }
                    catch
                    {
                        // Any receive error, including the socket ReceiveTimeout, ends the loop
                        // quietly; the check after reassembly then decides whether enough arrived.
                        return;
                    }
                }
            });

            // Send the request
            await udpClient.SendAsync(messagePayload, messagePayload.Length, remoteEndPoint);

            // Wait for all cargo packets or timeout
            await receivingTask;

            // Reassemble
            lock (packets)
            {
                // Chunks are joined in index order, not arrival order; gaps in the indexes are not
                // detected here, only the total length is checked.
                byte[] reassembled = packets
                    .OrderBy(p => p.Key)
                    .SelectMany(p => p.Value)
                    .ToArray();
                int expectedLength = rawTotalLength - 7;
                // A rawTotalLength of 7 or less, or -1 when nothing valid arrived, never counts as
                // complete.
                if (expectedLength > 0 && reassembled.Length >= expectedLength)
                {
                    return new UDPResponse
                    {
                        Data = reassembled.Take(expectedLength).ToArray(),
                        RemoteEndPoint = lastRemote,
                        ResponsePort = receivePort
                    };
                }
            }

            throw new TimeoutException("Incomplete cargo response within timeout.");
        }
        catch (Exception ex)
        {
            // Rethrowing with "throw ex" resets the stack trace to this line.
            throw ex;
        }
    }

    private static readonly int ResponseBufferSize = 1024;


    public static async Task<UDPResponse> GetUDPMessageResponseAsync(
        IPAddress ipAddress,
        ushort targetPort,
        ushort responsePort,
        byte[] messagePayload,
        TimeSpan timeout)
    {
        using var udpClient = new UdpClient();
        var remoteEndPoint = new IPEndPoint(ipAddress, targetPort);
        // Not in a using block; the finally block closes it instead.
        var receiveClient = new UdpClient();
        receiveClient.Client.ReceiveTimeout = (int)timeout.TotalMilliseconds;
        receiveClient.Client.Bind(new IPEndPoint(IPAddress.Any, responsePort));
        // Same rule as in the cargo path: the actual bound port replaces 0 before it goes into the
        // payload.
        if (responsePort == 0) responsePort = (ushort)((IPEndPoint)receiveClient.Client.LocalEndPoint!).Port;
        var localIP = GetLocalIPInSameSubnet(ipAddress);
        // --- Insert IP/Port here ---
        // Convert responsePort and localIP into [IP, port] (6-byte array)
        byte[] ipBytes = localIP.GetAddressBytes();
        byte[] portBytes = BitConverter.GetBytes(responsePort);
        // Ensure network (big-endian) byte order
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(portBytes);
        }
        byte[] ipAndPortBytes = new byte[ipBytes.Length + portBytes.Length];
        Buffer.BlockCopy(ipBytes, 0, ipAndPortBytes, 0, ipBytes.Length);
        Buffer.BlockCopy(portBytes, 0, ipAndPortBytes, ipBytes.Length, portBytes.Length);

        // Remove the last 7 bytes from messagePayload
        messagePayload = messagePayload.Take(messagePayload.Length - 7).ToArray();

        // Insert ipAndPortBytes at the end of messagePayload
        messagePayload = messagePayload.Concat(ipAndPortBytes).ToArray();

        // The checksum is the low byte of the sum of all bytes, e.g. bytes summing to 0x1F3 give
        // 0xF3.
        byte checksum = (byte)messagePayload.Sum(b => b);

        // Append the 1-byte checksum at the end
        messagePayload = messagePayload.Concat(new byte[] { checksum }).ToArray();

        try
        {
            await udpClient.SendAsync(messagePayload, messagePayload.Length, remoteEndPoint);
            var allData = new List<byte>();
            var remoteEndPointForResponse = new IPEndPoint(IPAddress.None, 0);

            // Start async receive
            var receiveTask = receiveClient.ReceiveAsync();

            // Only one datagram is read; a reply split across several packets returns just the
            // first one.
            if (await Task.WhenAny(receiveTask, Task.Delay(timeout)) == receiveTask)
            {
                var result = await receiveTask;

                // Copy data safely
                var processedBuffer = result.Buffer.Take(result.Buffer.Length).ToArray();

                allData.AddRange(processedBuffer);
                remoteEndPointForResponse = result.RemoteEndPoint;
            }
            else
            {
                // A timeout is reported as ArgumentException, not TimeoutException, so callers
                // must catch that type.
                throw new ArgumentException("We didn't get a response within the timeout: " + timeout.ToString() + " for this UDP device");
            }

            return new UDPResponse
            {
                Data = allData.ToArray(),
                RemoteEndPoint = remoteEndPointForResponse,
                ResponsePort = responsePort
            };
        }
        catch (SocketException ex)
        {
            throw new ArgumentException("Failed to receive udp response packets with exception: " + ex.Message);
        }
        finally
        {
            receiveClient.Close();
        }
    }



    //Cargo message support
    private static byte s_cargoId = (byte)(new Random().Next() % 256);
    /// <summary>
    /// Not thread-safe; concurrent callers can get the same ID. The incremented value is returned,
    /// and 0 is skipped, so IDs cycle through 1–255.
    /// </summary>
    private static byte GetNextCargoId()
    {
        byte current = s_cargoId;
        s_cargoId = (byte)(current + 1);
        // ensure it stays 0–255
        s_cargoId = (byte)(s_cargoId % 256);
        if (s_cargoId == 0)
        {
            s_cargoId = 1;
        }
        return s_cargoId;
    }

    public static async Task<UDPResponse> GetUDPMessageResponseWithoutReturnIPAsync(
        IPAddress ipAddress,
        ushort targetPort,
        ushort responsePort,
        byte[] messagePayload,
        TimeSpan timeout)
    {
        using var udpClient = new UdpClient();
        var remoteEndPoint = new IPEndPoint(ipAddress, targetPort);
        var receiveClient = new UdpClient();
        receiveClient.Client.ReceiveTimeout = (int)timeout.TotalMilliseconds;
        receiveClient.Client.Bind(new IPEndPoint(IPAddress.Any, responsePort));

        try
        {
            // If payload > 400 bytes, break it into cargo packets
            if (messagePayload.Length > 400)
            {
                // Generate a unique cargo ID
                byte cargoId = GetNextCargoId();

                // The offset is a ushort, so payloads longer than 65535 bytes would wrap it; the
                // total length is also cast to ushort.
                ushort maxPayloadSize = 400;
                ushort offset = 0;

                while (offset < messagePayload.Length)
                {
                    // Slice out a chunk
                    var chunk = messagePayload.Skip(offset).Take(maxPayloadSize).ToArray();

                    // Build your AL006CargoMessage
                    var cargoMessage = new AL006CargoMessage(
                        cargoId,
                        (ushort)messagePayload.Length,
                        offset,
                        chunk
                    );

                    // Final byte[] of the cargo message
                    byte[] cargoPayload = cargoMessage.GetMessage();

                    // Send the packet
                    try
                    {
                        await udpClient.SendAsync(cargoPayload, cargoPayload.Length, remoteEndPoint);
                        // 250 ms between chunks; a 1000-byte payload is sent as 3 chunks and takes
                        // about 750 ms before the receive starts.
                        await Task.Delay(250);

                    }
                    catch (SocketException)
                    {
                        throw;
                    }

                    // Advance offset
                    offset += maxPayloadSize;
                }
            }
            // Otherwise send the message as is
            else
            {
                await udpClient.SendAsync(messagePayload, messagePayload.Length, remoteEndPoint);
            }

            // Then receive
            var allData = new List<byte>();
            var remoteEndPointForResponse = new IPEndPoint(IPAddress.None, 0);

            // Start async receive
            var receiveTask = receiveClient.ReceiveAsync();

            // The receive starts only after all chunks are sent, so a reply that arrives earlier
            // still waits in the socket buffer of the bound port.
            if (await Task.WhenAny(receiveTask, Task.Delay(timeout)) == receiveTask)
            {
                var result = await receiveTask;

                // Copy data safely
                var processedBuffer = result.Buffer.Take(result.Buffer.Length).ToArray();

                allData.AddRange(processedBuffer);
                remoteEndPointForResponse = result.RemoteEndPoint;
            }
            else
            {
                throw new ArgumentException("We didn't get a response within the timeout: " + timeout.ToString() + " for this UDP device");
            }

            return new UDPResponse
            {
                Data = allData.ToArray(),
                RemoteEndPoint = remoteEndPointForResponse,
                ResponsePort = responsePort
            };
        }
        catch (SocketException ex)
        {
            throw new ArgumentException("Failed to receive udp response packets with exception: " + ex.Message);
        }
        finally
        {
            receiveClient.Close();
        }
    }


    // Helpers 
    public static IPAddress? GetLocalIPInSameSubnet(IPAddress targetIP)
    {
        foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
        {
            var properties = networkInterface.GetIPProperties();
            foreach (var addressInfo in properties.UnicastAddresses)
            {
                // Only IPv4 addresses are considered, and the first matching interface wins, even
                // one that is down.
                if (addressInfo.Address.AddressFamily == AddressFamily.InterNetwork)
                {
                    if (IsInSameSubnet(addressInfo.Address, targetIP, addressInfo.IPv4Mask))
                    {
                        return addressInfo.Address;
                    }
                }
            }
        }
        // A null result makes the callers' GetAddressBytes call throw.
        return null;
    }

    public static bool IsInSameSubnet(IPAddress address, IPAddress target, IPAddress subnetMask)
    {
        byte[] addressBytes = address.GetAddressBytes();
        byte[] targetBytes = target.GetAddressBytes();
        byte[] maskBytes = subnetMask.GetAddressBytes();

        // Loops over the local address length, so the target must also be IPv4 or the indexing can
        // go out of range.
        for (int i = 0; i < addressBytes.Length; i++)
        {
            if ((addressBytes[i] & maskBytes[i]) != (targetBytes[i] & maskBytes[i]))
            {
                return false;
            }
        }
        return true;
    }

    #region Discovery

    /// <summary>
    /// Discovers AL006 devices on the network using UDP multicast on port 9001.
    /// </summary>
    public static async Task DiscoverAL006DevicesAsync(AsyncSemaphore CommunicationLocker)
    {
        // The client is bound to port 9001 and joins the group so multicast replies reach it.
        using var udpClient = new UdpClient(9001);
        var multicastEndPoint = new IPEndPoint(IPAddress.Parse("239.254.50.224"), 9001);

        // Join the multicast group
        udpClient.JoinMulticastGroup(multicastEndPoint.Address);

        // Prepare the discovery message
        var discoveryMessage = CreateDiscoveryMessage();

        // Start receiving responses
        var receiveTask = udpClient.ReceiveAsync();

        // Send the discovery message multiple times to ensure all devices receive it
        for (int i = 0; i < 12; i++)
        {
            await udpClient.SendAsync(discoveryMessage, discoveryMessage.Length, multicastEndPoint);
            await Task.Delay(500); // Wait 500ms between sends
        }

        // Wait for responses for a specific duration (e.g., 6 seconds)
        var responseWindow = Task.Delay(6000);
        while (await Task.WhenAny(receiveTask, responseWindow) == receiveTask)
        {
            var result = await receiveTask;
            if (result.Buffer.Length > 0)
            {
                HandleReceivedDeviceInfo(result.Buffer, result.RemoteEndPoint);
            }
            receiveTask = udpClient.ReceiveAsync();
        }
    }

    /// <summary>
    /// Creates the discovery message as per the protocol.
    /// </summary>
    /// <returns>The discovery message as a byte array.</returns>
    private static byte[] CreateDiscoveryMessage()
    {
        // Construct the message according to the protocol
        var message = new byte[]
        {
            0x55, 0x11, 0xA0, 0xE0, 0xEF, // HEADER + address
            0x00, // PADDING
            0x07, // LENGTH
            CalculateChecksum(new byte[] { 0x55, 0x11, 0xA0, 0xE0, 0xEF, 0x00, 0x07 }) // CHECKSUM
        };

        return message;
    }

    /// <summary>
    /// Calculates the checksum for the message.
    /// </summary>
    /// <param name="message">The message bytes.</param>
    /// <returns>The checksum byte.</returns>
    private static byte CalculateChecksum(byte[] message)
    {
        byte sum = 0;
        foreach (var b in message)
        {
            sum += b;
        }
        // The byte addition already wraps, so the mask does not change the value.
        return (byte)(sum & 0xFF);
    }

    /// <summary>
    /// Handles the received device information.
    /// </summary>
    /// <param name="buffer">The received data.</param>
    /// <param name="remoteEndPoint">The remote endpoint.</param>
    private static void HandleReceivedDeviceInfo(byte[] buffer, IPEndPoint remoteEndPoint)
    {
        // Parse the device information from the buffer
        string deviceIP = ParseIPFromBuffer(buffer);
        string deviceName = ParseNameFromBuffer(buffer);

        // Output the discovered device info
        Console.WriteLine($"Discovered device: {deviceName} at {deviceIP}");
    }

    /// <summary>
    /// Parses the IP address from the device information buffer.
    /// </summary>
    /// <param name="buffer">The buffer containing the device information.</param>
    /// <returns>The IP address as a string.</returns>
    private static string ParseIPFromBuffer(byte[] buffer)
    {
        // IP is located at positions 7-10 in the buffer
        if (buffer.Length >= 11)
        {
            return $"{buffer[7]}.{buffer[8]}.{buffer[9]}.{buffer[10]}";
        }

        return string.Empty;
    }

    /// <summary>
    /// Parses the device name from the device information buffer.
    /// </summary>
    /// <param name="buffer">The buffer containing the device information.</param>
    /// <returns>The device name as a string.</returns>
    private static string ParseNameFromBuffer(byte[] buffer)
    {
        // Name is a 32-byte string starting at position 11 in the buffer
        if (buffer.Length >= 11 + 32)
        {
            // The fixed 32-byte name field is decoded as ASCII, and trailing NUL padding is
            // removed.
            return System.Text.Encoding.ASCII.GetString(buffer, 11, 32).TrimEnd('\0');
        }

        return string.Empty;
    }

    #endregion
}

public class UDPResponse
{
    public byte[] Data { get; set; } = Array.Empty<byte>();
    public ushort ResponsePort { get; set; }
    public IPEndPoint RemoteEndPoint { get; set; } = new IPEndPoint(IPAddress.None, 0);
}
