/*
 * Hands out the next free identifiers and numbers for configuration items (take IDs, IP addresses,
 * Cobranet bundles, system IDs, Titan frame numbers, mic numbers) by scanning the current
 * collections, and keeps the device list consistent with the system settings. FillOutDevices adds
 * or removes sound cards, vACSTel PCs and LIR devices according to the audio bus (Cobranet or
 * Dante), the 1200 flags and the remote devices present. Devices are attached through AddDevice,
 * which resets the ID and sets ParentSystem. They are detached through RemoveDevice, which also
 * drops the actions and sub-devices tied to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml.Linq;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Evvofen.GUI;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;

using IEvvofenViewModelBase = Evvofen.GUI.Interfaces.IEvvofenViewModelBase;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.ObvoRa.Types;

using Evvofen.ObvoRa.Logging;
using GalaSoft.MvvmLight.Messaging;
using IActionOwner = Evvofen.ObvoRa.ConfigurationObjects.Interfaces.IActionOwner;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public partial class VACS : EvvofenViewModelBase, Interfaces.IVacs, IToneTemplateOwner, IActionOwner, IModelParser<Evvofen.ObvoRa.Model.Vacs>
    {
        /// <summary>
        /// The next take ID is one above the highest ID among takes, chimes and telephone prompts
        /// below 900. For example, takes {3,7}, chimes {12} and prompts {5,950} give 13, and
        /// all-empty collections give 1.
        /// </summary>
        public int NextTakeID()
        {
            // Concatenating a seed value keeps Max from throwing when the sequence is empty.
            var maxID = Takes.Select(x => x.ID).Concat(new[] { 0 }).Max();
            maxID = Chimes.Select(x => x.ID).Concat(new[] { maxID }).Max();
            // Prompts numbered 900 or above are ignored, so they never push the next take ID up.
            maxID = TelephonePrompts
                .Where(p => p.ID < 900)
                .Select(x => x.ID)
                .Concat(new[] { maxID }).Max();
            return maxID + 1;
        }

        /// <summary>
        /// Starts at the local system's IP and steps it with IncrementIp until IpExists reports it
        /// unused. If the local IP itself is unused, it is returned unchanged.
        /// </summary>
        public string NextIPAddress()
        {
            string ip = LocalSystem.IP;
            while (IpExists(ip))
                ip = IncrementIp(ip);
            return ip;
        }

        /// <summary>
        /// Bundle numbers carry the system number in the thousands: SystemNumber*1000 + local
        /// bundle. Local bundles are tried in the order 801–900, then 241–400, then 640–799, and
        /// the first unused one wins. For system 3 with 3801 taken and 3802 free, the result is
        /// 3802. Returns 0 for a null device or when all 420 candidates are in use.
        /// </summary>
        public int NextBundleNumber(IDevice dev)
        {
            if (dev != null)
            {
                for (int bundleNumber = 801; bundleNumber <= 900; bundleNumber++)
                {
                    int gc_bundleNumber = dev.SystemNumber * 1000 + bundleNumber;
                    if (!BundleExists(gc_bundleNumber, dev.SystemNumber))
                        return gc_bundleNumber;
                }
                for (int bundleNumber = 241; bundleNumber <= 400; bundleNumber++)
                {
                    int gc_bundleNumber = dev.SystemNumber * 1000 + bundleNumber;
                    if (!BundleExists(gc_bundleNumber, dev.SystemNumber))
                        return gc_bundleNumber;
                }
                // The bound is exclusive, so 800 is never tried here.
                for (int bundleNumber = 640; bundleNumber < 800; bundleNumber++)
                {
                    int gc_bundleNumber = dev.SystemNumber * 1000 + bundleNumber;
                    if (!BundleExists(gc_bundleNumber, dev.SystemNumber))
                        return gc_bundleNumber;
                }
            }

            return 0;
        }

        /// <summary>
        /// Looks only at transmitter owners in the given system, leaving out vACSTel PCs and
        /// SpabDeviceS devices. Returns true at the first raw transmitter whose bundle matches.
        /// </summary>
        public bool BundleExists(int bundle, int sysNum)
        {
            foreach (ICobranetTransmitterOwner owner in DeviceList.OfType<ICobranetTransmitterOwner>().Where(x => x.Type != DeviceTypes.VacsTelPc && x.Type != DeviceTypes.SpabDeviceS).Where(x => x.SystemNumber == sysNum))
                foreach (ICobranetTransmitter rawTx in owner.RawTransmitters)
                    if (rawTx.Bundle == bundle)
                        return true;
            return false;
        }

        /// <summary>
        /// OwnerDeviceID -1 marks a device belonging to the local system, -2 one belonging to the
        /// lifeline, and a positive value the owning device's ID. Local sound cards are added at
        /// once, while the other additions and removals are gathered in two lists and applied after
        /// all the scans.
        /// </summary>
        public void FillOutDevices()
        {
            List<IDevice> newItems = new List<IDevice>();
            List<IDevice> remItems = new List<IDevice>();

            // Cobranet needs exactly one local sound card, whose IP is one step after the local
            // system's IP.
            if (IsCobranet)
                if (!DeviceList.Where((device) => device.Type == DeviceTypes.SoundCard && device.OwnerDeviceID == -1).ToList().Any())
                {
                    Device newSoundCard = new Device(this)
                    {
                        Type = DeviceTypes.SoundCard,
                        Description = LocalSystem.Description + " (Sound Card)",
                        OwnerDeviceID = -1,
                        IP = IncrementIp(LocalSystem.IP)
                    };
                    AddDevice(newSoundCard);
                }
                else { }
            else if (IsDante)
            {
                // The Dante check only looks for a Dante sound card, so a leftover Cobranet sound
                // card owned by -1 is not touched here.
                if (!DeviceList.Where((device) => device.Type == DeviceTypes.DanteSoundCard && device.OwnerDeviceID == -1).ToList().Any())
                {
                    Device newSoundCard = new Device(this)
                    {
                        Type = DeviceTypes.DanteSoundCard,
                        Description = LocalSystem.Description + " (Sound Card)",
                        OwnerDeviceID = -1,
                        IP = IncrementIp(LocalSystem.IP)
                    };
                    AddDevice(newSoundCard);
                }

                // A lifeline system gets its own Dante sound card with owner -2 and an IP one step
                // after the lifeline's IP.
                IVacsLifeline lifeline = LocalSystem?.LifelineSystem;
                if (lifeline != null)
                    if (!DeviceList.Where((device) => device.Type == DeviceTypes.DanteSoundCard && device.OwnerDeviceID == -2).ToList().Any())
                    {
                        Device lifelineSoundCard = new Device(this)
                        {
                            Type = DeviceTypes.DanteSoundCard,
                            Description = lifeline.Description + " (Sound Card)",
                            OwnerDeviceID = -2,
                            IP = IncrementIp(lifeline.IP)
                        };
                        AddDevice(lifelineSoundCard);
                    }
            }
            else
            {
                // With neither bus selected, the local Cobranet sound card is removed; Dante sound
                // cards are left as they are.
                IDevice soundCardDev = DeviceList.FirstOrDefault((device) => device.Type == DeviceTypes.SoundCard && device.OwnerDeviceID == -1);
                if (soundCardDev != null)
                    DeviceList.Remove(soundCardDev);
            }

            // A vACSTel PC is queued only when no device of that type exists anywhere. If
            // LocalSystem is null, the description becomes just " (vACSTel)".
            var vACSTelDevice = DeviceList.FirstOrDefault(d => d.Type == DeviceTypes.VacsTelPc);
            if (vACSTelDevice == null)
            {
                vACSTelDevice = new Device(this)
                    {
                        Type = DeviceTypes.VacsTelPc,
                        Description = LocalSystem?.Description + " (vACSTel)",
                        OwnerDeviceID = -1,

                    };
                newItems.Add(vACSTelDevice);
            }

            // A LIR exists only on 1200 systems: one is queued if no LIR of any owner exists.
            // Otherwise the first LIR found, whatever its owner, is removed directly.
            if (LocalSystem != null)
                if (LocalSystem.Is1200 == true)
                {
                    if (!DeviceList.Where((device) => device.Type == DeviceTypes.Lir).Any())
                    {
                        Device newLir = new Device(this)
                        {
                            Type = DeviceTypes.Lir,
                            Description = LocalSystem.Description + " (LIR)",
                            OwnerDeviceID = -1
                        };
                        newItems.Add(newLir);
                    }
                    else { }
                }
                else
                {
                    IDevice localLIR = DeviceList.FirstOrDefault((device) => device.Type == DeviceTypes.Lir);
                    if (localLIR != null)
                        DeviceList.Remove(localLIR);
                }

            // Each remote VACS gets a sound card of the current bus type unless some device
            // already names it as owner. The type of that existing device is not checked. ToList
            // snapshots the list first.
            foreach (IDevice curDev in DeviceList.ToList().Where(d => d.Type == DeviceTypes.RemoteVacs))
            {
                if (IsCobranet)
                {
                    var newSoundCard = DeviceList.FirstOrDefault(d => d.OwnerDeviceID == curDev.ID);
                    if (newSoundCard == null)
                    {
                        newSoundCard = new Device(this)
                        {
                            Type = DeviceTypes.SoundCard,
                            OwnerDeviceID = curDev.ID,
                            Description = curDev.DisplayString + " (Sound Card)"
                        };
                        newItems.Add(newSoundCard);
                    }
                }
                else if (IsDante)
                {
                    var newSoundCard = DeviceList.FirstOrDefault(d => d.OwnerDeviceID == curDev.ID);
                    if (newSoundCard == null)
                    {
                        newSoundCard = new Device(this)
                        {
                            Type = DeviceTypes.DanteSoundCard,
                            OwnerDeviceID = curDev.ID,
                            Description = curDev.DisplayString + " (Sound Card)"
                        };
                        newItems.Add(newSoundCard);
                    }
                }
            }

            // Every phone loses the first device that names it as owner.
            foreach (IDevice curDev in DeviceList.Where(d => d.Type == DeviceTypes.Phone).ToList())
            {
                IDevice newCellHardware = DeviceList.FirstOrDefault(d => d.OwnerDeviceID == curDev.ID);
                if (newCellHardware != null)
                    remItems.Add(newCellHardware);
            }

            // Each remote ABWW gets a Cobranet-type sound card whatever the bus, a LIR that
            // follows its own 1200 flag, and no vACSTel PC.
            foreach (IDevice curDev in DeviceList.Where(d => d.Type == DeviceTypes.RemoteAbww).ToList())
            {
                // The check covers any owned device, so a remote that already owns only a LIR or
                // vACSTel PC gets no sound card.
                if (!DeviceList.Any(d => d.OwnerDeviceID == curDev.ID))
                {
                    Device remoteCard = new Device(this)
                    {
                        Type = DeviceTypes.SoundCard,
                        Description = curDev.DisplayString + " (Sound Card)",
                        OwnerDeviceID = curDev.ID,
                    };
                    newItems.Add(remoteCard);
                }

                vACSTelDevice = DeviceList.FirstOrDefault(d => d.OwnerDeviceID == curDev.ID && d.Type == DeviceTypes.VacsTelPc);
                if (vACSTelDevice != null)
                    remItems.Add(vACSTelDevice);

                // A null Is1200 counts as false, so any owned LIR is removed.
                if (curDev.Is1200.GetValueOrDefault())
                {
                    if (!DeviceList.Any(d => d.OwnerDeviceID == curDev.ID && d.Type == DeviceTypes.Lir))
                    {
                        Device NewRemoteLir = new Device(this)
                        {
                            Type = DeviceTypes.Lir,
                            Description = curDev.DisplayString + " (LIR)",
                            OwnerDeviceID = curDev.ID
                        };
                        newItems.Add(NewRemoteLir);
                    }
                }
                else
                {
                    IDevice remoteLir = DeviceList.FirstOrDefault(d => d.OwnerDeviceID == curDev.ID && d.Type == DeviceTypes.Lir);
                    if (remoteLir != null)
                        remItems.Add(remoteLir);
                }
            }

            // Additions run before removals. AddDevice skips instances already in the list.
            foreach (IDevice newItem in newItems)
                AddDevice(newItem);

            foreach (IDevice remItem in remItems)
                DeviceList.Remove(remItem);
        }

        /// <summary>
        /// One above the highest controller ID, or 1 when there are no controllers.
        /// </summary>
        public int NextSystemID()
        {
            int maxID = 0;
            maxID = Controllers.Select(c => c.ID).Concat(new[] { maxID }).Max();
            return maxID + 1;
        }

        /// <summary>
        /// Returns the lowest frame from 1 to 64 (VirtuaLink) or 1 to 32 (other schemes) that no
        /// other Titan bridge device uses. Excluding deviceID lets a device keep its current frame.
        /// Returns null when every frame is taken.
        /// </summary>
        public int? NextTitanBridgeFrameNumber(int deviceID)
        {
            int maxFrame = NumberingScheme == ObvoRaNumberingScheme.VirtuaLink
                ? 64 : 32;

            for (int i = 1; i <= maxFrame; i++)
            {
                IDevice hasFrame = DeviceList.FirstOrDefault(
                    d => d.ID != deviceID
                        && d.IsTitanBridgeDevice
                        && d.FrameNumber == i);

                if (hasFrame == null)
                    return i;
            }

            return null;
        }

        /// <summary>
        /// Same search over non-bridge devices, so bridges and amps number their frames
        /// independently and frame 1 can exist in both.
        /// </summary>
        public int? NextTitanAmpFrameNumber(int deviceID)
        {
            int maxFrame = NumberingScheme == ObvoRaNumberingScheme.VirtuaLink
                ? 64 : 32;

            for (int i = 1; i <= maxFrame; i++)
            {
                IDevice hasFrame = DeviceList.FirstOrDefault(
                    d => d.ID != deviceID
                        && !d.IsTitanBridgeDevice
                        && d.FrameNumber == i);

                if (hasFrame == null)
                    return i;
            }

            return null;
        }

        /// <summary>
        /// Virtual mics take the lowest number from 255 to 2096 absent from every device's MicList,
        /// or null when none is free.
        /// </summary>
        public int? NextVirtualMicNumber()
        {
            for (int testMicNum = 255; testMicNum <= 2096; testMicNum++)
                if (!this.DeviceList.Select(dev => dev.MicList).Any(list => list.Contains(testMicNum)))
                    return testMicNum;
            return null;
        }

        /// <summary>
        /// Ordinary mics range over 1–400 for VirtuaLink and 1–240 for Ug3. Any other scheme leaves
        /// maxMic at 0, so the loop does not run and null is returned.
        /// </summary>
        public int? NextMicNumber()
        {
            int maxMic = 0;
            if (NumberingScheme == ObvoRaNumberingScheme.VirtuaLink)
                maxMic = 400;
            else if (NumberingScheme == ObvoRaNumberingScheme.Ug3)
                maxMic = 240;

            for (int testMicNum = 1; testMicNum <= maxMic; testMicNum++)
                if (!this.DeviceList.Select(dev => dev.MicList).Any(list => list.Contains(testMicNum)))
                    return testMicNum;
            return null;
        }

        /// <summary>
        /// Actions that refer to the device as Parent, AlternateSource or StopMic are removed
        /// first, then its sub-devices, then the device itself. The ToList copies let the
        /// collections change during iteration.
        /// </summary>
        public void RemoveDevice(IDevice remDev)
        {
            foreach (VACSAction curAction in ActionList.Where(a => a.Parent == remDev || a.AlternateSource == remDev || a.StopMic == remDev).ToList())
            {
                ActionList.Remove(curAction);
            }
            foreach (IDevice curSubDevice in remDev.DeviceList.ToList())
                DeviceList.Remove(curSubDevice);
            DeviceList.Remove(remDev);
        }

        /// <summary>
        /// A device instance already present keeps its current ID and parent. A new one has its ID
        /// reset to 0 and is bound to this system before insertion.
        /// </summary>
        public void AddDevice(IDevice newDev)
        {
            if (!DeviceList.Contains(newDev))
            {
                newDev.ID = 0;
                newDev.ParentSystem = this;
                DeviceList.Add(newDev);
            }
        }
    }
}
