#region

using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using System;
using System.Collections.Generic;

#endregion
namespace Evvofen.ObvoRa.Devices.LR1522
{
/// <summary>
/// Represents the Management Information Base of a LR-1522.
/// </summary>
public class LR1522Mib : SnmpMib
{
    /// <summary>
    /// Returns the Oid used to subscribe to the input-1-changed Trap or Notification
    /// </summary>
    public string InputOneChangedTrapID => GetOid("input1trap");

    /// <summary>
    /// Returns the Oid used to subscribe to the input-2-changed Trap or Notification
    /// </summary>
    public string InputTwoChangedTrapID => GetOid("input2trap");

    /// <summary>
    /// Returns all inputs on this device
    /// </summary>
    public IEnumerable<ReadOnlySnmpProperty<OctetString>> Inputs
    {
        get
        {
            yield return Input1;
            yield return Input2;
        }
    }

    /// <summary>
    /// Returns all relays on this device
    /// </summary>
    public IEnumerable<SnmpProperty<OctetString>> Relays
    {
        get
        {
            yield return Relay1;
            yield return Relay2;
        }
    }

    /// <summary>
    /// Returns properties based on the version of the device
    /// </summary>
    /// <param name="property">The property that was invoked from the calling method</param>
    /// <returns>OID of the specified property</returns>
    private string GetOid(string property)
    {
        // OIDs depend on the firmware of the owning device. A MIB whose owner is not an LR1522
        // always throws.
        if (Owner is LR1522 owner)
        {
            // If the version is unknown or its major number is below 2, the older OID layout is
            // used. A Major that is not numeric makes int.Parse throw.
            if (owner.Version == null || int.Parse(owner.Version.Major) < 2)
            {
                // Property names are matched without regard to case. An unknown name breaks out of
                // the switch and reaches the throw below, whose message says the owner is wrong.
                switch (property.ToLower())
                {
                    case "input1":
                        return "1.3.6.1.4.1.30586.11.1.0";
                    case "input2":
                        return "1.3.6.1.4.1.30586.11.2.0";
                    case "relay1":
                        return "1.3.6.1.4.1.30586.11.11.0";
                    case "relay2":
                        return "1.3.6.1.4.1.30586.11.12.0";
                    case "input1trap":
                        return "1.3.6.1.4.1.30586.11.95";
                    case "input2trap":
                        return "1.3.6.1.4.1.30586.11.96";
                }
            }
            else
            {
                switch (property.ToLower())
                {
                    case "input1":
                        return "1.3.6.1.4.1.30586.62.0.1.0";
                    case "input2":
                        return "1.3.6.1.4.1.30586.62.0.2.0";
                    case "relay1":
                        return "1.3.6.1.4.1.30586.62.0.3.0";
                    case "relay2":
                        return "1.3.6.1.4.1.30586.62.0.4.0";
                    case "input1trap":
                        // From major version 2 on, the trap OIDs are separate numbers rather than
                        // nodes under the input OIDs.
                        return "1.3.6.1.4.1.30586.62.4096";
                    case "input2trap":
                        return "1.3.6.1.4.1.30586.62.4097";
                }
            }
        }
        throw new InvalidOperationException("Owner must be of type LR1522");
    }

    /// <summary>
    /// Instantiates an SnmpProperty or returns an item from the memory repository
    /// </summary>
    /// <param name="propertyName">Name of the property being requested</param>
    /// <returns>The requested property</returns>
    private SnmpProperty<OctetString> InstantiateProperty(string propertyName)
    {
        // The OID, and not the property name, is the cache key. A version change therefore gives
        // new properties, while calls for the same version return the same instance.
        var name = GetOid(propertyName);
        if (this.MemberRepository.ContainsKey(name))
            return this.MemberRepository[name] as SnmpProperty<OctetString>;
        var property = new SnmpProperty<OctetString>(name) { Mib = this };
        this.MemberRepository.Add(name, property);
        return property;
    }

    /// <summary>
    /// Instantiates an SnmpProperty or returns an item from the memory repository
    /// </summary>
    /// <param name="propertyName">Name of the property being requested</param>
    /// <returns>The requested property</returns>
    private ReadOnlySnmpProperty<OctetString> InstantiateReadOnlyProperty(string propertyName)
    {
        var name = GetOid(propertyName);
        if (this.MemberRepository.ContainsKey(name))
            return this.MemberRepository[name] as ReadOnlySnmpProperty<OctetString>;
        var property = new ReadOnlySnmpProperty<OctetString>(name) { Mib = this };
        this.MemberRepository.Add(name, property);
        return property;
    }

    /// <summary>
    /// Represents the 1st input of a device
    /// </summary>
    public ReadOnlySnmpProperty<OctetString> Input1 => InstantiateReadOnlyProperty("input1");

    /// <summary>
    /// Represents the 2nd input of a device
    /// </summary>
    public ReadOnlySnmpProperty<OctetString> Input2 => InstantiateReadOnlyProperty("input2");

    /// <summary>
    /// Represents the 1st relay of a device
    /// </summary>
    public SnmpProperty<OctetString> Relay1 => InstantiateProperty("relay1");

    /// <summary>
    /// Represents the 2nd relay of a device
    /// </summary>
    public SnmpProperty<OctetString> Relay2 => InstantiateProperty("relay2");
}
}
