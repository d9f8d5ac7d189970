using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Logging;
using System;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp
{
    /// <summary>
    /// Represents a base interface for all CobraNet DSP MIB objects, defining standard identification and reference
    /// members.
    /// </summary>
    /// <remarks>Implementations of this interface provide common properties for accessing the object's SNMP
    /// path, type, and MIB reference, enabling standardized navigation and management within CobraNet DSP MIB
    /// models.</remarks>
    public interface ICobranetDspObject
    {
        /// <summary>
        /// Gets or sets the SNMP OID path associated with this DSP object.
        /// </summary>
        /// <value>A string containing the SNMP OID path, or an empty string if not set.</value>
        string Path { get; set; }
        
        /// <summary>
        /// Gets the type of this DSP object.
        /// </summary>
        /// <value>A string describing the type of this DSP object.</value>
        string Type { get; }
        
        /// <summary>
        /// Gets or sets the CobraNet DSP MIB instance associated with this DSP object.
        /// </summary>
        /// <value>A reference to the parent <see cref="CobranetDspMib"/> instance.</value>
        Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs.CobranetDspMib Mib { get; set; }

    }
}
