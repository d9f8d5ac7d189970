using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using Evvofen.ObvoRa.Devices.TitanOne.Messages;
using Evvofen.ObvoRa.Devices.TitanOne.Model;

namespace Evvofen.ObvoRa.Devices.TitanOne.Components
{
    /// <summary>
    /// Describes a logic trigger connected to the device
    /// </summary>
    public class LogicTrigger
    {
        /// <summary>
        /// Describes an supervision type
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Supervision type is unknown
            /// </summary>
            Unknown = -1,

            /// <summary>
            /// Supervised by the device via a sensor ohms value
            /// </summary>
            Supervised = 0,

            /// <summary>
            /// Not supervised by the device
            /// </summary>
            Unsupervised = 1
        }

        /// <summary>
        /// Describes a logic state
        /// </summary>
        public enum State
        {
            /// <summary>
            /// Logic trigger state is unknown
            /// </summary>
            Unknown = -1,

            /// <summary>
            /// Logic trigger is off
            /// </summary>
            Off = 0,

            /// <summary>
            /// Logic trigger is on
            /// </summary>
            On = 1,

            /// <summary>
            /// Logic trigger is supervised and indicates an external open circuit
            /// </summary>
            Open = 2,

            /// <summary>
            /// Logic trigger is supervised and indicates an external short circuit
            /// </summary>
            Short = 3
        }

        /// <summary>
        /// The identifier of the logic trigger
        /// </summary>
        public int Id { get; internal set; }

        /// <summary>
        /// The description of the logic trigger
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The current numerical sensor reading
        /// </summary>
        public int SensorValue { get; internal set; }

        /// <summary>
        /// The current <see cref="State"/> of the logic trigger
        /// </summary>
        public State CurrentState { get; internal set; }

        /// <summary>
        /// The device-configured <see cref="Type"/> of the logic trigger
        /// </summary>
        public Type SupervisionType { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="LogicTrigger"/> class.
        /// </summary>
        /// <param name="id">The identifier of the logic trigger.</param>
        /// <param name="description">The description of the logic trigger.</param>
        public LogicTrigger(int id, string description)
        {
            Id = id;
            Description = description;
            // -1 and Unknown mark a trigger that has not yet been updated from the device.
            SensorValue = -1;
            CurrentState = State.Unknown;
            SupervisionType = Type.Unknown;
        }

        /// <summary>
        /// Updates the trigger from its json representation
        /// </summary>
        /// <param name="json">The json.</param>
        public void Update(IDictionary<string, object> json)
        {
            // The keys description, sensorValue, state and type must all be present, otherwise the
            // indexer throws KeyNotFoundException.
            Description = (string)json["description"];
            // The value is parsed through ToString so it works whether the JSON number arrived as
            // long or string.
            SensorValue = int.Parse(json["sensorValue"].ToString());
            // A state string that is not recognised leaves CurrentState unchanged instead of
            // resetting it to Unknown.
            switch ((string)json["state"])
            {
                case "off":
                    CurrentState = State.Off;
                    break;
                case "on":
                    CurrentState = State.On;
                    break;
                case "open":
                    CurrentState = State.Open;
                    break;
                case "short":
                    CurrentState = State.Short;
                    break;
            }

            // A supervision type that is not recognised likewise keeps the previous
            // SupervisionType.
            if (TryDeserialize((string)json["type"], out Type type))
            {
                SupervisionType = type;
            }
        }

        /// <summary>
        /// Returns a json representation for this trigger, holding its id, description and, if known, its supervision type.
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> ToJson()
        {
            // Description is written even when null, and SensorValue and CurrentState are never
            // sent.
            var json = new Dictionary<string, object>()
            {
                { "id", Id },
                { "description", Description }
            };

            var typeString = Serialize(SupervisionType);
            // Unknown serializes to an empty string and is left out, so the device is never sent a
            // type it cannot parse.
            if (!string.IsNullOrWhiteSpace(typeString))
            {
                json[@"type"] = typeString;
            }

            return json;
        }

        internal static string Serialize(Type type)
        {
            string typeString;
            switch (type)
            {
                case Type.Supervised:
                    typeString = "supervised";
                    break;
                case Type.Unsupervised:
                    typeString = "unsupervised";
                    break;
                default:
                    typeString = string.Empty;
                    break;
            }

            return typeString;
        }

        /// <summary>
        /// Matching is case-sensitive. For example, "Supervised" fails and leaves type as Unknown.
        /// </summary>
        internal static bool TryDeserialize(string typeString, out Type type)
        {
            type = Type.Unknown;
            switch (typeString)
            {
                case "supervised":
                    type = Type.Supervised;
                    break;
                case "unsupervised":
                    type = Type.Unsupervised;
                    break;
                default:
                    return false;
            }

            return true;
        }
    }
}
