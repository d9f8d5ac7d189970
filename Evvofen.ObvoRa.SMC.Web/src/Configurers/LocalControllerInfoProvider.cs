/*
 * Gathers information about the local controller machine for the web front end: the clock, active
 * IPv4 network addresses, configured sound devices, and an aggregated settings object. Most values
 * come from application settings, the LocalMachine registry, OS network and audio enumeration, and
 * the authorization client API. Each public method works on its own, and none depends on another
 * having been called first. Most failures are logged and turned into a fallback (null, false,
 * zero, empty list or a default enum). Demo mode skips registry reads and returns fixed values
 * instead.
 */
using System;
using System.ServiceProcess;
using Evvofen.ObvoRa.Types;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Helpers.Sound;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.SMC.Web.Helpers;
using System.Net.Sockets;
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Services;
using Evvofen.ObvoRa.Logging;
using System.IO;
using Evvofen.ObvoRa.Authorization.Client.Api;
using Evvofen.ObvoRa.Authorization.Client.Model;

namespace Evvofen.ObvoRa.SMC.Web.Configurers
{
    public class LocalControllerInfoProvider : IControllerInformationProvider
    {
        /// <summary>
        /// The defaulter is stored only so that GetSystemType can start its default telephone
        /// prompt placement.
        /// </summary>
        public LocalControllerInfoProvider(IDataDefaulter dataDefaulter)
        {
            DataDefaulter = dataDefaulter;
        }

        IDataDefaulter DataDefaulter { get; }

        public string GetSystemTime()
        {
            try
            {
                // The value is formatted with the invariant culture, so the text is in
                // month/day/year hour:minute:second form whatever the server locale. It is null
                // only if formatting throws.
                var now = DateTime.Now;
                return now.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return null;
            }
        }

        public List<NetworkDescription> GetNetworkProperties()
        {
            // The list is created outside the try, so if an exception occurs partway through, the
            // entries gathered so far are still returned.
            var networkDescriptions = new List<NetworkDescription>();

            try
            {
                NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

                // Only interfaces that are up and are not PPP, tunnel or loopback are kept.
                var interfaces = networkInterfaces.Where(nif => nif.OperationalStatus == OperationalStatus.Up
                                                                && nif.NetworkInterfaceType != NetworkInterfaceType.Ppp
                                                                && nif.NetworkInterfaceType != NetworkInterfaceType.Tunnel
                                                                && nif.NetworkInterfaceType != NetworkInterfaceType.Loopback);

                foreach (var nif in interfaces)
                {
                    var props = nif.GetIPProperties();
                    var mac = nif.GetPhysicalAddress().ToString();
                    // Only the first gateway of the interface is used, and it is shared by every
                    // address entry of that interface. It stays null when there is none.
                    var gateway = props.GatewayAddresses?.FirstOrDefault()?.Address?.ToString();

                    // Each non-loopback IPv4 unicast address becomes one entry. For example, an
                    // interface holding two IPv4 addresses yields two entries with the same MAC,
                    // gateway and name but different IP and netmask.
                    networkDescriptions.AddRange(
                        props.UnicastAddresses
                            .Where(unicast => !IPAddress.IsLoopback(unicast.Address) && unicast.Address.AddressFamily != AddressFamily.InterNetworkV6)
                            .Select(unicast => new { unicast, ip = unicast.Address?.ToString() })
                            .Select(a => new { a.unicast, a.ip, netmask = a.unicast.IPv4Mask?.ToString() })
                            .Select(a => new NetworkDescription
                            {
                                IpAddress = a.ip,
                                Netmask = a.netmask,
                                Gateway = gateway,
                                MacAddress = mac,
                                Name = nif.Name
                            }));
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            return networkDescriptions;
        }

        public LocalSoundCard GetLocalSoundcard()
        {
            try
            {
                LocalSoundCard soundcard = new LocalSoundCard();
                soundcard.PlaybackDevices = new List<LocalAudioDevice>();
                soundcard.RecordingDevices = new List<LocalAudioDevice>();

                List<SafeNativeMethods.WaveInCaps> captureDevices = SoundDeviceManager.GetCaptureDevices();
                List<SafeNativeMethods.WaveOutCaps> playbackDevices = SoundDeviceManager.GetPlaybackDevices();
                // The settings hold comma-separated name fragments, and empty pieces are dropped.
                // A device is kept when its name contains any fragment, using a case-sensitive
                // substring match.
                string[] waveInDevices = Properties.Settings.Default.DefaultWaveInDevices.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string[] waveOutDevices = Properties.Settings.Default.DefaultWaveOutDevices.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (SafeNativeMethods.WaveInCaps device in captureDevices)
                {
                    string captureDevName = new string(device.szPname);
                    // The native name is a fixed-size char buffer padded with NULs. For example,
                    // 'M','i','c','\0',… gives k = 3 and the name "Mic". When k is 0 or -1 (no
                    // NUL), the whole buffer is kept as the name.
                    int k = device.szPname.ToList().IndexOf('\0');
                    if (k > 0)
                    {
                        captureDevName = new string(device.szPname, 0, k);
                    }
                    if (waveInDevices.Any(d => captureDevName.Contains(d)))
                    {
                        // For recording devices the channel count goes into NumChannels and Total
                        // is 0.
                        soundcard.RecordingDevices.Add(new LocalAudioDevice()
                        {
                            DeviceName = captureDevName,
                            NumChannels = device.wChannels,
                            BitDepth = (int)WaveFormatHelper.HighestBitDepth(device.dwFormats),
                            SampleRate = (int)WaveFormatHelper.HighestSampleRate(device.dwFormats),
                            Total = 0
                        });
                    }
                }

                foreach (SafeNativeMethods.WaveOutCaps device in playbackDevices)
                {
                    string playbackDevName = new string(device.szPname);
                    int k = device.szPname.ToList().IndexOf('\0');
                    if (k > 0)
                    {
                        playbackDevName = new string(device.szPname, 0, k);
                    }
                    if (waveOutDevices.Any(d => playbackDevName.Contains(d)))
                    {
                        // Playback devices are filled the other way round from recording devices:
                        // the channel count goes into Total and NumChannels is 0.
                        soundcard.PlaybackDevices.Add(new LocalAudioDevice()
                        {
                            DeviceName = playbackDevName,
                            NumChannels = 0,
                            BitDepth = (int)WaveFormatHelper.HighestBitDepth(device.dwFormats),
                            SampleRate = (int)WaveFormatHelper.HighestSampleRate(device.dwFormats),
                            Total = device.wChannels
                        });
                    }
                }

                return soundcard;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                // Any failure in enumeration or settings parsing discards partial results and
                // returns null.
                return null;
            }
        }

        public ApplicationSettings GetApplicationSettings()
        {
            // Entries are separated by ';' and fields by '|'. For example, "64|8000|low" gives
            // BitRate 64, Frequency 8000 and Subdirectories [prompt directory, "low"]. A
            // non-numeric field or fewer than three fields throws here, outside any try, so the
            // exception reaches the caller.
            string takeFormats = Properties.Settings.Default.TelephonePrompts_Formats;

            List<TakeFormatEntry> formats = takeFormats.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(formatString => formatString.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                .Select(formatToks =>
                {
                    var e = new TakeFormatEntry();
                    e.BitRate = int.Parse(formatToks[0]);
                    e.Frequency = int.Parse(formatToks[1]);
                    e.Subdirectories = new string[] { Properties.Settings.Default.TelephonePrompts_Directory, formatToks[2] };
                    return e;
                }).ToList();

            // This default is kept in demo mode and whenever the registry read fails.
            SoundcardTypes sct = SoundcardTypes.CobranetSoundcard8Channel;
            if (!Evvofen.ObvoRa.SMC.Web.Properties.Settings.Default.DemoMode)
            {
                try
                {
                    RegistryKey reg = Registry.LocalMachine;
                    // CreateSubKey opens the application's key under LocalMachine for writing and
                    // creates it if absent. If the value is missing, Enum.Parse receives null and
                    // throws, which falls to the catch and restores the default.
                    reg = reg.CreateSubKey("Software\\EVVOFEN\\vACS");
                    if (reg != null)
                        sct = (SoundcardTypes)Enum.Parse(typeof(SoundcardTypes), (string)reg.GetValue("SoundcardMode"));
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    sct = SoundcardTypes.CobranetSoundcard8Channel;
                }
            }

            // The helper calls below run in initializer order, and each handles its own errors
            // except the readme read.
            var settings = new ApplicationSettings
            {
                Is1200 = Get1200(),
                SystemType = GetSystemType(),
                MaxExtensionCount = GetMaxExtensionCount(),
                SIPCanDialSelf = this.GetSIPCanDialSelf(),
                Permissions = this.RetrieveUserPermissions(),
                EntryCodeRanges = Evvofen.ObvoRa.SMC.Web.Properties.Settings.Default.ENTRYCODE_RANGES,
                TelephoneFormats = formats,
                WebAppRelativeRoot = Properties.Settings.Default.WebApplication_RelativeRoot,
                ImageRootRelative = Path.Combine(Properties.Settings.Default.WebApplication_RelativeRoot, "Images"),
                Use16GroupBundles = Evvofen.ObvoRa.SMC.Web.Properties.Settings.Default.USE_16GROUPBUNDLES,
                MessagesDirectory = Evvofen.ObvoRa.SMC.Web.Properties.Settings.Default.PATH_MESSAGES,
                IsGuiRestricted = Properties.Settings.Default.GuiRestrictionPassword != "5550100123",
                RequireSystemNumberUniqueness = Properties.Settings.Default.RequireSystemNumberUniqueness,
                TechSupport = Properties.Settings.Default.TechSupportString,
                SoundcardMode = sct,
                NumberingScheme = this.GetNumberingScheme(),
                Readme = File.Exists(Evvofen.ObvoRa.SMC.Web.Properties.Settings.Default.ReadmeFile) ? File.ReadAllText(Evvofen.ObvoRa.SMC.Web.Properties.Settings.Default.ReadmeFile) : null,
            };

            return settings;
        }

        private string GetSystemType()
        {
            if (Properties.Settings.Default.DemoMode)
                return "vACS";

            // Prompt placement is started on a thread-pool task and not awaited, so this method
            // returns without waiting for it. In demo mode it is never started.
            var _ = System.Threading.Tasks.Task.Factory.StartNew(DataDefaulter.PlaceDefaultTelephonePrompts);

            var result = string.Empty;
            try
            {
                var reg = Registry.LocalMachine;
                reg = reg.CreateSubKey("Software\\EVVOFEN\\vACS");
                if (reg != null)
                    result = (string)reg.GetValue("systemType");
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                result = string.Empty;
            }
            // A missing registry value returns null, which is mapped to an empty string.
            return result ?? string.Empty;
        }

        private int? GetMaxExtensionCount()
        {
            if (Properties.Settings.Default.DemoMode)
                return 100;

            try
            {
                var reg = Registry.LocalMachine;
                reg = reg.CreateSubKey("Software\\EVVOFEN\\vACS");
                if (reg != null)
                    return (int?)reg.GetValue("SipExtensionLimit");
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            return null;
        }

        private bool GetSIPCanDialSelf()
        {
            if (Properties.Settings.Default.DemoMode)
                return false;

            try
            {
                string result = string.Empty;
                var reg = Registry.LocalMachine;
                reg = reg.CreateSubKey("Software\\EVVOFEN\\vACS");
                if (reg != null)
                    result = (string)reg.GetValue("SIPCanDialSelf");

                // A missing value becomes empty, so bool.Parse throws FormatException and the
                // result is false after logging. Only text that bool.Parse accepts, such as "True"
                // or "false", is returned as is.
                if (result == null)
                    result = string.Empty;

                return bool.Parse(result);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            return false;
        }

        private UserPermissions RetrieveUserPermissions()
        {
            // Get the claims (permissions list from the WebService)
            try
            {
                // Every user or role in the result starts with one unselected entry per claim. The
                // per-claim lookups then mark as selected those entries whose holder is granted
                // that claim.
                var authApi = AuthenticationService.AuthApi;
                var claims = authApi.GetClaimNames();

                if (Properties.Settings.Default.Authorization_UseRoleMaps)
                {
                    // In role-map mode the entries are role names. For example, with claims [A, B]
                    // and roles [R1, R2], where A maps to R1, only R1's A entry ends Selected.
                    var roles = authApi.GetRoleNames();
                    var perms = new UserPermissions
                    { ADIntegration = true, RoleMembership = roles.Select(u => new UserOrGroupPermission { UserOrGroupName = u, Permissions = claims.Select(c => new PermissionEntry { Name = c })?.ToList() })?.ToList() };

                    claims
                        .Select(claim => new { claim, groups = authApi.GetRolesMappedToClaims(claim, "Local") })
                        .SelectMany(a => a.groups, (a, grp) =>
                        {
                            // A mapped name that is not in the role list gives null and is
                            // filtered out. Duplicate role or claim names make SingleOrDefault
                            // throw, which is logged and makes the method return null.
                            var group = perms.RoleMembership.SingleOrDefault(g => g.UserOrGroupName == grp);

                            if (group == null)
                                return null;

                            return group.Permissions.SingleOrDefault(p => p.Name == a.claim);
                        })
                        .Where(entry => entry != null)
                        .ToList()
                        ?.ForEach(entry =>
                        {
                            entry.Selected = true;
                        });

                    return perms;
                }
                else
                {
                    // Only users with a non-blank password hash are listed.
                    var users = authApi.GetUsers()
                    .Where(u => !string.IsNullOrWhiteSpace(u.PasswordHash))
                    .Select(u => u.UserName).ToList();

                    var perms = new UserPermissions
                    { ADIntegration = false, RoleMembership = users.Select(u => new UserOrGroupPermission { UserOrGroupName = u, Permissions = claims.Select(c => new PermissionEntry { Name = c })?.ToList() })?.ToList() };

                    claims
                        .Select(claim => new { claim, users = authApi.GetUsersWithClaim(claim, "Local") })
                        .SelectMany(a => a.users, (a, user) =>
                        {
                            // Names returned for a claim that are not in the filtered user list
                            // are skipped. This covers users without a password hash.
                            var u = perms.RoleMembership.SingleOrDefault(g => g.UserOrGroupName == user);

                            if (u == null)
                                return null;

                            return u.Permissions.SingleOrDefault(p => p.Name == a.claim);
                        })
                        .Where(entry => entry != null)
                        .ToList()
                        ?.ForEach(entry =>
                        {
                            entry.Selected = true;
                        });

                    return perms;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            // Reached only after an exception, so a failing authorization service leaves
            // Permissions null.
            return null;
        }

        private byte GetNumberingScheme()
        {
            try
            {
                var reg = Registry.LocalMachine;
                reg = reg.CreateSubKey("Software\\EVVOFEN\\vACS");
                if (reg != null && reg.GetValue("numberingScheme") != null)
                    return Convert.ToByte(reg.GetValue("numberingScheme"));
                return 0;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return 0;
            }
        }

        /// <summary>
        /// This follows the same pattern as GetSIPCanDialSelf. A missing value becomes an empty
        /// string, bool.Parse throws, and the result is false after logging an exception.
        /// </summary>
        static bool Get1200()
        {
            if (Properties.Settings.Default.DemoMode)
                return false;

            string result = string.Empty;
            try
            {
                var reg = Registry.LocalMachine;
                reg = reg.CreateSubKey("Software\\EVVOFEN\\vACS");
                if (reg != null)
                    result = (string)reg.GetValue("is1200");

                if (result == null)
                    result = string.Empty;

                return bool.Parse(result);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return false;
            }
        }
    }
}
