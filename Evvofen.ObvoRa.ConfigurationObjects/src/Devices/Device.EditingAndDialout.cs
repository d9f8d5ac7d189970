using System;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public partial class Device
    {
        #region Respire Properties

        public override void CancelEdit()
        {
            try
            {
                base.CancelEdit();
                // With no backup present, only the base cancel runs and the fields keep their
                // edited values.
                if (beo != null)
                {
                    HasExpansion = beo.HasExpansion;                    
                    backupDnaDeviceID = beo.BackupDnaDeviceID;
                    basDeviceID = beo.basDeviceID;
                    CommandPort = beo.CommandPort;
                    UserGroup = beo.UserGroup;
                    Description = beo.Description;                    
                    EmergencyPagingBundle = beo.EmergencyPagingBundle;
                    EmergencyPagingButtonNumber = beo.EmergencyPagingButtonNumber;
                    EmergencyPagingEnabled = beo.EmergencyPagingEnabled;
                    EmergencyPagingEntryCode = beo.EmergencyPagingEntryCode;
                    ExternalSource = beo.ExternalSource;
                    ExternalSourceBus = beo.ExternalSourceBus;
                    SupervisionMethod = beo.SupervisionMethod;
                    SupervisionDetails = beo.SupervisionDetails;
                    FrameNumber = beo.FrameNumber;                    
                    SubUnit = beo.SubUnit;
                    ID = beo.ID;
                    IntercomRequestPromptID = beo.IntercomRequestPromptID;
                    IP = beo.IP;
                    IsBGMSource = beo.IsBGMSource;                    
                    Language = beo.Language;                                      
                    Location = beo.Location;
                    LockEnabled = beo.LockEnabled;
                    TestMicCapsule = beo.TestMicCapsule;
                    MicNumber = beo.MicNumber;
                    PDRPBus = beo.PDRPBus;
                    PullUpResistor = beo.PullUpResistor;
                    RecordZone = beo.RecordZone;
                    ReportPort = beo.ReportPort;
                    Start = beo.Start;
                    Total = beo.Total;
                    Type = beo.Type;
                    TTSEnabled = beo.TTSEnabled;
                    PollRate = beo.PollRate;                    
                    // The sidekick types and the intercom chime are written to backing fields, so
                    // their property setters do not run. The intercom tone is read from the
                    // backup's field instead of its property.
                    sidekickType1 = beo.SidekickType1;
                    sidekickType2 = beo.SidekickType2;
                    sidekickType3 = beo.SidekickType3;                  
                    MicTemplateID = beo.MicTemplateID;
                    MicLocal1 = beo.MicLocal1;
                    MicLocal2 = beo.MicLocal2;
                    MicLocal3 = beo.MicLocal3;
                    MicLocal4 = beo.MicLocal4;
                    BGMDeviceID = beo.BGMDeviceID;
                    NumChannels = beo.NumChannels;
                    MasterDeviceID = beo.MasterDeviceID;
                    ExternalSourceID = beo.ExternalSourceID;
                    Bus = beo.Bus;
                    InputOutputChannel = beo.InputOutputChannel;
                    InputTransmitter = beo.InputTransmitter;
                    BusManagerIP = beo.BusManagerIP;
                    Is1200 = beo.Is1200;
                    AccessCode = beo.AccessCode;
                    IsDynamicIP = beo.IsDynamicIP;
                    IntercomToneID = beo.intercomToneID;
                    intercomChimeID = beo.IntercomChimeID;
                    IntercomRequestAcknowledgementToneID = beo.IntercomRequestAcknowledgementToneID;

                    if (beo.Transmitters!=null)
                    {
                        // Each list is cleared and refilled in place instead of being reassigned,
                        // so anything bound to the collection keeps the same object. A null list
                        // on the backup leaves the current list as it is.
                        transmitters.Clear();
                        
                        foreach (var r in beo.transmitters)
                        {
                            transmitters.Add(r);
                        }
                    }

                    if (beo.Receivers != null)
                    {
                        receivers.Clear();
                        foreach (var r in beo.receivers)
                        {
                            receivers.Add(r);
                        }
                    }

                    if (beo.VisScreens != null)
                    {
                        visScreens.Clear();

                        foreach (var r in beo.VisScreens)
                        {
                            visScreens.Add(r);
                        }
                    }
                    
                    if (beo.audioFeeds != null)
                    {
                        audioFeeds.Clear();
                        foreach (var fd in beo.audioFeeds)
                        {
                            // Feeds are cloned with this device as their owner, so the restored
                            // list does not share feed objects with the backup.
                            audioFeeds.Add(fd.Clone(this));
                        }
                        // The cached AudioFeeds value was built from the edited list and must be
                        // dropped after the list is replaced.
                        InvalidateCache(() => AudioFeeds);
                    }
                    
                    if (beo.Zones != null)
                    {
                        zones.Clear();
                        foreach (var z in beo.Zones)
                        {
                            // Zones, Dante modules and 8000 extension zones are cloned.
                            // Transmitters, receivers, screens, co-controllers, sensor groups, SIP
                            // extensions and button actions are re-added as the same instances the
                            // backup holds.
                            zones.Add(z.Clone());
                        }
                    }
                    
                    if (beo.DanteModules != null)
                    {
                        danteModules.Clear();
                        foreach (var fd in beo.DanteModules)
                        {
                            danteModules.Add(fd.Clone());
                        }
                    }

                    if (beo.Ext8000Zones != null)
                    {
                        ext8000Zones.Clear();
                        foreach (var extZone in beo.Ext8000Zones)
                        {
                            ext8000Zones.Add(extZone.Clone());
                        }
                    }
                    
                    if (beo.CoControllers != null)
                    {
                        coControllers.Clear();
                        foreach (var CoController in beo.CoControllers)
                        {
                            coControllers.Add(CoController);
                        }
                    }

                    if (beo.NoiseSensorGroups != null)
                    {
                        noiseSensorGroups.Clear();
                        foreach (var sensorGroup in beo.NoiseSensorGroups)
                        {
                            noiseSensorGroups.Add(sensorGroup);
                        }
                    }

                    if (beo.SIPExtensions != null)
                    {
                        sipExtensions.Clear();
                        foreach (var sipExtension in beo.SIPExtensions)
                        {
                            sipExtensions.Add(sipExtension);
                        }
                    }

                    if (beo.AmpSlots != null)
                    {
                        // Amp slots are replaced by a fresh copy of the backup's list rather than
                        // refilled in place.
                        AmpSlots = beo.AmpSlots.ToList();
                    }

                    if (beo.ButtonActions != null)
                    {
                        buttonActions.Clear();
                        foreach (var action in beo.ButtonActions)
                        {
                            buttonActions.Add(action);
                        }
                    }
                }

                // The backup is cleared so a later cancel without a new begin cannot restore stale
                // values. An exception skips this step, leaving the backup in place.
                beo = null;
            }
            catch (Exception ex)
            {
                // Failures are reported as a message rather than thrown. The device may then be
                // left partly restored.
                Messages.SendError("Error cancelling device edit: " + ex.Message);
            }
        }

        public override void EndEdit()
        {
            base.EndEdit();
            // After a commit the backup is discarded, so a following cancel restores nothing.
            beo = null;
        }

        #region Device specific/Intercom

        public float? DialoutRingingTimeoutSeconds
        {
            // Only telephone devices expose a value; every other type reads null. The first read
            // on a telephone writes the default of 60 seconds into the backing field, so the value
            // is fixed from then on and is kept across later type changes.
            get { return Type == DeviceTypes.Telephone ? dialoutRingingTimeoutSeconds = dialoutRingingTimeoutSeconds ?? 60 : null; }
            set { dialoutRingingTimeoutSeconds = value; }
        }

        public float? DialoutUserInactivityTimeoutSeconds
        {
            // Same pattern as the ringing timeout. A telephone with no stored value gets 5 seconds
            // on the first read, and that value is persisted into the field.
            get { return Type == DeviceTypes.Telephone ? dialoutUserInactivityTimeoutSeconds = dialoutUserInactivityTimeoutSeconds ?? 5 : null; }
            set { dialoutUserInactivityTimeoutSeconds = value; }
        }

        public int? PhoneMenuRepeatCount
        {
            // Defaults to 3 repeats on the first read of a telephone device. Non-telephone devices
            // read null but keep whatever was stored.
            get { return Type == DeviceTypes.Telephone ? phoneMenuRepeatCount = phoneMenuRepeatCount ?? 3 : null; }
            set { phoneMenuRepeatCount = value; }
        }

        public int? PhoneNoiseFloorLevel
        {
            // Defaults to 2500 on the first read of a telephone device. The setter accepts any
            // value, including null, whatever the type.
            get { return Type == DeviceTypes.Telephone ? phoneNoiseFloorLevel = phoneNoiseFloorLevel ?? 2500 : null; }
            set { phoneNoiseFloorLevel = value; }
        }

        public int? PhoneEchoCancellationTimeMS
        {
            // Defaults to 500 ms on the first read of a telephone device. Assigning null resets
            // it, so the next read stores 500 again.
            get { return Type == DeviceTypes.Telephone ? phoneEchoCancellationTimeMS = phoneEchoCancellationTimeMS ?? 500 : null; }
            set { phoneEchoCancellationTimeMS = value; }
        }

        #endregion

        #endregion
    }
}
