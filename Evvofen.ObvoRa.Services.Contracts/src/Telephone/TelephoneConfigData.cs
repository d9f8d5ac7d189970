/*
 * Holds serializable telephone configuration: controller IP, soundcard, SIP extensions, templates,
 * caller groups and tuning values. Three menu and timing properties turn a stored 0 into their
 * default when read, while NoiseFloorLevel and EchoCancellationTimeMS rely on initializers only.
 * ChangeIPAddress moves the controller to a new address and carries matching extension addresses
 * along.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace="http://contracts.example/")]
    public class TelephoneConfigData
    {
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public string ControllerIP { get; set; }
        [DataMember]
        public ASISoundcardConfigData ASISoundcard { get; set; }
        [DataMember]
        public List<SIPExtension> Extensions { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string Location { get; set; }
        
        #region IFM Features

        [DataMember]
        public List<Template> Templates { get; set; }

        [DataMember]
        public List<CallerGroup> CallerGroups { get; set; }

        /// <summary>
        /// The 2500 initializer applies to objects built with new; DataContractSerializer creates
        /// objects without running initializers, so a deserialized instance lacking this member
        /// holds 0 and nothing maps it back.
        /// </summary>
        [DataMember]
        public int NoiseFloorLevel { get; set; } = 2500;

        [DataMember]
        public int EchoCancellationTimeMS { get; set; } = 220;

        /// <summary>
        /// A deserialized instance lacking this member holds 0 in the field, which the getter below
        /// turns back into 3.
        /// </summary>
        private int menuRepeatCount = 3;
        [DataMember]
        public int MenuRepeatCount
        {
            get
            {
                // Storing 0 is never observable: after MenuRepeatCount = 0, reading it returns 3
                // and also writes 3 back to the field.
                if (this.menuRepeatCount == 0)
                {
                    this.menuRepeatCount = 3;
                }
                return this.menuRepeatCount;
            }
            set
            {
                this.menuRepeatCount = value;
            }
        }

        private int dialoutRingingTimeoutMS = 24000;
        [DataMember]
        public int DialoutRingingTimeoutMS
        {
            get
            {
                // Same rule with 24000: a stored 0 reads as 24000 milliseconds.
                if (this.dialoutRingingTimeoutMS == 0)
                {
                    this.dialoutRingingTimeoutMS = 24000;
                }
                return this.dialoutRingingTimeoutMS;
            }
            set
            {
                this.dialoutRingingTimeoutMS = value;
            }
        }

        private int dialoutUserInactivityTimeoutMS = 5000;
        [DataMember]
        public int DialoutUserInactivityTimeoutMS
        {
            get
            {
                // Same rule with 5000: a stored 0 reads as 5000 milliseconds.
                if (this.dialoutUserInactivityTimeoutMS == 0)
                {
                    this.dialoutUserInactivityTimeoutMS = 5000;
                }
                return this.dialoutUserInactivityTimeoutMS;
            }
            set
            {
                this.dialoutUserInactivityTimeoutMS = value;
            }
        }
        #endregion

        /// <summary>
        /// Only extensions whose LocalIP or ProxyHost equals the old ControllerIP by exact string
        /// match are rewritten; with ControllerIP "A" and newIP "B", a ProxyHost of "A" becomes "B"
        /// while a LocalIP of "C" stays "C".
        /// </summary>
        public void ChangeIPAddress(string newIP)
        {
            var oldIp = this.ControllerIP;
            this.ControllerIP = newIP;

            // Extensions must be non-null, otherwise foreach throws after ControllerIP has already
            // been replaced.
            foreach (var extension in this.Extensions)
            {
                if (extension.LocalIP == oldIp)
                {
                    extension.LocalIP = newIP;
                }
                if (extension.ProxyHost == oldIp)
                {
                    extension.ProxyHost = newIP;
                }
            }
        }
    }
}
