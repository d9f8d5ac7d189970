using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Threading;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.SNMP
{
	/// <summary>
	/// Wraps an SNMP value that can only be read. Both set paths return a faulted task with
	/// NotSupportedException rather than throwing synchronously, so callers see the error when they
	/// await.
	/// </summary>
	public class ReadOnlySnmpProperty<TType> : ISnmpProperty<TType> where TType : ISnmpDataType, new()
	{
		public string OID { get; }
		
		public SnmpMib Mib { get; set; }

		public TType Value { get; set; } = new();
		ISnmpDataType ISnmpProperty.Value
		{
			get { return Value; }
			set { Value = (TType)value; }
		}

		public ReadOnlySnmpProperty(string oid)
		{
			OID = oid;
		}
		
		public async Task<TType> GetAsync()
		{
			// Mib must be assigned before any get, because Mib.Owner supplies both the target IP
			// and the owner. Reads use the "public" community.
			Value = await SnmpMib.GetAsync(Mib.Owner.IP, this, Mib.Owner, null, null, "public", true).ConfigureAwait(false);
			return Value;
		}
		public async Task<TType> GetAsync(TimeSpan? timeout, int retries, string community, bool useFullRangeOfRequestIds)
		{
			Value = await SnmpMib.GetAsync(Mib.Owner.IP, this, Mib.Owner, timeout, retries, community, useFullRangeOfRequestIds).ConfigureAwait(false);
			return Value;
		}
		public async Task<TType> GetAsync(TimeSpan? timeout, int retries)
		{
			Value = await SnmpMib.GetAsync(Mib.Owner.IP, this, Mib.Owner, timeout, retries, "public", true).ConfigureAwait(false);
			return Value;
		}

		Task ISnmpProperty<TType>.SetAsync(TType dontDoItThisIsReadOnly)
		{
			return Task.FromException(new NotSupportedException("Property is Read Only"));
		}
		async Task<ISnmpDataType> ISnmpProperty.GetAsync()
		{
			return await GetAsync().ConfigureAwait(false);
		}
		Task ISnmpProperty.SetAsync(ISnmpDataType value)
		{
			return Task.FromException(new NotSupportedException("Property is Read Only"));
		}

		/// <returns>a Semaphore which, when released, will stop polling this oid</returns>
		public SemaphoreSlim StartPolling(Action<ISnmpProperty,Exception> callback, int pollFrequencyMS = 250)
		{
			if (callback == null)
				throw new ArgumentException("callback is null", nameof(callback));

			var cts = new SemaphoreSlim(0);

			Task.Factory
				.StartNew(async () =>
					{
						var semaphore = cts;

						// A successful wait consumes the caller's release. The release after the
						// loop hands the count back, so a later wait on the same semaphore still
						// succeeds.
						while (!await semaphore.WaitAsync(pollFrequencyMS).ConfigureAwait(false))
						{
							Exception? snmpException = null;

							try
							{
								// Exceptions are caught so that one failed read doesn't end
								// polling. They reach the caller only through the callback.
								await GetAsync().ConfigureAwait(false);
							}
							catch (Exception e)
							{
								snmpException = e;
							}

							callback(this, snmpException);
							snmpException = null;
						}

						cts.Release();
					},
					TaskCreationOptions.LongRunning | TaskCreationOptions.DenyChildAttach)
				.Forget();

			return cts;
		}
	}
	/// <summary>
	/// Represents an oid that points to a snmp property with a specific type: IpAddress, Integer32, TimeTicks, OctetString, ObjectIdentifier, etc
	/// </summary>
	/// <typeparam name="TType">Which SNMP DataType this property is.</typeparam>
	public class SnmpProperty<TType> : ISnmpProperty<TType> where TType : ISnmpDataType, new()
	{
		/// <summary>
		/// Start your SnmpProperty with an OID string and it will be stored so you don't have to pass it around
		/// </summary>
		/// <param name="oid"></param>
		/// <param name="TType">
		/// If your OID is defined as being an IpAddress you'll have to work with IPAddress.. if you're expecting ASN.1 OctetString,
		/// then TType should be OctetString and so forth.
		/// </param>
		public SnmpProperty(string oid)
		{
			OID = oid;
		}
		
		public string OID { get; }

		public SnmpMib Mib { private get; set; }

		public TType Value { get; set; } = new();
		ISnmpDataType ISnmpProperty.Value
		{
			get { return Value; }
			set { Value = (TType)value; }
		}

		public async Task SetAsync(TType newValue, TimeSpan? timeout, int? retries)
		{
			// Writes use the "private" community. Value is updated only after the device set
			// completes, so a failed set leaves the cached Value unchanged.
			await SnmpMib.SetAsync(Mib.Owner.IP, this, newValue, Mib.Owner, timeout, retries, "private", true).ConfigureAwait(false);
			Value = newValue;
		}

		public async Task SetAsync(TType newValue, TimeSpan? timeout, int? retries, string community, bool useFullRangeOfRequestIds)
		{
			await SnmpMib.SetAsync(Mib.Owner.IP, this, newValue, Mib.Owner, timeout, retries, community, useFullRangeOfRequestIds).ConfigureAwait(false);
			Value = newValue;
		}

		public async Task SetAsync(TType value)
		{
			await SnmpMib.SetAsync(Mib.Owner.IP, this, value, Mib.Owner, null, null, "private", true).ConfigureAwait(false);
			Value = value;
		}

		Task ISnmpProperty.SetAsync(ISnmpDataType value)
		{
			// The cast throws InvalidCastException if the value is not a TType.
			return SetAsync((TType)value);
		}

		async Task<ISnmpDataType> ISnmpProperty.GetAsync()
		{
			return await GetAsync().ConfigureAwait(false);
		}

		public async Task<TType> GetAsync()
		{
			Value = await SnmpMib.GetAsync(Mib.Owner.IP, this, Mib.Owner, null, null, "public", true).ConfigureAwait(false);
			return Value;
		}

		public async Task<TType> GetAsync(TimeSpan timeout, int retries)
		{
			Value = await SnmpMib.GetAsync(Mib.Owner.IP, this, Mib.Owner, timeout, retries, "public", true).ConfigureAwait(false);
			return Value;
		}

		public async Task<TType> GetAsync(TimeSpan timeout, int retries, string community, bool useFullRangeOfRequestIds)
		{
			Value = await SnmpMib.GetAsync(Mib.Owner.IP, this, Mib.Owner, timeout, retries, community, useFullRangeOfRequestIds).ConfigureAwait(false);
			return Value;
		}
	}

	/// <summary>
	/// A generic table
	/// </summary>
	/// <typeparam name="TEntryType"></typeparam>
	public class SnmpTable<TEntryType> : Dictionary<int[], TEntryType>, ISnmpTable<TEntryType> where TEntryType : SnmpTableEntry, new()
	{
		// NOTE: There may be some assumptions made here about the way that tables are arranged. That's not to say that ALL
		// SNMP tables are arranged in this manner, but I have no reason to assume that they would necessarily be arranged differently.
		public SnmpTable(SnmpMib mib, string rootOid, int[] rowsPerIndex)
		{
			RootOid = rootOid;
			// One entry is created for every combination of indices, each starting at 0. For
			// example, rowsPerIndex {2,3} yields six rows: {0,0} {0,1} {0,2} {1,0} {1,1} {1,2}.
			var temp = GetOids(rowsPerIndex).ToList();
			foreach (int[] row in temp)
			{
				var key = row;
				var entry = new TEntryType
				{
					mib = mib,
					tableOid = rootOid,
					Row = row,
				};
				base.Add(key, entry);
			}
		}
		public string RootOid { get; }
		public IEnumerable<TEntryType> Rows => Values;
		/// <summary>
		/// This is a linear scan over all keys. Single throws if no row matches, for example an
		/// index out of range or the wrong number of indices.
		/// </summary>
		public new TEntryType this[params int[] i]
		{
			get
			{
				var key = Keys.Single(a => a.SequenceEqual(i));
				return base[key];
			}
		}

		IEnumerable<int[]> GetOids(int[] rowsPerIndex)
		{
			// The total is the product of all the counts. A zero count produces an empty table, an
			// empty array produces exactly one empty row, and a large product can overflow int.
			int total = 1;
			for (int a = 0; a < rowsPerIndex.Length; a++)
				total *= rowsPerIndex[a];
			
			for (int i = 0; i < total; i++)
			{
				int[] index = new int[rowsPerIndex.Length];
				int foo = i;
				// The loop decodes i as a mixed-radix number with the last index varying fastest.
				// For example, with {2,3} and i = 4, index[1] = 4 % 3 = 1 and the remainder is 1,
				// so index[0] = 1, giving {1,1}.
				for (int row = rowsPerIndex.Length - 1; row >= 0; row--)
				{
					index[row] = foo % rowsPerIndex[row];
					foo /= rowsPerIndex[row];
				}
				yield return index;
			}
		}
	}

	/// <summary>
	/// Inherit from this class for any snmp tables you want to be able to handle
	/// </summary>
	public abstract class SnmpTableEntry
	{
		internal SnmpMib mib;
		internal string tableOid;
		public int[] Row { get; set; }
		protected SnmpTableEntry() { }
	}
}
