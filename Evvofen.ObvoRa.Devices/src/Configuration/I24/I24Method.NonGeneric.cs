/*
 * Builds and sends a request for one remote method on a device object, then returns the decoded
 * reply. The convenience overloads take the address from the parent object, or from explicit
 * arguments, and all funnel into the last ExecuteAsync. That method wraps the parameters in a
 * message and inserts a length byte after each two-byte property ID in a slot marked propFollows.
 * It then either sends with retries and checks the reply status, or sends once without waiting.
 * Errors raised after the request exists are rethrown as a CommunicationException that lists the
 * device, object, method and named parameters.
 */
#pragma warning disable IDE0090 // Use 'new(...)'
#pragma warning disable IDE0063 // Use simple 'using' statement
#pragma warning disable IDE0066 // Convert switch statement to expression
#pragma warning disable IDE0017 // Simplify object initialization

using Evvofen.ObvoRa.Devices.Helpers;

using Evvofen.Garrinor;
using Evvofen.Garrinor.I24;
using System;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.Garrinor.I24.Types;
using System.Collections.ObjectModel;
using System.Net;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    public abstract class I24Method : i24MethodInterpreter
    {
        /// <summary>
        /// Backing field for MethodID; the owning object sets it when it first creates the method.
        /// </summary>
        internal aesMETHOD_ID ID;
        /// <summary>
        /// Set by the owning object at creation; the short overloads and the error text read the
        /// device and handle through it.
        /// </summary>
        internal I24Object ParentObject;

        public override aesMETHOD_ID MethodID { get { return ID; } protected set => ID = value; }

        /// <summary>
        /// A send field whose type is that of the value placed at its position.
        /// </summary>
        protected void addSendParameter(string name) => addSendParameter(name, I24DataType.TypeID);


        /// <summary>
        /// Targets the parent object's device IP, device handle and object handle, so ParentObject
        /// must be set.
        /// </summary>
        public Task<i24Message> ExecuteAsync(IList<I24DataType> parameters, i24TransportStatus transportStatus = i24TransportStatus.tstat_ACK, i24MessageStatus messageStatus = i24MessageStatus.mstat_ERROR_ACK)
        {
            return ExecuteAsync(ParentObject.Device.IP, ParentObject.Device.DeviceHandle, ParentObject.Handle, parameters, transportStatus, messageStatus);
        }
        public Task<i24Message> ExecuteAsync(IList<I24DataType> parameters, i24TransportStatus transportStatus, i24MessageStatus messageStatus, TimeSpan? timeout, int? retries, ushort? responseObjectHandle)
        {
            return ExecuteAsync(ParentObject.Device.IP, ParentObject.Device.DeviceHandle, ParentObject.Handle, parameters, transportStatus, messageStatus, timeout, retries, responseObjectHandle);
        }
        /// <summary>
        /// Passes null timeout, retries and response handle, so the defaults and a response handle
        /// of 0 are used.
        /// </summary>
        public Task<i24Message> ExecuteAsync(IPAddress deviceIp, ushort deviceHandle, ushort objectHandle, IList<I24DataType> parameters, i24TransportStatus transportStatus = i24TransportStatus.tstat_ACK, i24MessageStatus messageStatus = i24MessageStatus.mstat_ERROR_ACK)
        {
            return ExecuteAsync(deviceIp, deviceHandle, objectHandle, parameters, transportStatus, messageStatus, null, null, null);
        }
        public async Task<i24Message> ExecuteAsync(IPAddress deviceIp, ushort deviceHandle, ushort objectHandle, IList<I24DataType> parameters, i24TransportStatus transportStatus, i24MessageStatus messageStatus, TimeSpan? timeout, int? retries, ushort? responseObjectHandle)
        {
            // Null arguments fall back to the shared defaults; retries.Value below relies on this.
            retries = retries ?? Defaults.Retries;
            timeout = timeout ?? Defaults.Timeout;
            i24Message request = null;
            try
            {
                // Checked before the request exists, so this failure is rethrown unwrapped by the
                // catch block.
                if (I24Helper.GetComputerIpAddress() == null)
                    throw new Exception("Unable to get computer ip address");

                // Destination is the target object; the reply address uses this computer's device
                // handle and the given response handle, or 0 when none is given.
                request = new i24Message(
                    MethodID,
                    (aesMESSAGE_ID)0,
                    transportStatus,
                    messageStatus,
                    new aesOBJECT_ADDR(0, deviceHandle, objectHandle),
                    new aesOBJECT_ADDR(0, i24Methods.GetComputerDevHandle(I24Helper.GetComputerIpAddress().ToString(), 5), responseObjectHandle ?? 0)
                );
                // A null list becomes empty, so the loop below ends at once.
                var finalParameters = parameters ?? new Collection<I24DataType>();
                request.Parameters = finalParameters.ToList();
                int count = 0;
                if (sendTypeList == null)
                    throw new Exception("SendTypeList is null");
                foreach (i24Parameter sendType in SendTypeList)
                {
                    // Stops at the end of the caller's list or at its first null entry.
                    if (count >= request.Parameters.Count || request.Parameters[count] == null)
                        break;
                    if (sendType.propFollows)
                    {
                        // Example: [property ID (two-byte), value of length 4] becomes [property
                        // ID, UBYTE(4), value].
                        if (request.Parameters[count] is aesPROPERTY_ID && ((aesPROPERTY_ID)request.Parameters[count]).PropertySize == aesPROPERTY_ID.PropertySizes.psTwoBytes)
                        {
                            var length = (byte)request.Parameters[count + 1].GetDataLength();
                            // A zero data length falls back to the raw byte count of the value.
                            if (length == 0)
                                length = (byte)request.Parameters[count + 1].Data.Length;
                            request.Parameters.Insert(count + 1, new UBYTE(length));
                            // Together with the increment below, this moves count past the
                            // inserted byte, so the next send type is matched against the value
                            // that followed the property ID.
                            count++;
                        }
                    }
                    count++;
                }

                // For any status other than mstat_NEVER_ACK, the call waits for and checks a
                // reply.
                if (messageStatus != i24MessageStatus.mstat_NEVER_ACK)
                {
                    string possibleMfrMessage = string.Empty;
                    ResponseMessage reply = GarriNorServiceTalker.Instance.SendMessageWithRetries(deviceIp.ToString(), 0xFF00, (ushort)request.MethodID, request.GarriNorFields, ParentObject.Device, timeout, retries.Value);
                    // A null reply after all retries ends as a TimeoutException.
                    if (reply == null)
                        throw new TimeoutException("No reply" + Environment.NewLine + possibleMfrMessage);

                    i24Message response = interpretResponse(reply.WholeMessageBuffer());

                    // Updates the device handle from the reply address before the status check, so
                    // a rejected reply still updates it.
                    if (response != null)
                        ParentObject.Device.DeviceHandle = response.Reply.Value.DevHandle.Value;

                    // Only message status 0 or 128 counts as success; any other status, or a reply
                    // that cannot be decoded, throws.
                    if (response == null || ((int)response.MessageStatus != 0 && (int)response.MessageStatus != 128))
                        throw new Exception(response?.MessageStatus.ToString());

                    // Both paths pause for the set delay before returning.
                    await Task.Delay(I24Helper.I24SetDelayTimeMs).ConfigureAwait(false);

                    return response;
                }
                else
                {
                    // Sent once with no retries, and the method returns null instead of a reply.
                    GarriNorServiceTalker.Instance.SendMessage(deviceIp.ToString(), 0xFF00, (ushort)request.MethodID, request.GarriNorFields);
                    await Task.Delay(I24Helper.I24SetDelayTimeMs).ConfigureAwait(false);
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Wraps only failures that occur after the request was built; the parameter dump
                // needs request.
                if (request != null)
                {
                    var message = "Error executing method: " + ex.Message;
                    if (ParentObject != null)
                    {
                        message += $"{Environment.NewLine}Device: {ParentObject.Device.Name}({deviceIp})";
                        message += $"{Environment.NewLine}Object: {ParentObject.GetType().Name}({objectHandle})";
                    }
                    else
                    {
                        message += $"{Environment.NewLine}Device: ({deviceIp})";
                        message += $"{Environment.NewLine}Object: ({objectHandle})";
                    }
                    message += $"{Environment.NewLine}Method: {GetType().Name}({MethodID})";
                    message += Environment.NewLine + Environment.NewLine + "Parameters:";
                    // Parameters are listed after length bytes were inserted and are paired with
                    // sendTypeList by position; entries without a matching name are skipped.
                    for (int i = 0; i < request.Parameters.Count; i++)
                    {
                        if (sendTypeList != null && sendTypeList.Count > i)
                            if (sendTypeList[i].name != null)
                                message += $"{Environment.NewLine}{sendTypeList[i].name} = {request.Parameters[i]}";
                    }

                    var iex = new System.ServiceModel.CommunicationException(message, ex);
                    throw iex;
                }
                else throw;
            }
        }
    }
}
