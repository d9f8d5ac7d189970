/*
 * Lazily builds and repairs the monitor test attached to a device, and exposes intercom settings
 * that are either read from an owning intercom master or hidden on device types that do not use
 * them. Each read of MonTest can create the shared monTest field, reshape its run list to suit
 * Type, and add one sub-entry per audio zone and measurement point before returning it. The
 * intercom properties check OwnerDevice first, so a device under a master reports the master's
 * values, while their setters only write the local field. ButtonActions creates its collection on
 * demand and seeds four actions for a master that has none.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice, IAudioZoneOwner, IAmpSlotOwner,
        ICobranetTransmitterOwner, IVisScreenOwner, IDanteModuleOwner, ICobranetReceiverOwner, ISipExtensionOwner, IActionOwner, ILogicInputOwner, IAudioSourceDevice, ILevelOwner
    {
        #region IDevice

        /// <summary>
        /// The getter changes state on every read, so the setter needs no normalisation of its own:
        /// the next get repairs whatever was stored. When HasMonitoring is false the getter returns
        /// null but leaves monTest untouched.
        /// </summary>
        public IMonitorTest MonTest
        {
            get
            {
                if (!HasMonitoring) return null;
                // These three types keep exactly two runs, one with Sequence 2 named Audible and
                // one with Sequence 1 named Inaudible.
                if (Type == DeviceTypes.TITAN_POWER_AMPLIFIER_UNIT || Type == DeviceTypes.TITAN_MVOX_DSP_UNIT || Type == DeviceTypes.PBOX_50V_16C)
                {
                    if (monTest == null) monTest = new MonitorTest(this);

                    //It's easier if we ensure we have exactly 2 entries in the test run list
                    //To do this, remove all additional entries beyond the second
                    while (monTest.TestRuns.Count < 2)
                        monTest.TestRuns.Add(new MonitorTestRun(monTest, string.Empty, (byte)(monTest.TestRuns.Count + 1)));
                    // Extra runs are dropped from the end. New runs take Count + 1 as their
                    // sequence, so an empty list gains runs 1 and then 2, and a list of three
                    // loses the run at index 2.
                    while (monTest.TestRuns.Count > 2)
                        monTest.TestRuns.RemoveAt(monTest.TestRuns.Count - 1);

                    IMonitorTestRun audibleRun = monTest.TestRuns.FirstOrDefault(tr => tr.Sequence == 2);
                    IMonitorTestRun inaudibleRun = monTest.TestRuns.FirstOrDefault(tr => tr.Sequence == 1);
                    // If either sequence is absent, for example two runs that both carry Sequence
                    // 1, the first run is forced to 2 and the second to 1. This restores the pair
                    // whatever sequences were loaded.
                    if (audibleRun == null || inaudibleRun == null)
                    {
                    //Legacy and corrupt test function support
                        audibleRun = monTest.TestRuns[0];
                        audibleRun.Sequence = 2;
                        inaudibleRun = monTest.TestRuns[1];
                        inaudibleRun.Sequence = 1;
                    }

                    //Just to be certain
                    audibleRun.Name = "Audible";
                    inaudibleRun.Name = "Inaudible";
                


                //Now we have exactly one audible run and one inaudible run in the list.
                //Now ensure each zone has one entry in each list
                foreach (var zone in Zones.OfType<IAudioZone>().ToList())
                {
                    // TITAN_POWER_AMPLIFIER_UNIT keeps SpeakerCurrent, and the other two types in
                    // this branch measure ChannelOut.
                    string[] points = new[] { "SpeakerCurrent" };
                    if(Type == DeviceTypes.TITAN_MVOX_DSP_UNIT || Type == DeviceTypes.PBOX_50V_16C)
                        points = new[] { "ChannelOut" };
                    foreach (var run in new[] { audibleRun, inaudibleRun })
                    {
                        foreach (var point in points)
                        {
                            // A sub-entry is added only when none matches both the zone and the
                            // point name, so repeated reads never duplicate entries. Entries for
                            // zones that no longer exist are left in place.
                            if (run.SubEntries.FirstOrDefault(subEntry => subEntry.Zone == zone && subEntry.PointName == point) == null)
                            {
                                var subEntry = new MonitorTestSubEntry(run, zone.ID, point);
                                run.SubEntries.Add(subEntry);

                            }
                        }
                    }
                }



                    // This branch returns without calling BuildStructure. Only the frequency-run
                    // branch below calls it.
                    return monTest;
                }
                else if (Type == DeviceTypes.TITAN_MVOX_DSP_CARD)
                {
                    // The card keeps a single run with Sequence 1, named Test Tone, and follows
                    // the same grow, trim and renumber steps as the two-run case.
                    if (monTest == null) monTest = new MonitorTest(this);

                    //It's easier if we ensure we have exactly 1 entry in the test run list
                    //To do this, remove all additional entries beyond the first
                    while (monTest.TestRuns.Count < 1)
                        monTest.TestRuns.Add(new MonitorTestRun(monTest, string.Empty, (byte)(monTest.TestRuns.Count + 1)));
                    while (monTest.TestRuns.Count > 1)
                        monTest.TestRuns.RemoveAt(monTest.TestRuns.Count - 1);

                    IMonitorTestRun testTone = monTest.TestRuns.FirstOrDefault(tr => tr.Sequence == 1);
                    if (testTone == null)
                    {   //Legacy and corrupt test function support
                        testTone = monTest.TestRuns[0];
                        testTone.Sequence = 1;
                    }
                    //Just to be certain
                    testTone.Name = "Test Tone";


                    //Now we have exactly one test run
                    //Now ensure each zone has one entry in the runs list
                    foreach (var zone in Zones.OfType<AudioZone>().ToList())
                    {
                        string[] points = new[] { "SpeakerCurrent" };
                        // Type is TITAN_MVOX_DSP_CARD in this branch, so this condition never
                        // holds and every zone gets a SpeakerCurrent entry.
                        if (Type == DeviceTypes.TITAN_MVOX_DSP_UNIT || Type == DeviceTypes.PBOX_50V_16C)
                            points = new[] { "ChannelOut" };
                        foreach (var run in new[] { testTone })
                        {
                            foreach (var point in points)
                            {
                                if (run.SubEntries.FirstOrDefault(subEntry => subEntry.Zone == zone && subEntry.PointName == point) == null)
                                {
                                    var subEntry = new MonitorTestSubEntry(run, zone.ID, point);
                                    run.SubEntries.Add(subEntry);
                                }
                            }
                        }
                    }

                    return monTest;
                }
                else
                {
                    // The remaining types get three frequency runs keyed by sequence: 3 is 400Hz,
                    // 2 is 1kHz and 1 is 20kHz. Missing runs are added, but extra runs are not
                    // removed and existing runs are not renamed. Any type not covered here gets
                    // null.
                    if (IsTitanPowerAmpUnit || IsTitanDsp || Type == DeviceTypes.MVOX_2USBDSP || Type == DeviceTypes.TITAN_AMPLIFIER_CARD)
                    {
                        //Legacy monitor test conversion, add empty one
                        if (monTest == null) monTest = new MonitorTest(this);

                        //Ensure the 400hz monitor test run exists
                        IMonitorTestRun f400 = monTest.TestRuns.FirstOrDefault(tr => tr.Sequence == 3);
                        if (f400 == null)
                        {
                            f400 = new MonitorTestRun(monTest, "400Hz", 3);
                            monTest.TestRuns.Add(f400);
                        }

                        IMonitorTestRun f1k = monTest.TestRuns.FirstOrDefault(tr => tr.Sequence == 2);
                        if (f1k == null)
                        {
                            f1k = new MonitorTestRun(monTest, "1kHz", 2);
                            monTest.TestRuns.Add(f1k);
                        }


                        IMonitorTestRun f20k = monTest.TestRuns.FirstOrDefault(tr => tr.Sequence == 1);
                        if (f20k == null)
                        {
                            f20k = new MonitorTestRun(monTest, "20kHz", 1);
                            monTest.TestRuns.Add(f20k);
                        }

                        foreach (var zone in Zones.OfType<AudioZone>().ToList())
                        {
                            // Point choice, traced: an MVOX240 gets ChannelOut whatever its
                            // external points setting, and a TITAN_AMPLIFIER_CARD gets the three
                            // amplifier points. Any other type gets only AmpOut when
                            // ExternalPointsConfiguration is None, and otherwise AmpIn, AmpOut and
                            // SpeakerCurrent.
                            string[] points = new[] { "AmpIn", "AmpOut", "SpeakerCurrent" };
                            if(this.ExternalPointsConfiguration == Types.ExternalPointsConfiguration.None)
                                points = new[] {"AmpOut"};
                            switch (Type)
                            {
                                case DeviceTypes.MVOX240:
                                case DeviceTypes.MVOX50:
                                case DeviceTypes.TITAN_MVOX_500W_UNIT:
                                case DeviceTypes.TITAN_MVOX_1KW_UNIT:
                                    points = new[] { "ChannelOut" };
                                    break;
                                case DeviceTypes.TITAN_POWER_AMPLIFIER_UNIT:
                                case DeviceTypes.TITAN_AMPLIFIER_CARD:
                                    points = new[] { "AmplifierInput", "AmplifierVoltage", "SpeakerCurrent" };
                                    break;
                            }
                            foreach (var run in new[] { f400, f1k, f20k })
                            {
                                foreach (var point in points)
                                {
                                    // A run whose SubEntries is null is skipped instead of
                                    // throwing, so it gains no entries.
                                    if (run.SubEntries != null && run.SubEntries.FirstOrDefault(subEntry => subEntry.Zone == zone && subEntry.PointName == point) == null)
                                    {
                                        var subEntry = new MonitorTestSubEntry(run, zone.ID, point);
                                        run.SubEntries.Add(subEntry);
                                    }
                                }
                            }
                        }
                        // BuildStructure runs after every zone and point entry exists, so it sees
                        // the complete run and sub-entry set.
                        monTest.BuildStructure();
                        return monTest;
                    }
                    return null;
                }
            }
            set
            {
                // The check compares references. Assigning the same instance raises no
                // notification.
                if (monTest != value)
                {
                    monTest = value;
                    RaisePropertyChanged(() => MonTest);
                }
            }
        }

        #region Intercoms

        //Call acknowledgement tone

        //[ordered by serializer]
        public int? IntercomRequestAcknowledgementToneID
        {
            get
            {
                // When the owner is an intercom master or master card, its value is returned and
                // the local field is ignored. A write on such a device updates only the hidden
                // field, so reads still show the master's value.
                if (OwnerDevice?.Type == DeviceTypes.INTERCOM_MASTER
                    || OwnerDevice?.Type == DeviceTypes.INTERCOM_MASTER_CARD)
                    return (OwnerDevice)?.IntercomRequestAcknowledgementToneID;
                return intercomRequestAcknowledgementToneID;
            }
            set
            {
                intercomRequestAcknowledgementToneID = value;
                RaisePropertyChanged(() => IntercomRequestAcknowledgementToneID);
                // The dependent IntercomRequestAcknowledgementTone property is notified as well,
                // so bindings to the resolved tone refresh.
                RaisePropertyChanged(() => IntercomRequestAcknowledgementTone);
            }
        }

        //[ordered by serializer]
        public int? IntercomAnnouncementClassID
        {
            get
            {
                if (OwnerDevice?.Type == DeviceTypes.INTERCOM_MASTER
                    || OwnerDevice?.Type == DeviceTypes.INTERCOM_MASTER_CARD)
                    return (OwnerDevice)?.IntercomAnnouncementClassID;
                // Outside a master, only a master itself exposes its stored class. Every other
                // device reads null even if the field holds a value.
                if (Type != DeviceTypes.INTERCOM_MASTER && Type != DeviceTypes.INTERCOM_MASTER_CARD) return (null);


                return intercomAnnouncementClassID;
            }
            set
            {
                intercomAnnouncementClassID = value;
                RaisePropertyChanged(() => IntercomAnnouncementClassID);
                RaisePropertyChanged(() => IntercomAnnouncementClass);
            }
        }

        #endregion

        //Ordered by serializer
        //Used for a) the access code of an IP speaker and b) the access code of an IntercomMaster

        public int? AccessCode
        {
            // The field is kept for every type but reads as null unless the device is an IP
            // speaker or an intercom master.
            get { return IsIpSpeaker || Type == DeviceTypes.INTERCOM_MASTER || Type == DeviceTypes.INTERCOM_MASTER_CARD ? accessCode : (int?) null; }
            set
            {
                // The comparison uses the raw value, and clamping follows. Null stores 0, -5
                // stores 0 and 40000 stores 32767. Only ExtraInfo is notified, not AccessCode.
                if (accessCode != value)
                {
                    accessCode = value ?? 0;
                    if (accessCode < 0) accessCode = 0;
                    if (accessCode > 32767) accessCode = 32767;
                    RaisePropertyChanged(() => ExtraInfo);
                }
            }
        }

        #region Intercom button actions

        //Ordered by serializer

        public IList<IIntercomButtonAction> ButtonActions
        {
            get
            {
                // The getter never returns null: it creates an empty collection when none exists.
                // A master or master card with an empty list gets four new actions numbered 1 to
                // 4, which replace the list.
                if (buttonActions == null) buttonActions = new ObservableCollection<IIntercomButtonAction>();
                if (Type == DeviceTypes.INTERCOM_MASTER || Type == DeviceTypes.INTERCOM_MASTER_CARD)
                    if (buttonActions == null || buttonActions.Count == 0)
                    {
                        //Apparently, a master has 4 actions
                        buttonActions = new ObservableCollection<IIntercomButtonAction>
                        {
                            new IntercomButtonAction(this, 1),
                            new IntercomButtonAction(this, 2),
                            new IntercomButtonAction(this, 3),
                            new IntercomButtonAction(this, 4)
                        };
                    }
                return buttonActions;
            }

            set
            {
                if (value != buttonActions)
                {
                    // A non-null value is copied into a new ObservableCollection, so later changes
                    // to the caller's list do not reach this device. A stored null is replaced by
                    // an empty collection, or four master actions, on the next get.
                    buttonActions = value != null ? new ObservableCollection<IIntercomButtonAction>(value) : null;
                    RaisePropertyChanged(() => ButtonActions);
                }
            }
        }

        #endregion

        #endregion
    }
}
