/*
 * String keys for subscription categories. TitanOne declares an identical set in its own
 * namespace.
 */
namespace Evvofen.ObvoRa.Devices.IPX.Messages
{
    public static class SubscriptionTypes
    {
        public const string Signals = "signals";
        public const string Faults = "faults";
        public const string LogicInputs = "logicInputs";
        public const string Levels = "levels";
        public const string AutoTest = "autoTest";
    }
}
