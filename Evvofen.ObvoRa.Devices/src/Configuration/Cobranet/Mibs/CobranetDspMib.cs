/*
 * Extends the CoBRAnet MIB so that a DSP object's path, type name and coefficient map to an OID
 * read from DSP XML. It creates or reuses SNMP properties and DSP objects for those keys.
 * Everything it creates is stored in the base MemberRepository, so each key has one instance and
 * all callers share its value.
 */
using System;
using System.Xml.Linq;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Helpers;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs
{
	public class CobranetDspMib : CobranetMib
	{
		/// <summary>
		/// Stays null when the parameterless constructor is used.
		/// </summary>
		private readonly System.Xml.Linq.XElement dspXml;

		public CobranetDspMib()
		{
		}

		protected CobranetDspMib(System.Xml.Linq.XElement dspXml)
		{
			this.dspXml = dspXml;
		}

		internal virtual SnmpProperty<TType> InstantiateProperty<TType>(string path, string type, string coefficient) where TType : ISnmpDataType, new()
		{
			string text = DspHelper.ReadOidFromDspXml(dspXml, path, type, coefficient);
			// An empty result means the XML has no such coefficient, and this is reported as a
			// firmware mismatch.
			if (string.IsNullOrWhiteSpace(text))
			{
				throw new FirmwareOutdatedException("Coefficient: " + coefficient + " not found in object path " + path + " in the resources file" + Environment.NewLine + "The device firmware may need to be updated");
			}
			if (base.MemberRepository.ContainsKey(text))
			{
				// The `as` cast yields null if the entry cached under this OID is of another
				// property type, for example a read-only one.
				return base.MemberRepository[text] as SnmpProperty<TType>;
			}
			SnmpProperty<TType> snmpProperty = new SnmpProperty<TType>(text)
			{
				Mib = this
			};
			base.MemberRepository.Add(text, snmpProperty);
			return snmpProperty;
		}

		internal virtual ReadOnlySnmpProperty<TType> InstantiateReadOnlyProperty<TType>(string path, string type, string coefficient) where TType : ISnmpDataType, new()
		{
			string text = DspHelper.ReadOidFromDspXml(dspXml, path, type, coefficient);
			if (string.IsNullOrWhiteSpace(text))
			{
				throw new FirmwareOutdatedException("Coefficient: " + coefficient + " not found in object path " + path + " in the resources file" + Environment.NewLine + "The device firmware may need to be updated");
			}
			if (base.MemberRepository.ContainsKey(text))
			{
				return base.MemberRepository[text] as ReadOnlySnmpProperty<TType>;
			}
			ReadOnlySnmpProperty<TType> readOnlySnmpProperty = new ReadOnlySnmpProperty<TType>(text)
			{
				Mib = this
			};
			base.MemberRepository.Add(text, readOnlySnmpProperty);
			return readOnlySnmpProperty;
		}

		internal TDspObject InstantiateDspObject<TDspObject>(string path, string type) where TDspObject : class, ICobranetDspObject, new()
		{
			// DSP objects are keyed by path plus "//" plus type, and the type argument is used
			// only to build this key.
			if (base.MemberRepository.ContainsKey(path + "//" + type))
			{
				return base.MemberRepository[path + "//" + type] as TDspObject;
			}
			TDspObject val = new TDspObject
			{
				Mib = this,
				Path = path
			};
			base.MemberRepository.Add(path + "//" + type, val);
			return val;
		}
	}
}
