/*
 * Restores a device's settings and collections from the snapshot held in beforeEdit when an edit
 * is cancelled, and discards that snapshot when an edit is committed. CancelEdit runs the base
 * cancel first. It then copies scalar values back from the snapshot and rebuilds each collection
 * in place. A group of telephone-only dial-out and phone properties returns null for other device
 * types. For telephones, each of these properties stores a default in its backing field the first
 * time it is read.
 */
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

        /// <summary>
        /// The base cancel runs before anything else. Values are restored only when a snapshot
        /// exists. Any exception is caught and passed to Messages.SendError instead of being
        /// rethrown. If that happens, values assigned before the failure stay restored, those after
        /// it do not, and beforeEdit is not cleared.
        /// </summary>
        public override void CancelEdit()
        {
            try
            {
                base.CancelEdit();
                if (beforeEdit != null)
                {
                    HasExpansion = beforeEdit.HasExpansion;                    
                    // Some values, such as backupDnaDeviceID, basDeviceID, the sidekick types and
                    // intercomChimeID, are written straight to backing fields. Most others go
                    // through their property setters, so any setter logic runs only for those.
                    backupDnaDeviceID = beforeEdit.BackupDnaDeviceID;
                    basDeviceID = beforeEdit.basDeviceID;
                    CommandPort = beforeEdit.CommandPort;
                    UserGroup = beforeEdit.UserGroup;
                    Description = beforeEdit.Description;                    
                    EmergencyPagingBundle = beforeEdit.EmergencyPagingBundle;
                    EmergencyPagingButtonNumber = beforeEdit.EmergencyPagingButtonNumber;
                    EmergencyPagingEnabled = beforeEdit.EmergencyPagingEnabled;
                    EmergencyPagingEntryCode = beforeEdit.EmergencyPagingEntryCode;
                    ExternalSource = beforeEdit.ExternalSource;
                    ExternalSourceBus = beforeEdit.ExternalSourceBus;
                    SupervisionMethod = beforeEdit.SupervisionMethod;
                    SupervisionDetails = beforeEdit.SupervisionDetails;
                    FrameNumber = beforeEdit.FrameNumber;                    
                    SubUnit = beforeEdit.SubUnit;
                    // ID is restored as well, so a cancelled edit that changed the identifier
                    // returns it to the snapshot's value.
                    ID = beforeEdit.ID;
                    IntercomRequestPromptID = beforeEdit.IntercomRequestPromptID;
                    IP = beforeEdit.IP;
                    IsBGMSource = beforeEdit.IsBGMSource;                    
                    Language = beforeEdit.Language;                                      
                    Location = beforeEdit.Location;
                    LockEnabled = beforeEdit.LockEnabled;
                    TestMicCapsule = beforeEdit.TestMicCapsule;
                    MicNumber = beforeEdit.MicNumber;
                    PDRPBus = beforeEdit.PDRPBus;
                    PullUpResistor = beforeEdit.PullUpResistor;
                    RecordZone = beforeEdit.RecordZone;
                    ReportPort = beforeEdit.ReportPort;
                    Start = beforeEdit.Start;
                    Total = beforeEdit.Total;
                    Type = beforeEdit.Type;
                    TTSEnabled = beforeEdit.TTSEnabled;
                    PollRate = beforeEdit.PollRate;                    
                    sidekickType1 = beforeEdit.SidekickType1;
                    sidekickType2 = beforeEdit.SidekickType2;
                    sidekickType3 = beforeEdit.SidekickType3;                  
                    MicTemplateID = beforeEdit.MicTemplateID;
                    MicLocal1 = beforeEdit.MicLocal1;
                    MicLocal2 = beforeEdit.MicLocal2;
                    MicLocal3 = beforeEdit.MicLocal3;
                    MicLocal4 = beforeEdit.MicLocal4;
                    BGMDeviceID = beforeEdit.BGMDeviceID;
                    NumChannels = beforeEdit.NumChannels;
                    MasterDeviceID = beforeEdit.MasterDeviceID;
                    ExternalSourceID = beforeEdit.ExternalSourceID;
                    Bus = beforeEdit.Bus;
                    InputOutputChannel = beforeEdit.InputOutputChannel;
                    InputTransmitter = beforeEdit.InputTransmitter;
                    BusManagerIP = beforeEdit.BusManagerIP;
                    Is1200 = beforeEdit.Is1200;
                    AccessCode = beforeEdit.AccessCode;
                    IsDynamicIP = beforeEdit.IsDynamicIP;
                    // The tone ID is read from the snapshot's field, while the chime ID is read
                    // through the snapshot's property and written to this device's field.
                    IntercomToneID = beforeEdit.intercomToneID;
                    intercomChimeID = beforeEdit.IntercomChimeID;
                    IntercomRequestAcknowledgementToneID = beforeEdit.IntercomRequestAcknowledgementToneID;

                    // Each collection is cleared and refilled rather than replaced, so the current
                    // collection object stays the same instance. If the snapshot's collection is
                    // null, the current contents are left untouched. Transmitters, receivers, vis
                    // screens, co-controllers, sensor groups, SIP extensions and button actions
                    // get back the same item references that the snapshot holds.
                    if (beforeEdit.Transmitters!=null)
                    {
                        transmitters.Clear();
                        
                        // The null check uses the Transmitters property, but the loop enumerates
                        // the snapshot's transmitters field.
                        foreach (var r in beforeEdit.transmitters)
                        {
                            transmitters.Add(r);
                        }
                    }

                    if (beforeEdit.Receivers != null)
                    {
                        receivers.Clear();
                        foreach (var r in beforeEdit.receivers)
                        {
                            receivers.Add(r);
                        }
                    }

                    if (beforeEdit.VisScreens != null)
                    {
                        visScreens.Clear();

                        foreach (var r in beforeEdit.VisScreens)
                        {
                            visScreens.Add(r);
                        }
                    }
                    
                    if (beforeEdit.audioFeeds != null)
                    {
                        audioFeeds.Clear();
                        foreach (var fd in beforeEdit.audioFeeds)
                        {
                            // Audio feeds are cloned with this device passed in, so the restored
                            // feeds are separate from the snapshot's feeds. The cache is then
                            // invalidated so that AudioFeeds reflects the refilled list.
                            audioFeeds.Add(fd.Clone(this));
                        }
                        InvalidateCache(() => AudioFeeds);
                    }
                    
                    if (beforeEdit.Zones != null)
                    {
                        zones.Clear();
                        foreach (var z in beforeEdit.Zones)
                        {
                            // Zones, Dante modules and extension zones are cloned, so later edits
                            // to the restored items do not change the snapshot's objects.
                            zones.Add(z.Clone());
                        }
                    }
                    
                    if (beforeEdit.DanteModules != null)
                    {
                        danteModules.Clear();
                        foreach (var fd in beforeEdit.DanteModules)
                        {
                            danteModules.Add(fd.Clone());
                        }
                    }

                    if (beforeEdit.Ext8000Zones != null)
                    {
                        ext8000Zones.Clear();
                        foreach (var extZone in beforeEdit.Ext8000Zones)
                        {
                            ext8000Zones.Add(extZone.Clone());
                        }
                    }
                    
                    if (beforeEdit.CoControllers != null)
                    {
                        coControllers.Clear();
                        foreach (var CoController in beforeEdit.CoControllers)
                        {
                            coControllers.Add(CoController);
                        }
                    }

                    if (beforeEdit.NoiseSensorGroups != null)
                    {
                        noiseSensorGroups.Clear();
                        foreach (var sensorGroup in beforeEdit.NoiseSensorGroups)
                        {
                            noiseSensorGroups.Add(sensorGroup);
                        }
                    }

                    if (beforeEdit.SIPExtensions != null)
                    {
                        sipExtensions.Clear();
                        foreach (var sipExtension in beforeEdit.SIPExtensions)
                        {
                            sipExtensions.Add(sipExtension);
                        }
                    }

                    if (beforeEdit.AmpSlots != null)
                    {
                        // Unlike the other collections, AmpSlots is replaced with a new list
                        // copied from the snapshot by ToList.
                        AmpSlots = beforeEdit.AmpSlots.ToList();
                    }

                    if (beforeEdit.ButtonActions != null)
                    {
                        buttonActions.Clear();
                        foreach (var action in beforeEdit.ButtonActions)
                        {
                            buttonActions.Add(action);
                        }
                    }
                }

                // The snapshot is cleared after a successful restore, so a second cancel only
                // repeats the base cancel and restores nothing.
                beforeEdit = null;
            }
            catch (Exception ex)
            {
                Messages.SendError("Error cancelling device edit: " + ex.Message);
            }
        }

        /// <summary>
        /// Committing keeps the current values and drops the snapshot, so a later cancel has
        /// nothing to restore.
        /// </summary>
        public override void EndEdit()
        {
            base.EndEdit();
            beforeEdit = null;
        }

        #region Device specific/Intercom

        public float? DialoutRingingTimeoutSeconds
        {
            // For a telephone, a null field is set to 60 and 60 is returned. Any other device type
            // reads null, even if the field holds a value. Example: a new telephone reads 60 and
            // its field becomes 60. If its Type is then changed, the property reads null but the
            // field still holds 60. The setter stores any value, whatever the Type.
            get { return Type == DeviceTypes.Telephone ? dialoutRingingTimeoutSeconds = dialoutRingingTimeoutSeconds ?? 60 : null; }
            set { dialoutRingingTimeoutSeconds = value; }
        }

        public float? DialoutUserInactivityTimeoutSeconds
        {
            // Same pattern as the ringing timeout, with a default of 5 seconds for telephones.
            get { return Type == DeviceTypes.Telephone ? dialoutUserInactivityTimeoutSeconds = dialoutUserInactivityTimeoutSeconds ?? 5 : null; }
            set { dialoutUserInactivityTimeoutSeconds = value; }
        }

        public int? PhoneMenuRepeatCount
        {
            // Same pattern, with a default of 3 for telephones and null for other types.
            get { return Type == DeviceTypes.Telephone ? phoneMenuRepeatCount = phoneMenuRepeatCount ?? 3 : null; }
            set { phoneMenuRepeatCount = value; }
        }

        public int? PhoneNoiseFloorLevel
        {
            // Same pattern, with a default level of 2500 for telephones.
            get { return Type == DeviceTypes.Telephone ? phoneNoiseFloorLevel = phoneNoiseFloorLevel ?? 2500 : null; }
            set { phoneNoiseFloorLevel = value; }
        }

        public int? PhoneEchoCancellationTimeMS
        {
            // Same pattern, with a default of 500 milliseconds for telephones and null for other
            // types.
            get { return Type == DeviceTypes.Telephone ? phoneEchoCancellationTimeMS = phoneEchoCancellationTimeMS ?? 500 : null; }
            set { phoneEchoCancellationTimeMS = value; }
        }

        #endregion

        #endregion
    }
}
