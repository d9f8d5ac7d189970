using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    /// <summary>
    /// Device-type groups the configuration objects ask about. The first commit lacks this class;
    /// the groups follow the types' display names in Evvofen.ObvoRa.Types.
    /// </summary>
    public static class DeviceTypesExtensions
    {
        /// <summary>The Titan noise sensing devices (T9032NS sensor, T9040NLR noise logic and relay).</summary>
        public static bool IsNoiseSensor(this DeviceTypes? type)
        {
            return type == DeviceTypes.T9032NS || type == DeviceTypes.T9040NLR;
        }

        /// <summary>An external Titan audio source.</summary>
        public static bool IsExternalTitanAudioSource(this DeviceTypes? type)
        {
            return type == DeviceTypes.ExtTitanSource;
        }

        /// <summary>The controller types (528 mic, expansion bank, logic and VS2 controllers).</summary>
        public static bool IsController(this DeviceTypes type)
        {
            switch (type)
            {
                case DeviceTypes.Controller528:
                case DeviceTypes.ExpansionBankController:
                case DeviceTypes.IplusLogicController:
                case DeviceTypes.LogicController:
                case DeviceTypes.LogicController2:
                case DeviceTypes.VS2_CONTROLLER:
                    return true;
                default:
                    return false;
            }
        }
    }
}
