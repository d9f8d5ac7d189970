/*
 * String keys for subscription categories. IPX declares an identical set.
 */
namespace Evvofen.ObvoRa.Devices.TitanOne.Messages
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
