using System;
using System.IO;
using Evvofen.Licensing.Msg;
using Evvofen.Licensing.SAFE;
using Evvofen.Licensing.Vacs;
using Microsoft.Win32;
using Xunit;

namespace Evvofen.Licensing.Tests
{
    /// <summary>
    /// The licensors' flags with the SoftwareKey stand-in, which loads and validates no licence.
    /// </summary>
    public class LicensorFlagsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "licensing-" + Guid.NewGuid().ToString("N"));

        public LicensorFlagsTests()
        {
            Directory.CreateDirectory(folder);
            VacsLicensor.Legacy.RefreshLicense();
            MsgLicensor.Legacy.RefreshLicense();
        }

        public void Dispose()
        {
            VacsLicensor.Legacy.RefreshLicense();
            MsgLicensor.Legacy.RefreshLicense();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void NoLicenceIsUnactivatedAndStartsNoTrial()
        {
            var vacs = new VacsLicensor(folder);
            Assert.Equal(VacsLicenseFlags.Unactivated, vacs.GetLicenseFlags());
            Assert.Equal(MsgLicenseFlags.Unactivated, new MsgLicensor(folder).GetLicenseFlags());

            // A wrong password of the day grants no temporary licence and leaves the licence checked.
            var safe = new SafeLicensor("wrong");
            Assert.Equal(SafeLicenseFlags.Invalid, safe.GetLicenseFlags());
            Assert.NotEqual("No Error", safe.LastError);

            // A trial needs its licence written, which nothing but the licence tool may do.
            var ex = Assert.Throws<Exception>(() => vacs.StartTrial());
            Assert.StartsWith("Could not write license file: ", ex.Message);
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void RefusedLicenceFileActivatesNothing()
        {
            File.WriteAllText(Path.Combine(folder, "LicenseFile.lfx"), "<License>not signed</License>");

            var vacs = new VacsLicensor(folder);
            Assert.Contains("cannot be verified", vacs.LastError);
            Assert.Equal(VacsLicenseFlags.Unactivated, vacs.GetLicenseFlags());
            var msg = new MsgLicensor(folder);
            Assert.Equal(MsgLicenseFlags.Unactivated, msg.GetLicenseFlags());

            using (var file = new MemoryStream(new byte[] { 1, 2, 3 }))
            {
                Assert.Throws<Exception>(() => vacs.ReplaceLicenseFile(file));
            }
            Assert.False(vacs.ProcessManualActivation(1, 12345, 67890));
            Assert.False(msg.ProcessManualActivation(1, 12345, 67890));
            Assert.Equal(VacsLicenseFlags.Unactivated, vacs.GetLicenseFlags());
        }

        [Fact]
        public void LegacySystemTypeOfAnotherProductIsNoLicence()
        {
            // The legacy licence's own product (vACS for VacsLicensor) needs WMI for the hardware
            // key, which Mono lacks; another product's system type is not taken as a licence.
            using (var key = Registry.LocalMachine.CreateSubKey(@"Software\EVVOFEN\vACS"))
            {
                var before = key.GetValue("systemType");
                key.SetValue("systemType", "MSG");
                try
                {
                    Assert.Equal(VacsLicenseFlags.Unactivated, new VacsLicensor(folder).GetLicenseFlags());
                    key.SetValue("systemType", "LANCOM");
                    Assert.Equal(MsgLicenseFlags.Unactivated, new MsgLicensor(folder).GetLicenseFlags());
                }
                finally
                {
                    if (before == null)
                        key.DeleteValue("systemType", false);
                    else
                        key.SetValue("systemType", before);
                }
            }
        }
    }
}
