/*
 * Models a single-Dante-module microphone station that is reached through a Dante service path,
 * and reads and writes its device-manager objects. The async getters and setters keep the cached
 * properties in step with the device. It can upload a file to the station over FTP. The static
 * Parse method builds a new instance from a text announcement, and it takes the station's settings
 * and both MAC addresses from that text.
 */
using Evvofen.ObvoRa.Devices.Dante.Abstract;
using Evvofen.ObvoRa.Devices.Dante.Generic;
using Evvofen.Garrinor.I24.Types;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.MS571D
{
    public class MS571D : DanteI24MicStation<MS571DObjects>, IEmergencyMicStation, IScreenOrientable
    {
        public MS571D(string danteServicePath) : base(danteServicePath, 1)
        {

        }

        #region Properties

        /// <summary>
        /// Reports the device as the MSCS571D system type.
        /// </summary>
        public override SystemTypes SystemTypeID => SystemTypes.MSCS571D;

        public bool EmergencyPageEnabled { get; set; }

        #endregion

        #region Methods

        public async Task SetEmergencyPageEnabledAsync(bool emergencyPageEnabled)
        {
            // The device is written first and the cached flag is updated afterwards, so if
            // SetAsync throws, EmergencyPageEnabled keeps its old value.
            await ObjectSet.DeviceManager.BackupAnnounceEnable.SetAsync(emergencyPageEnabled);
            EmergencyPageEnabled = emergencyPageEnabled;
        }

        public async Task<bool> GetEmergencyPageEnabledAsync()
        {
            BOOLEAN val = await ObjectSet.DeviceManager.BackupAnnounceEnable.GetAsync();
            var result = (bool)val;
            EmergencyPageEnabled = result;
            return result;
        }

        public bool IsHorizontal { get; private set; }

        public async Task<bool> GetIsHorizontalAsync()
        {
            BOOLEAN val = await ObjectSet.DeviceManager.VerticalScreen.GetAsync();
            // The device stores a vertical flag, and this property is its negation, so a stored
            // true makes IsHorizontal false.
            var isHorizontal = !(bool)val;
            IsHorizontal = isHorizontal;
            return isHorizontal;
        }

        #endregion

        protected override async Task GetDanteMacsAsync()
        {
            evvofenBitSet bools = await ObjectSet.DeviceManager.DanteMacAddress.GetAsync().ConfigureAwait(false);
            // BitConverter.ToString gives dash-separated hex, for example "00-1D-C1-12-34-56", and
            // removing the dashes gives "001DC1123456". Only the first Dante module is updated,
            // and First throws if DanteModules is empty.
            DanteModules.First().Mac = BitConverter.ToString(bools.Data).Replace("-", string.Empty);
        }

        public void DeliverMicPackage(IPAddress sendToIp, string filePath)
        {
            var fileInfo = new FileInfo(filePath);
            var fileName = fileInfo.Name;
            var request = (FtpWebRequest)WebRequest.Create($"ftp://{sendToIp}/{fileName}");
            request.Credentials = new NetworkCredential("anonymous", "software@vendor.example");
            request.Method = WebRequestMethods.Ftp.UploadFile;
            using (FileStream sourceStream = File.OpenRead(filePath))
            {
                using (Stream targetStream = request.GetRequestStream())
                {
                    sourceStream.CopyTo(targetStream);
                    // The request stream must be closed before GetResponse is called, because the
                    // upload finishes only once the data stream ends.
                    targetStream.Close();
                }
            }

            using (var listResponse = (FtpWebResponse)request.GetResponse())
            {
                // Only FileActionOK (250) and ClosingData (226) count as success, and any other
                // status raises an IOException that carries the server's description.
                if (listResponse.StatusCode != FtpStatusCode.FileActionOK
                    && listResponse.StatusCode != FtpStatusCode.ClosingData)
                    throw new IOException("Error sending file: " + listResponse.StatusDescription);
            }
        }


        #region Static
        /// <summary>
        /// The fields must appear in this fixed order. Mic and Group each take one to three digits,
        /// and each MAC takes exactly 17 characters, such as "00:1D:C1:12:34:56".
        /// </summary>
        private static readonly Regex MsgRegex = new Regex("Model:(?'model'.*) *Name:(?'name'.*) *Location:(?'location'.*) *Mic:(?'mic'\\d{1,3}) *Group:(?'group'\\d{1,3}) *MAC0:(?'maca'.{17}) *MAC1:(?'macb'.{17})");

        public static MS571D Parse(string message, string danteServicePath)
        {
            Match match = MsgRegex.Match(message);
            if (!match.Success)
                throw new FormatException("Format of the message did not match the expected format");
            // Colons and dashes are removed, so "00:1D:C1:12:34:56" becomes "001DC1123456".
            var mac = match.Groups["maca"].ToString().Replace(":", string.Empty).Replace("-", string.Empty).Trim();
            var secondaryMac = match.Groups["macb"].ToString().Replace(":", string.Empty).Replace("-", string.Empty).Trim();
            var retVal = new MS571D(danteServicePath)
            {
                Name = match.Groups["name"].ToString().Trim(),
                Location = match.Groups["location"].ToString().Trim(),
                MicNumber = ushort.Parse(match.Groups["mic"].ToString().Trim()),
                GroupNumber = byte.Parse(match.Groups["group"].ToString().Trim()),
                Mac = mac
            };
            // MAC0 becomes the station's own Mac, and MAC1 goes to the first Dante module.
            retVal.DanteModules.First().Mac = secondaryMac;
            return retVal;
        }
        #endregion
    }
}
