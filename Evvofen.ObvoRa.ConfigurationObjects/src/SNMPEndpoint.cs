/*
 * Holds one SNMP destination as a view model: an IP address, which starts as loopback, an optional
 * port and a community string. Setting any of these also raises a change for the combined display
 * text. ParseModel and ApplyToModel convert to and from the model, which stores the IP as text.
 * SortingHelper turns an address into a fixed-width digit string, so that text sorting orders
 * endpoints by address.
 */
using System.Net;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Model = Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    [CustomValidation(typeof(EndpointValidator), "ValidateEndpoint")]
    public class SNMPEndpoint : Evvofen.GUI.Tools.EvvofenViewModelBase, ISNMPEndpoint, IModelParser<Model.SnmpEndpoint>
    {
        private IPAddress ip = IPAddress.Parse("127.0.0.1");

        /// <summary>
        /// The endpoint owns no child objects.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }


        public IPAddress IP
        {
            get
            {
                return this.ip;
            }
            set
            {
                ip = value;
                RaisePropertyChanged(() => this.IP);
                RaisePropertyChanged(() => this.DisplayString);
            }
        }

        /// <summary>
        /// Returns a string which when sorted as a string will end up 
        /// getting sorted as an IP address. Pads out numbers with 0 and does
        /// not use a separator
        /// </summary>
        public string SortableIPAddress => SortingHelper.Sortify(this.IP);

        int? port;
        public int? Port
        {
            get
            {
                return this.port;
            }
            set
            {
                this.port = value;
                RaisePropertyChanged(() => this.Port);
                RaisePropertyChanged(() => this.DisplayString);
            }
        }

        string community;
        public string Community
        {
            get
            {
                // A null community is replaced with an empty string on first read and stored, so
                // readers never get null.
                return this.community ?? (this.community = string.Empty);
            }
            set
            {
                this.community = value;
                RaisePropertyChanged(() => this.Community);
                RaisePropertyChanged(() => this.DisplayString);
            }
        }

        public override string DisplayString => string.Format("{0}:{1} {2}", IP, Port, Community);

        public void ApplyToModel(Evvofen.ObvoRa.Model.SnmpEndpoint model)
        {
            model.Community = this.Community;
            // A null IP is written to the model as null text.
            model.IP = (this.IP)?.ToString();
            model.Port = this.Port;
        }

        public void ParseModel(Model.SnmpEndpoint model)
        {
            this.Community = model.Community;
            // Blank IP text becomes a null IP. Text that is not a valid address makes
            // IPAddress.Parse throw a FormatException.
            this.IP = !string.IsNullOrWhiteSpace(model.IP) ? IPAddress.Parse(model.IP) : null;
            this.Port = model.Port;
        }
    }

    internal static class SortingHelper
    {
        public static string Sortify(IPAddress val)
        {
            if (val != null)
            {
                var bytes = val.GetAddressBytes();

                return bytes.Aggregate(string.Empty, (string current, byte b) => current + b.ToString("000"));
            }
            else
                return string.Empty;
        }
    }

}
