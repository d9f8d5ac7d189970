using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Evvofen.ObvoRa.Devices.Helpers;
using Evvofen.ObvoRa.Logging;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.Configuration.SNMP
{
    /// <summary>
    /// Base for a MIB tree. Each node caches its child properties and sections by full OID, so
    /// repeated access to a property returns the same instance and any value it last read.
    /// </summary>
    public class SnmpMib
    {
        private const string defaultReadCommunity = "public";
        private const string defaultWriteCommunity = "private";

        public ISnmpDevice Owner { get; internal set; }
        protected virtual string NodeOid { get; private set; }

        /// <summary>
        /// Keyed by the fully resolved OID. Values are SnmpProperty, ReadOnlySnmpProperty or
        /// SnmpMib instances, cast back on lookup.
        /// </summary>
        protected readonly Dictionary<string, object> MemberRepository = new Dictionary<string, object>();

        #region Standard MIB values
        /// <summary>
        /// Each access goes through the instantiate helpers, so the object is created once and then
        /// served from MemberRepository.
        /// </summary>
        public ReadOnlySnmpProperty<Types.OctetString> SysDescr => InstantiateReadOnlyProperty<Types.OctetString>("1.3.6.1.2.1.1.1.0");
        public SnmpProperty<Types.ObjectIdentifier> SysObjectID => InstantiateProperty<Types.ObjectIdentifier>("1.3.6.1.2.1.1.2.0");
        public SnmpProperty<Types.TimeTicks> SysUpTime => InstantiateProperty<Types.TimeTicks>("1.3.6.1.2.1.1.3.0");
        public SnmpProperty<Types.OctetString> SysContact => InstantiateProperty<Types.OctetString>("1.3.6.1.2.1.1.4.0");
        public SnmpProperty<Types.OctetString> SysName => InstantiateProperty<Types.OctetString>("1.3.6.1.2.1.1.5.0");
        public SnmpProperty<Types.OctetString> SysLocation => InstantiateProperty<Types.OctetString>("1.3.6.1.2.1.1.6.0");
        public SnmpProperty<Types.Integer32> SysServices => InstantiateProperty<Types.Integer32>("1.3.6.1.2.1.1.7.0");
        public ReadOnlySnmpProperty<HexString> PhysicalAddress => InstantiateReadOnlyProperty<HexString>("1.3.6.1.2.1.2.2.1.6.1");

        #endregion Standard MIB values

        #region methods for instantiating the child MIB,Properties 

        /// <summary>
        /// A leading "." makes the OID relative to this node's NodeOid. When both row and column
        /// are given, the column and then each row index are appended, with row indices shifted by
        /// one.
        /// </summary>
        public SnmpProperty<TType> InstantiateProperty<TType>(string oid, int[] row = null, int? column = null)
            where TType : ISnmpDataType, new()
        {
            // Relative OIDs keep their dot, so "." + ".3" on node "1.2" gives "1.2.3".
            if (oid.StartsWith("."))
                oid = NodeOid + oid;
            // Row indices are zero-based here but one-based on the wire. For example, "1.2.5."
            // with column 3 and row {0, 4} becomes "1.2.5.3.1.5".
            if (column.HasValue && row != null)
            {
                oid = $"{oid.TrimEnd('.')}.{column.Value}";
                foreach (var r in row)
                    oid = $"{oid}.{r + 1}";
            }
            // A repeat request returns the cached member. If the same OID was first cached as a
            // different type, the "as" cast yields null rather than throwing.
            if (MemberRepository.ContainsKey(oid))
                return MemberRepository[oid] as SnmpProperty<TType>;

            SnmpProperty<TType> member = new SnmpProperty<TType>(oid) { Mib = this };
            MemberRepository.Add(oid, member);
            return member;
        }

        /// <summary>
        /// Uses the same OID resolution and cache as InstantiateProperty and shares its dictionary,
        /// so the read-only and writable kinds of one OID cannot both exist on a node.
        /// </summary>
        protected ReadOnlySnmpProperty<TType> InstantiateReadOnlyProperty<TType>(string oid, int[] row = null, int? column = null)
            where TType : ISnmpDataType, new()
        {
            if (oid.StartsWith("."))
                oid = NodeOid + oid;
            if (column.HasValue && row != null)
            {
                oid = $"{oid.TrimEnd('.')}.{column.Value}";
                foreach (var r in row)
                    oid = $"{oid}.{r + 1}";
            }
            if (MemberRepository.ContainsKey(oid))
                return MemberRepository[oid] as ReadOnlySnmpProperty<TType>;

            ReadOnlySnmpProperty<TType> member = new ReadOnlySnmpProperty<TType>(oid) { Mib = this };
            MemberRepository.Add(oid, member);
            return member;
        }

        /// <summary>
        /// Child sections inherit Owner and take the resolved OID as their NodeOid, so relative
        /// OIDs inside the child resolve beneath it.
        /// </summary>
        protected TSnmpMib InstantiateMibSection<TSnmpMib>(string oid) where
            TSnmpMib : SnmpMib, new()
        {
            if (oid.StartsWith("."))
                oid = NodeOid + oid;
            if (MemberRepository.ContainsKey(oid))
                return MemberRepository[oid] as TSnmpMib;

            TSnmpMib member = new TSnmpMib
            {
                Owner = Owner,
                NodeOid = oid
            };
            MemberRepository.Add(oid, member);
            return member;
        }

        #endregion methods for instantiating the mid 

        #region Poll/Set static methods

        /// <summary>
        /// Begin polling properties asynchronously on the provided IP address
        /// </summary>
        /// <param name="ip">The IP address of the device.</param>
        /// <param name="property">SnmpProperty to poll.</param>
        /// <param name="callback">Action to callback when poll is complete.</param>
        /// <param name="synchContext">Context to synchronize on, to avoid trying to concurrently access the same device (means this can be used without worrying about threading). The top level mib also presents this context outside the library.</param>
        /// <param name="pollFrequencyMs">Polling frequency in milliseconds</param>
        /// <returns></returns>
        public static SemaphoreSlim StartPolling(IPAddress ip, ISnmpProperty property, Action<ISnmpProperty, Exception> callback, object synchContext, int pollFrequencyMs)
        {
            // Adapts the single-property callback to the list form. The result is null when the
            // poll failed, in which case a null property is passed on.
            Action<IEnumerable<ISnmpProperty>, Exception> callbackWrapper = (IEnumerable<ISnmpProperty> props, Exception exception) =>
            {
                callback?.Invoke(props?.FirstOrDefault(), exception);
            };
            return StartPolling(ip, new[] { property }, callbackWrapper, synchContext, pollFrequencyMs);
        }

        /// <summary>
        /// Begin polling properties asynchronously on the provided IP address
        /// </summary>
        /// <param name="ip">The IP address of the device.</param>
        /// <param name="properties">Properties to poll.</param>
        /// <param name="callback">Action to callback when poll is complete.</param>
        /// <param name="synchContext">Context to synchronize on, to avoid trying to concurrently access the same device (means this can be used without worrying about threading). The top level mib also presents this context outside the library.</param>
        /// <param name="pollFrequencyMs">Polling frequency in milliseconds</param>
        /// <returns></returns>
        public static SemaphoreSlim StartPolling(IPAddress ip, IEnumerable<ISnmpProperty> properties, Action<IEnumerable<ISnmpProperty>, Exception> callback, object synchContext, int pollFrequencyMs)
        {
            // Checked eagerly, before the background loop starts, so bad arguments surface to the
            // caller rather than inside the loop.
            if (callback == null || properties == null)
                throw new ArgumentException($"{nameof(callback)} or {nameof(properties)} is null");

            // Materialized once so that every poll iteration sends the same ordered list.
            var snmpProperties = properties as IList<ISnmpProperty> ?? properties.ToList();

            if (snmpProperties.Count == 0)
                throw new ArgumentException("no properties to poll");

            // The semaphore serves as the stop signal. The caller releases it to end polling, and
            // the loop releases it again on exit so that a waiter can see it has stopped.
            var cts = new SemaphoreSlim(0);
            // we forget this task since it will self terminate on cancel
            Task.Factory.StartNew(async () =>
            {
                var token = cts;
                // WaitAsync returns false on timeout, so each timeout of pollFrequencyMs triggers
                // one poll. A release makes it return true and ends the loop.
                while (!await token.WaitAsync(pollFrequencyMs).ConfigureAwait(false))
                {
                    IEnumerable<ISnmpProperty> updates = null;
                    Exception snmpException = null;
                    try
                    {
                        // The poll period is also the request timeout and retries are zero, so a
                        // slow device can't make polls pile up beyond one period per attempt.
                        updates = await GetAsync(ip, snmpProperties, synchContext, TimeSpan.FromMilliseconds(pollFrequencyMs), 0).ConfigureAwait(false);
                    }
                    catch (Exception exception)
                    {
                        snmpException = exception;
                    }

                    // Called every cycle with either updates or an exception, never both.
                    // Exceptions thrown by the callback itself are not caught here.
                    callback(updates, snmpException);
                    updates = null;
                    snmpException = null;
                }
                // Puts back the count consumed by the stop signal, leaving the semaphore signalled
                // after the loop ends.
                token.Release();
            }, TaskCreationOptions.LongRunning | TaskCreationOptions.DenyChildAttach)
                .Forget();
            return cts;
        }

        /// <summary>
        /// Set properties asynchronously on the given IP address.
        /// </summary>
        /// <param name="ip">The IP address of the device.</param>
        /// <param name="properties">Properties to set on the device.</param>
        /// <param name="synchronizationContext">Context to synchronize on, to avoid trying to concurrently access the same device (means this can be used without worrying about threading). The top level mib also presents this context outside the library.</param>
        /// <param name="timeout">Timeout for each set request.</param>
        /// <param name="retries">Number of retries per device.</param>
        /// <param name="community">Community string for write requests.</param>
        /// <param name="useFullRangeOfRequestIds">Whether to use the full range of request IDs. Some older devices don't respond if this is true.</param>
        public static Task SetAsync(IPAddress ip, IEnumerable<ISnmpProperty> properties,
            object synchronizationContext, TimeSpan? timeout = null, int? retries = null, string community = defaultWriteCommunity, bool useFullRangeOfRequestIds = true)
        {
            // This is a static setting on Messenger, so it affects every concurrent request in the
            // process, not only this one.
            Messenger.UseFullRange = useFullRangeOfRequestIds;
            return Task.Run(() =>
            {
                try
                {
                    retries = retries ?? Defaults.Retries;
                    timeout = timeout ?? Defaults.Timeout;
                    // Holding the lock for the whole exchange, including retries, serializes all
                    // requests that share this context.
                    if (synchronizationContext != null)
                        Monitor.Enter(synchronizationContext);
                    var snmpData = new List<Variable>();
                    // Properties without a value are skipped rather than sent as null.
                    foreach (var prop in properties.Where(a => a.Value != null))
                    {
                        var sharpLibData = prop.Value.ToSharpLibType();
                        var var = new Variable(new Lextm.SharpSnmpLib.ObjectIdentifier(prop.OID), sharpLibData);
                        snmpData.Add(var);
                    }
                    // Port 161 is the standard SNMP agent port. SNMP v1 is always used.
                    var ipEndpoint = new IPEndPoint(ip, 161);
                    Exception timeoutException = null;
                    // The loop runs up to retries + 1 attempts, so zero retries means a single
                    // try.
                    for (var i = 0; i <= retries; i++)
                    {
                        try
                        {
                            Messenger.Set(VersionCode.V1, ipEndpoint, new Lextm.SharpSnmpLib.OctetString(community), snmpData, (int)timeout.Value.TotalMilliseconds);
                            return;
                        }
                        catch (Exception ex)
                        {
                            // A timeout is detected by its message text, and only timeouts are
                            // retried. Any other error propagates at once.
                            if (ex.Message.Contains("Lextm.SharpSnmpLib.Messaging.TimeoutException"))
                                timeoutException = ex;
                            else throw;
                        }
                    }

                    // This is reached only after every attempt timed out. The fallback covers a
                    // negative retries value, where no attempt runs.
                    throw timeoutException ?? new Exception("Something that should never happen has happened");
                }
                catch (Lextm.SharpSnmpLib.Messaging.TimeoutException)
                {
                    throw new System.TimeoutException($"Error setting properties on device: {ip}{Environment.NewLine}Request timed out");
                }
                catch (Exception exception)
                {
                    throw new Exception($"Error setting properties on device: {ip}{Environment.NewLine}Exception: {exception.Message}", exception);
                }
                finally
                {
                    // Exit runs only when Enter was called above. The same null test guards both.
                    if (synchronizationContext != null)
                        Monitor.Exit(synchronizationContext);
                }
            });
        }

        /// <summary>
        /// Set properties asynchronously on the given IP address.
        /// </summary>
        /// <param name="ip">The IP address of the device.</param>
        /// <param name="property">Property to set on the device.</param>
        /// <param name="value">Value to set.</param>
        /// <param name="synchronizationContext">Context to synchronize on, to avoid trying to concurrently access the same device (means this can be used without worrying about threading). The top level mib also presents this context outside the library.</param>
        /// <param name="timeout">Timeout for set request.</param>
        /// <param name="retries">Number of retries per device.</param>
        /// <param name="community">Community string for write requests.</param>
        /// <param name="useFullRangeOfRequestIds">Whether to use the full range of request IDs. Some older devices don't respond if this is true.</param>
        public static Task SetAsync<TType>(IPAddress ip, ISnmpProperty<TType> property, TType value,
            object synchronizationContext, TimeSpan? timeout, int? retries, string community = defaultWriteCommunity, bool useFullRangeOfRequestIds = true)
            where TType : ISnmpDataType
        {
            // The value is written into the property before sending, so the property keeps the new
            // value even if the set fails.
            property.Value = value;
            return SetAsync(ip, new ISnmpProperty<TType>[] { property }, synchronizationContext, timeout, retries, community, useFullRangeOfRequestIds);
        }

        /// <summary>
        /// Polls the given IP address for the specified properties
        /// </summary>
        /// <param name="ip">The IP address of the device.</param>
        /// <param name="properties">Properties to get from the device.</param>
        /// <param name="synchronizationContext">Context to synchronize on, to avoid trying to concurrently access the same device (means this can be used without worrying about threading). The top level mib also presents this context outside the library.</param>
        /// <param name="timeout">Timeout for each get request.</param>
        /// <param name="retries">Number of retries per device.</param>
        /// <param name="community">Community string for read requests.</param>
        /// <param name="useFullRangeOfRequestIds">Whether to use the full range of request IDs. Some older devices don't respond if this is true.</param>
        public static async Task<IEnumerable<ISnmpProperty>> GetAsync(IPAddress ip, IEnumerable<ISnmpProperty> properties,
            object synchronizationContext, TimeSpan? timeout = null, int? retries = null, string community = defaultReadCommunity, bool useFullRangeOfRequestIds = true)
        {
            Messenger.UseFullRange = useFullRangeOfRequestIds;
            return await Task.Run(() =>
            {
                try
                {
                    retries = retries ?? Defaults.Retries;
                    timeout = timeout ?? Defaults.Timeout;
                    if (synchronizationContext != null)
                        Monitor.Enter(synchronizationContext);
                    var snmpData = new List<Variable>();
                    // Results are mapped back by index, which relies on the device returning
                    // variables in request order.
                    var snmpProperties = properties as IList<ISnmpProperty> ?? properties.ToList();
                    foreach (var property in snmpProperties)
                    {
                        var v = new Variable(new Lextm.SharpSnmpLib.ObjectIdentifier(property.OID));
                        snmpData.Add(v);
                    }

                    var ipEndpoint = new IPEndPoint(ip, 161);
                    Exception timeoutException = null;

                    for (int i = 0; i <= retries; i++)
                    {
                        try
                        {
                            var result = Messenger.Get(VersionCode.V1, ipEndpoint, new Lextm.SharpSnmpLib.OctetString(community), snmpData, (int)timeout.Value.TotalMilliseconds);
                            for (var j = 0; j < result.Count; j++)
                            {
                                try
                                {
                                    // Each property's current Value supplies the type to convert
                                    // through. A property whose Value is null would fail here.
                                    snmpProperties[j].Value = snmpProperties[j].Value.FromSharpLibType(result[j].Data);
                                }
                                catch (InvalidCastException castException)
                                {
                                    Logger.Exception(castException);
                                    // A type mismatch between the declared property type and the
                                    // device's data is logged and rethrown without the inner
                                    // exception.
                                    throw new Exception("Cast is missing");
                                }
                            }
                            return snmpProperties;
                        }
                        catch (Exception ex)
                        {
                            // Unlike SetAsync, this also treats any message containing "timed out"
                            // as a timeout.
                            if (ex.Message.Contains("Lextm.SharpSnmpLib.Messaging.TimeoutException") || ex.Message.IndexOf("timed out", StringComparison.OrdinalIgnoreCase) >= 0)
                                timeoutException = ex;
                            else
                            {
                                Logger.Exception(ex);
                                throw;
                            }
                        }
                    }
                    throw timeoutException ?? new Exception("Something that should never happen has happened");
                }
                catch (Lextm.SharpSnmpLib.Messaging.TimeoutException)
                {
                    throw new System.TimeoutException($"Error getting properties on device: {ip}{Environment.NewLine}Request timed out");
                }
                catch (ErrorException exception)
                {
                    Logger.Exception(exception);
                    // The device's error status is surfaced when the library provides a response
                    // body. Otherwise it is reported as Unknown.
                    var responseMessage = exception.Body as ResponseMessage;
                    if (responseMessage != null)
                    {
                        throw new SnmpErrorException(responseMessage.ErrorStatus, $"Error getting properties on device: {ip}{Environment.NewLine}Device returned an error message of: {responseMessage.ErrorStatus}", exception);
                    }
                    throw new SnmpErrorException(Evvofen.ObvoRa.Devices.Helpers.ErrorCode.Unknown, $"Error getting properties on device: {ip}{Environment.NewLine}Device returned an unknown error message", exception);
                }
                catch (Exception exception)
                {
                    Logger.Exception(exception);
                    throw new Exception($"Error getting properties on device: {ip}{Environment.NewLine}Exception: {exception.Message}", exception);
                }
                finally
                {
                    if (synchronizationContext != null)
                        Monitor.Exit(synchronizationContext);
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Polls the given IP address for the specified properties
        /// </summary>
        /// <param name="ip">The IP address of the device.</param>
        /// <param name="property">Properties to get from the device.</param>
        /// <param name="synchronizationContext">Context to synchronize on, to avoid trying to concurrently access the same device (means this can be used without worrying about threading). The top level mib also presents this context outside the library.</param>
        /// <param name="timeout">Timeout for each get request.</param>
        /// <param name="retries">Number of retries per device.</param>
        /// <param name="community">Community string for read requests.</param>
        /// <param name="useFullRangeOfRequestIds">Whether to use the full range of request IDs. Some older devices don't respond if this is true.</param>
        public static async Task<TType> GetAsync<TType>(IPAddress ip, ISnmpProperty<TType> property,
            object synchronizationContext, TimeSpan? timeout, int? retries,
            string community = defaultReadCommunity, bool useFullRangeOfRequestIds = true)
            where TType : ISnmpDataType
        {
            // Returns the value written into the passed property, cast to its declared type.
            return (TType)(await GetAsync(ip, new ISnmpProperty<TType>[] { property }, synchronizationContext, timeout, retries, community, useFullRangeOfRequestIds).ConfigureAwait(false)).First().Value;
        }

        #endregion Poll/Set static methods
    }
}
