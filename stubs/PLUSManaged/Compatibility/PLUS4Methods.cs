// Stand-in for SoftwareKey's licensing SDK (Protection PLUS 4 compatibility methods).
// It computes the computer's installation code but accepts no trigger (activation) code.
using System.Collections.Generic;
using System.Linq;
using com.softwarekey.Client.Licensing;

namespace com.softwarekey.Client.Compatibility.ProtectionPLUS4
{
    public static class PLUS4Methods
    {
        /// <summary>A stable positive code for this computer, from its identifiers (FNV-1a hash).</summary>
        public static int GenerateUserCode2Value(List<SystemIdentifier> identifiers)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (var c in string.Join("|", identifiers.Select(i => i.Type + "=" + i.Value)))
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)(hash & 0x7FFFFFFF);
            }
        }

        /// <summary>The stand-in has no licence server behind it: no trigger code is valid.</summary>
        public static bool ValidateTriggerCode(int activationCode1, int activationCode2, int licenseId, int hardwareId,
            int triggerCodeSeed, int regKey2Seed, out int triggerCode, out int triggerCodeData)
        {
            triggerCode = 0;
            triggerCodeData = 0;
            return false;
        }
    }
}
