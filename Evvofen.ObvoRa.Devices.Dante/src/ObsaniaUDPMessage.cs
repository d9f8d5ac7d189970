/*
 * Serves as the base for UDP command messages sent to an amplifier. Subclasses supply the header
 * kind, command, payload size and payload bytes, and GetMessage assembles a 7-byte header, the
 * payload and, by default, a one-byte checksum into MessageBytes. The send methods build the
 * message, hold the caller's AsyncSemaphore around the exchange so calls sharing it do not
 * overlap, and pass the bytes to UDPCommunicator or a UdpClient. Fire-and-forget sends split
 * messages over 400 bytes into AL006CargoMessage chunks tagged with a shared, wrapping cargo id,
 * while reply-reading methods strip the header and return the payload or null.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Dante.Obsania;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Evvofen.ObvoRa.Logging;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.Dante;

public abstract class ObsaniaUDPMessage
{
    /// <summary>
    /// This id is shared by every message instance; it starts at a random byte and is advanced only
    /// by GetNextCargoId.
    /// </summary>
    private static byte s_cargoId = (byte)(new Random().Next() % 256);

    protected const int HeaderSize = 7;
    protected const AccCustomer Customer = AccCustomer.ACC_CUST_OBSANIA;
    protected abstract AccHeader Header { get; }
    protected virtual AccAmplifier Amplifier => AccAmplifier.ACC_AMP_AL006;
    protected virtual AccCommander Commander => AccCommander.ACC_CMDER_AMOR;
    protected abstract AccCommand Command { get; }
    protected abstract ushort PayloadSize { get; }
    protected byte[] MessageBytes { get; private set; }
    protected virtual bool HasChecksum { get; } = true;

    protected abstract byte[] BuildPayload();

    /// <summary>
    /// The header is a 0x55 byte, header kind, commander, amplifier, command, then PayloadSize high
    /// byte first on a little-endian host, so 0x0123 gives 0x01, 0x23. Its seven bytes match
    /// HeaderSize.
    /// </summary>
    private System.Collections.Generic.IEnumerable<byte> GetHeader()
    {
        yield return 0x55;
        yield return (byte)Header;
        yield return (byte)Commander;
        yield return (byte)Amplifier;
        yield return (byte)Command;

        byte[] length = BitConverter.GetBytes(PayloadSize);
        yield return length[1];
        yield return length[0];
    }

    public byte[] GetMessage()
    {
        // The buffer size comes from PayloadSize, not from what BuildPayload returns; a longer
        // payload makes CopyTo throw, and a shorter one leaves zero bytes. With a checksum the
        // last payload byte is overwritten, so PayloadSize must count that slot.
        MessageBytes = new byte[HeaderSize + PayloadSize];
        GetHeader().ToArray().CopyTo(MessageBytes, 0);

        byte[] payload = BuildPayload();
        payload.CopyTo(MessageBytes, HeaderSize);

        if (HasChecksum)
        {
            AddChecksum();
        }

        return MessageBytes;
    }

    private void AddChecksum()
    {
        if (MessageBytes == null) return;
        // Every byte except the last is summed in a byte, so the sum wraps modulo 256: 0xF0 + 0x20
        // leaves 0x10, which becomes the last byte.
        byte sum = 0;
        for(int i=0; i < MessageBytes.Length-1; i++)
        {
            sum += MessageBytes[i];
        }
        MessageBytes[MessageBytes.Length - 1] = sum;
    }

    /// <summary>
    /// Port 7000 is fixed and no reply is read; any exception, including the SocketException
    /// rethrown below, ends the method without surfacing.
    /// </summary>
    public virtual async Task SendAndForgetUDPMessageAsync(IPAddress ipAddress, AsyncSemaphore CommunicationLocker)
    {
        try
        {
            int lockerId = CommunicationLocker.GetHashCode();
            // The semaphore is held until the method returns, across every chunk and its 250 ms
            // pause.
            using var _ = await CommunicationLocker.EnterAsync().ConfigureAwait(false);

            Logger.Verbose("Entering SendAndForgetUDPMessageAsync lockerId: {lockerId} sendport: 7000 Receiveport: none ipaddress: {ipAddress}", Logger.LogParams(lockerId, ipAddress.ToString()));

            using var udpClient = new System.Net.Sockets.UdpClient();
            byte[] payload = GetMessage();

            IPEndPoint remoteEndPoint = new(ipAddress, 7000);
            // Larger messages go out as 400-byte cargo chunks sharing one id, so 900 bytes become
            // chunks at offsets 0, 400 and 800 of 400, 400 and 100 bytes, each carrying the total
            // length and its offset.
            if (payload.Length > 400)
            {
                byte id = GetNextCargoId();
                ushort maxPayloadSize = 400;
                for (ushort i = 0; i < payload.Length; i = (ushort)(i + maxPayloadSize))
                {
                    byte[] chunk = payload.Skip(i).Take(maxPayloadSize).ToArray();
                    AL006CargoMessage cargoMessage = new (id, (ushort)payload.Length, i, chunk);
                    byte[] cargoPayload = cargoMessage.GetMessage();
                    try
                    {
                        await udpClient.SendAsync(cargoPayload, cargoPayload.Length, remoteEndPoint);
                        await Task.Delay(250);
                    }
                    catch (System.Net.Sockets.SocketException x)
                    {
                        var ex = x;
                        throw;
                    }
                    finally
                    {

                    }
                    
                }
            }
            else
            {
                try
                {
                    await udpClient.SendAsync(payload, payload.Length, remoteEndPoint);
                    await Task.Delay(250);
                }
                catch (System.Net.Sockets.SocketException x)
                {
                    var ex = x;
                    throw;
                }
                finally
                {

                }
            }

            Logger.Verbose("Exiting SendAndForgetUDPMessageAsync sendport: 7000 Receiveport: none ipaddress: {ipAddress}", Logger.LogParams(ipAddress.ToString()));
        }
        catch
        {
            return;
        }
        finally
        {

        }
    }

    public virtual async Task<byte[]> SendUDPMessageAsync(IPAddress ipAddress, ushort sendport, ushort receiveport, AsyncSemaphore CommunicationLocker, TimeSpan? timeout = default)
    {
        try
        {
            int lockerId = CommunicationLocker.GetHashCode();
            // The message is built before the lock is taken, so only the network exchange is
            // serialized.
            byte[] payload = GetMessage();
            using var _ = await CommunicationLocker.EnterAsync().ConfigureAwait(false);

            Logger.Verbose("Entering SendUDPMessageAsync lockerid: {lockerId} sendport: {sendport} Receiveport: {receiveport} ipaddress: {ipAddress}", Logger.LogParams(lockerId, sendport, receiveport, ipAddress.ToString()));

            UDPResponse response = await UDPCommunicator.GetUDPMessageResponseAsync(ipAddress, sendport, receiveport, payload, timeout ?? TimeSpan.FromSeconds(10)).ConfigureAwait(false);
            byte[] data = null;
            
            // Bytes 5 and 6 hold the reply's payload length high byte first, as in GetHeader, so
            // 0x00, 0x0A takes the 10 bytes after the 7-byte header. Take stops early if fewer
            // remain.
            if (response?.Data.Length > 6)
            {
                int length = (response.Data[5] << 8) + response.Data[6];
                data = response.Data.Skip(HeaderSize).Take(length).ToArray();
            }

            // An ACK reply replaces that with everything after the header, and an ACK of 2 to 7
            // bytes gives an empty array. Other replies of 6 bytes or fewer leave null.
            if (response?.Data.Length > 1 && response.Data[1] == (byte)AccHeader.ACC_HEADER_ACK)
            {
                data = response.Data.Skip(HeaderSize).ToArray();
            }
            Logger.Verbose("Exiting SendUDPMessageAsync sendport: {sendport} Receiveport: {receiveport} ipaddress: {ipAddress}", Logger.LogParams(sendport, receiveport, ipAddress.ToString()));

            return data;
        }
        catch (Exception)
        {
            return null;
        }
        finally
        {

        }
    }

    public virtual async Task<byte[]> SendUDPMessageWithoutReturnIPAsync(ObsaniaAmpU Owner, TimeSpan? timeout = default)
    {
        const int MaxAttempts = 3;
        int attempt = 0;

        byte[] data = null;
        // There are up to three tries, and the loop stops once data is set; any reply longer than
        // 6 bytes sets it, even to an empty array.
        while (attempt < MaxAttempts && data == null)
        {
            attempt++;
            try
            {
                // The lock is taken anew on each attempt and released when the iteration ends,
                // including through continue or an exception.
                using var _ = await Owner.CommunicationLocker.EnterAsync().ConfigureAwait(false);

                int lockerId = Owner.CommunicationLocker.GetHashCode();
                byte[] payload = GetMessage();

                Logger.Verbose("Attempt {attempt}/{maxAttempts} - Entering SendUDPMessageWithoutReturnIPAsync lockerid: {lockerId} sendport: {sendport} receiveport: {receiveport} ipaddress: {ipAddress} message: {payload}", Logger.LogParams(attempt, MaxAttempts, lockerId, Owner.obsaniaSendPort, Owner.obsaniaResponsePort, Owner.IP.ToString(), payload));

                // This uses the owner's current response port, which
                // SendUDPMessageWithCargoResponseAsync may have changed; the default wait is 5 s.
                UDPResponse response = await UDPCommunicator.GetUDPMessageResponseWithoutReturnIPAsync(Owner.IP, Owner.obsaniaSendPort, Owner.obsaniaResponsePort, payload, timeout ?? TimeSpan.FromSeconds(5)).ConfigureAwait(false);

                if (response?.Data == null || response.Data.Length == 0)
                {
                    continue;
                }

                // As in the method above, a reply with 0x20 in the header slot ignores the length
                // field and returns everything after the header.
                if (response.Data.Length > 6)
                {

                    int length = (response.Data[5] << 8) + response.Data[6];
                    data = response.Data.Skip(HeaderSize).Take(length).ToArray();
                }
                if (response.Data.Length > 1 && response.Data[1] == (byte)AccHeader.ACC_HEADER_ACK)
                {
                    data = response.Data.Skip(HeaderSize).ToArray();
                }
            }
            catch (Exception)
            {
                // An exception uses up an attempt, and after the third, null is returned.
                Logger.Warning("Exception in SendUDPMessageWithoutReturnIPAsync attempting to retry");
            }
        }

        return data;
    }

    public virtual async Task<UDPResponse> SendUDPMessageWithCargoResponseAsync(ObsaniaAmpU owner, TimeSpan? timeout = default)
    {
        try
        {
            byte[] payload = GetMessage();
            int lockerId = owner.CommunicationLocker.GetHashCode();

            using var _ = await owner.CommunicationLocker.EnterAsync().ConfigureAwait(false);
            Logger.Verbose("Entering SendUDPMessageWithCargoResponseAsync lockerid:{lockerId} sendport:{sendport} receiveport:{receiveport} ip:{ip}", Logger.LogParams(lockerId, owner.obsaniaSendPort, owner.obsaniaResponsePort, owner.IP.ToString()));

            UDPResponse response = await UDPCommunicator.GetUDPMessageCargoResponseAsync(
                owner.IP,
                owner.obsaniaSendPort,
                owner.obsaniaResponsePort,
                payload,
                timeout ?? TimeSpan.FromSeconds(10)
            ).ConfigureAwait(false);

            // A nonzero ResponsePort from the reply is written to the owner, so later sends
            // through this owner listen on that port.
            if (response != null && response.ResponsePort != 0)
                owner.obsaniaResponsePort = response.ResponsePort;

            Logger.Verbose("Exiting SendUDPMessageWithCargoResponseAsync sendport:{sendport} receiveport:{receiveport} ip:{ip}", Logger.LogParams(owner.obsaniaSendPort, owner.obsaniaResponsePort, owner.IP.ToString()));
            return response;
        }
        catch (Exception ex) 
        {
            // Any failure is logged and becomes null, which the caller sees the same as no reply.
            Logger.Error(ex, "SendUDPMessageWithCargoResponseAsync(owner) failed.");
            return null;
        }
    }

    /// <summary>
    /// The shared id advances by one and wraps 255 to 1, so 0 is never returned: 254 gives 255,
    /// then 1.
    /// </summary>
    private static byte GetNextCargoId()
    {
        s_cargoId = (byte)((s_cargoId + 1) % 256);
        if (s_cargoId == 0x00) s_cargoId = 0x01;
        return s_cargoId;
    }
}
