using System.IO;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Services;
using Xunit;

namespace Evvofen.ObvoRa.SMC.Web.Tests
{
    // The SoftwareKey stand-in refuses every licence: no licence is made here.
    public class LicenseTests
    {
        [Fact]
        public void GetLicense_reports_an_unlicensed_vACS_as_neither_activated_nor_trial()
        {
            var license = SmcWeb.Get<VACSDomainService>().GetLicense(SystemType.Vacs, false);

            Assert.Equal("SoftwareKey", license.LicenseProvider);
            Assert.Equal(SystemType.Vacs, license.LicenseType);
            Assert.Equal("False", license.Properties["Activated"]);
            Assert.Equal("False", license.Properties["Trial"]);
        }

        [Fact]
        public void SaveLicenseFile_refuses_a_licence_file_the_licensing_does_not_accept()
        {
            var service = SmcWeb.Get<VACSDomainService>();

            var response = service.SaveLicenseFile(SystemType.Vacs, new byte[] { 1, 2, 3, 4 });

            Assert.False(response.Success);
            Assert.Equal("Problem replacing license file", response.Message);
            Assert.Equal("False", service.GetLicense(SystemType.Vacs, false).Properties["Activated"]);
        }
    }
}
