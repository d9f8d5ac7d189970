/*
 * Builds and maintains the audio feed list of a configured device, which other code reads through
 * AudioFeeds. The getter returns a cached list when one exists. Otherwise it caches the backing
 * collection and reconciles it in place: channel feeds with positive indexes sized from
 * NumChannels and NumberOfAnalogIns, a per-type table of local inputs with negative indexes plus a
 * 0 "None..." entry, then BGM-flag stripping for EnovaDsp and pruning of feeds outside the device
 * spec. Existing AudioSource objects matched by DeviceIndex are reused rather than replaced.
 * ListensToBgm decides whether the 0 entry is forced into the table, and the setter swaps the
 * backing collection and raises a change notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using EvvofenDevice = Evvofen.ObvoRa.Model.Devices.Device;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    /// <summary>
    /// User configured model for a device within the system
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice, IIPv4Device, IModelParser<EvvofenDevice>, IAudioZoneOwner, IAmpSlotOwner, ICobranetTransmitterOwner, IVisScreenOwner, IDanteModuleOwner, ICobranetReceiverOwner, ISipExtensionOwner, IActionOwner, ILogicInputOwner, IAudioSourceDevice, ILevelOwner
    {
        /// <summary>
        /// List of Audio Feeds
        /// </summary>
        public IList<IAudioSource> AudioFeeds
        {
            // Feeds are matched by DeviceIndex throughout: positive values are channel or analog
            // inputs counted from 1, negative values are local inputs from the type table, and 0
            // is the "None..." choice.
            get
            {
                // A non-null cached list is returned as is, so the reconciliation below runs only
                // when the cache yields null.
                var cachedFeeds = GetCachedValue(() => AudioFeeds);
                if (cachedFeeds != null) return cachedFeeds;

                // The backing collection is stored in the cache before it is reconciled; the steps
                // below mutate that same collection instead of building a new one.
                SetCachedValue(() => AudioFeeds, audioFeeds);

                //BGM starts at index 1 unless configured otherwise
                var first = FirstBGMInput ?? 1;
                // Without NumChannels this whole channel phase is skipped, including its pruning
                // of indexes below first or above NumberOfAnalogIns.
                if(NumChannels.HasValue)
                {
                    // if the device is a BGM source, set the feed type to BGM
                    var feedTypeToSet = AudioFeedType.Analog;
                    // IsBGMSource is nullable, so null counts as false here; each check below adds
                    // its flag independently, so a type found in several sets collects several
                    // network flags.
                    if (IsBGMSource == true)
                        feedTypeToSet |= AudioFeedType.Bgm;
                    // A null Type is tested as its default value against each type set.
                    if (DanteDeviceTypes.Contains(Type.GetValueOrDefault()))
                        feedTypeToSet |= AudioFeedType.Dante;
                    if (CobranetDeviceTypes.Contains(Type.GetValueOrDefault()))
                        feedTypeToSet |= AudioFeedType.Cobranet;
                    if (IPOnlyDeviceTypes.Contains(Type.GetValueOrDefault()))
                        feedTypeToSet |= AudioFeedType.Ip;
                    // MessageSender gets all three network flags whatever the type sets contain.
                    if (Type == DeviceTypes.MessageSender)
                        feedTypeToSet |= AudioFeedType.Dante | AudioFeedType.Cobranet | AudioFeedType.Ip;

                    // Worked case: FirstBGMInput null gives first 1; with NumChannels 4 and
                    // NumberOfAnalogIns 2, indexes 1 and 2 get feeds while 3 and 4 are skipped.
                    // With FirstBGMInput 3, NumberOfAnalogIns 8 and NumChannels 2, indexes 3 and 4
                    // are produced. A null NumberOfAnalogIns skips nothing.
                    for (int i = 0; i < NumChannels.Value; i++)
                    {
                        // index needs to be 1-based
                        int index = i + first;
                        // channels beyond the analog inputs of the device are skipped
                        if (NumberOfAnalogIns != null && index > NumberOfAnalogIns.Value) continue;
                        // An existing feed at this index is kept and only its FeedType is
                        // overwritten, so the feed object and its other settings survive the
                        // rebuild while its type follows the current device flags.
                        var source = audioFeeds.FirstOrDefault(f => f.DeviceIndex == index);
                        if (source == null)
                        {
                            source = new AudioSource(this, index, feedTypeToSet);
                            audioFeeds.Add(source);
                        }
                        // update the feed type
                        source.FeedType = feedTypeToSet;
                    }

                    // For enova only, analog inputs can't be BGM feeds
                    // Remove the bgm flag if one has been set
                    if (Type == DeviceTypes.EnovaDsp)
                    {
                        // ToList snapshots the matches before their flags change. The pruning that
                        // follows removes feeds with 0 < index < first, plus feeds above
                        // NumberOfAnalogIns when that value is set; because && binds before ||,
                        // the lower-bound test never touches 0 or negative local indexes, and a
                        // null NumberOfAnalogIns compares false so the upper bound removes
                        // nothing.
                        foreach (var inputInBgm in audioFeeds.Where(s => IsTheAudioFeedIndexAnalogInput(s.DeviceIndex)).ToList())
                        {
                            // Clearing the flag with & ~Bgm leaves Analog and any network flags as
                            // they were.
                            inputInBgm.FeedType = inputInBgm.FeedType & ~AudioFeedType.Bgm;
                        }
                    }
                    // Remove all analog inputs that are not part of the device spec
                    foreach (var extra in audioFeeds.Where(s => s.DeviceIndex > 0 && s.DeviceIndex < first || s.DeviceIndex > NumberOfAnalogIns).ToList())
                        audioFeeds.Remove(extra);

                }
               

                /*Tuple<index,type,description>*/
                IList<Tuple<int, AudioFeedType, string>> choices = null;
                // Each branch below builds the local inputs for one device family as (DeviceIndex,
                // FeedType, Description) tuples, all flagged Analog | Bgm and starting with the
                // index 0 "None..." entry. Only the first matching branch runs, so
                // IsTitanPowerAmpUnit is tested before the Type comparisons.
                if (IsTitanPowerAmpUnit)
                {
                    var flags = AudioFeedType.Analog | AudioFeedType.Bgm;
                    // Titan power amp locals run from -1 to -16, two per numbered input: -1 is
                    // "Local 1A", -2 "Local 1B", and so on to -16 "Local 8B".
                    choices = new List<Tuple<int, AudioFeedType, string>>
                    {
                        new Tuple<int, AudioFeedType, string>(0,flags,"None..."),
                        new Tuple<int, AudioFeedType, string>(-1,flags,"Local 1A"),
                        new Tuple<int, AudioFeedType, string>(-2,flags,"Local 1B"),
                        new Tuple<int, AudioFeedType, string>(-3,flags,"Local 2A"),
                        new Tuple<int, AudioFeedType, string>(-4,flags,"Local 2B"),
                        new Tuple<int, AudioFeedType, string>(-5,flags,"Local 3A"),
                        new Tuple<int, AudioFeedType, string>(-6,flags,"Local 3B"),
                        new Tuple<int, AudioFeedType, string>(-7,flags,"Local 4A"),
                        new Tuple<int, AudioFeedType, string>(-8,flags,"Local 4B"),
                        new Tuple<int, AudioFeedType, string>(-9,flags,"Local 5A"),
                        new Tuple<int, AudioFeedType, string>(-10,flags,"Local 5B"),
                        new Tuple<int, AudioFeedType, string>(-11,flags,"Local 6A"),
                        new Tuple<int, AudioFeedType, string>(-12,flags,"Local 6B"),
                        new Tuple<int, AudioFeedType, string>(-13,flags,"Local 7A"),
                        new Tuple<int, AudioFeedType, string>(-14,flags,"Local 7B"),
                        new Tuple<int, AudioFeedType, string>(-15,flags,"Local 8A"),
                        new Tuple<int, AudioFeedType, string>(-16,flags,"Local 8B")
                    };
                }
                else if (Type == DeviceTypes.SmartAmplifier70W || Type == DeviceTypes.SmartAmplifier120W)
                {
                    // Smart amplifiers of both wattages share twelve locals, -1 to -12.
                    var flags = AudioFeedType.Analog | AudioFeedType.Bgm;
                    choices = new List<Tuple<int, AudioFeedType, string>>
                    {
                        new Tuple<int, AudioFeedType, string>(0,flags,"None..."),
                        new Tuple<int, AudioFeedType, string>(-1,flags,"Local 1"),
                        new Tuple<int, AudioFeedType, string>(-2,flags,"Local 2"),
                        new Tuple<int, AudioFeedType, string>(-3,flags,"Local 3"),
                        new Tuple<int, AudioFeedType, string>(-4,flags,"Local 4"),
                        new Tuple<int, AudioFeedType, string>(-5,flags,"Local 5"),
                        new Tuple<int, AudioFeedType, string>(-6,flags,"Local 6"),
                        new Tuple<int, AudioFeedType, string>(-7,flags,"Local 7"),
                        new Tuple<int, AudioFeedType, string>(-8,flags,"Local 8"),
                        new Tuple<int, AudioFeedType, string>(-9,flags,"Local 9"),
                        new Tuple<int, AudioFeedType, string>(-10,flags,"Local 10"),
                        new Tuple<int, AudioFeedType, string>(-11,flags,"Local 11"),
                        new Tuple<int, AudioFeedType, string>(-12,flags,"Local 12")
                    };
                }
                else if (Type == DeviceTypes.Network4AmplifierUnit || Type == DeviceTypes.EnovaDsp)
                {
                    // EnovaDsp appears here too, so its -1 to -4 locals carry Bgm in the table;
                    // only the stripping further down can clear that flag, on feeds judged to be
                    // analog inputs.
                    var flags = AudioFeedType.Analog | AudioFeedType.Bgm;
                    choices = new List<Tuple<int, AudioFeedType, string>>
                    {
                        new Tuple<int, AudioFeedType, string>(0,flags,"None..."),
                        new Tuple<int, AudioFeedType, string>(-1,flags,"Local 1"),
                        new Tuple<int, AudioFeedType, string>(-2,flags,"Local 2"),
                        new Tuple<int, AudioFeedType, string>(-3,flags,"Local 3"),
                        new Tuple<int, AudioFeedType, string>(-4,flags,"Local 4")
                    };
                }
                else if (Type == DeviceTypes.Tsw1200V3)
                {
                    var flags = AudioFeedType.Analog | AudioFeedType.Bgm;
                    choices = new List<Tuple<int, AudioFeedType, string>>
                    {
                        new Tuple<int, AudioFeedType, string>(0,flags,"None...")
                    };

                    // The loop negates i + 1, so i = 0 gives -1 labelled "Local 1" and i = 7 gives
                    // -8 "Local 8"; the Xio32Fn, PowerAmp and Xio64Fn branches repeat this with
                    // 16, 24 and 32 inputs.
                    for (int i = 0; i < 8; i++)
                        choices.Add(new Tuple<int, AudioFeedType, string>(-((i + 1)), flags, "Local " + (i + 1)));
                }
                else if (Type == DeviceTypes.Xio32Fn)
                {
                    var flags = AudioFeedType.Analog | AudioFeedType.Bgm;
                    choices = new List<Tuple<int, AudioFeedType, string>>
                    {
                        new Tuple<int, AudioFeedType, string>(0,flags,"None...")
                    };

                    for (int i = 0; i < 16; i++)
                        choices.Add(new Tuple<int, AudioFeedType, string>(-((i + 1)), flags, "Local " + (i + 1)));
                }
                else if (Type == DeviceTypes.PowerAmp)
                {
                    var flags = AudioFeedType.Analog | AudioFeedType.Bgm;
                    choices = new List<Tuple<int, AudioFeedType, string>>
                    {
                        new Tuple<int, AudioFeedType, string>(0,flags,"None...")
                    };

                    for (int i = 0; i < 24; i++)
                        choices.Add(new Tuple<int, AudioFeedType, string>(-((i + 1)), flags, "Local " + (i + 1)));
                }
                else if (Type == DeviceTypes.Xio64Fn)
                {
                    var flags = AudioFeedType.Analog | AudioFeedType.Bgm;
                    choices = new List<Tuple<int, AudioFeedType, string>>
                    {
                        new Tuple<int, AudioFeedType, string>(0,flags,"None...")
                    };

                    for (int i = 0; i < 32; i++)
                        choices.Add(new Tuple<int, AudioFeedType, string>(-((i + 1)), flags, "Local " + (i + 1)));
                }
                else if (IsDnaAmp)
                {
                    // DNA amps, and below IP speakers and Ats385, get only the "None..." entry, so
                    // any negative-index feed they hold is pruned at the end.
                    var flags = AudioFeedType.Analog | AudioFeedType.Bgm;
                    choices = new List<Tuple<int, AudioFeedType, string>>
                    {
                        new Tuple<int, AudioFeedType, string>(0,flags,"None...")
                    };

                }
                else if (IsIpSpeaker || Type == DeviceTypes.Ats385)
                {
                    var flags = AudioFeedType.Analog | AudioFeedType.Bgm;
                    choices = new List<Tuple<int, AudioFeedType, string>>
                    {
                        new Tuple<int, AudioFeedType, string>(0,flags,"None...")
                    };
                }

                // any device that should listen to the BGM index should allow for that index as a choice
                if (ListensToBgm)
                {
                    // Devices that listen to BGM but matched no branch still get a table; All
                    // returns true on an empty list, so the 0 entry is inserted there as well.
                    if (choices == null) choices = new List<Tuple<int, AudioFeedType, string>>();
                    var flags = AudioFeedType.Analog | AudioFeedType.Bgm;
                    // The 0 entry is inserted at the front only when missing, so branches that
                    // already added it get no duplicate.
                    if (choices.All(f => f.Item1 != 0))
                    {
                        choices.Insert(0, new Tuple<int, AudioFeedType, string>(0, flags, "None..."));
                    }
                }

                // A null table means the device has no local choices; nothing is added here, and
                // the final pruning then treats every negative index as outside the spec.
                if (choices != null)
                {
                    foreach (var newFeed in choices)
                    {
                        // Only missing indexes are created; a feed already at a table index keeps
                        // its FeedType and Description even if the table entry differs.
                        var oldFeed = audioFeeds.FirstOrDefault(feed => feed.DeviceIndex == newFeed.Item1);
                        if (oldFeed == null)
                        {
                            oldFeed = new AudioSource(this, newFeed.Item1, newFeed.Item2)
                            {
                                Description = newFeed.Item3
                            };
                            audioFeeds.Add(oldFeed);
                        }
                    }
                }

                //Create all analog inputs if the number of analog inputes is greater than zero
                if (NumberOfAnalogIns > 0.0)
                {
                    // Indexes 1 to NumberOfAnalogIns are filled regardless of first, and new feeds
                    // get plain Analog type. Example: NumberOfAnalogIns 3 with only index 2
                    // present adds indexes 1 and 3. A null or zero count skips this step.
                    for (int i = 0; i < NumberOfAnalogIns.Value; i++)
                    {
                        var source = audioFeeds.FirstOrDefault(f => f.DeviceIndex == (i + 1));
                        if (source == null)
                        {
                            source = new AudioSource(this, i + 1, AudioFeedType.Analog);
                            audioFeeds.Add(source);
                        }
                    }
                }


                // For enova only, analog inputs can't be BGM feeds
                // Remove the bgm flag if one has been set
                foreach (var inputInBgm in audioFeeds.Where(s => Type == DeviceTypes.EnovaDsp && IsTheAudioFeedIndexAnalogInput(s.DeviceIndex)))
                {
                    // This second EnovaDsp pass also covers feeds added after the first pass; for
                    // other types the Where yields nothing. Only item flags change, not the
                    // collection, so no ToList snapshot is needed.
                    inputInBgm.FeedType = inputInBgm.FeedType & ~AudioFeedType.Bgm;
                }

                // Remove all local audio feeds that are not part of the device spec
                foreach (var extra in audioFeeds.Where(s => s.DeviceIndex < 0 && (choices == null || choices.All(c => c.Item1 != s.DeviceIndex))).ToList())
                    audioFeeds.Remove(extra);
                

                // Before this return, feeds with negative indexes absent from the table are
                // removed, all of them when the table is null; index 0 and positive indexes are
                // untouched by that step, and ToList lets Remove run while iterating a snapshot.
                return audioFeeds;
            }
            set
            {
                // Reference equality: assigning the current collection again raises no
                // notification.
                if (audioFeeds == value) return;
                // A non-null input is copied into a new ObservableCollection, so later changes to
                // the caller's list do not reach the backing field; null is stored as null.
                audioFeeds = value != null ? new ObservableCollection<IAudioSource>(value) : null;
                // Listeners are notified only after the backing field holds the new collection.
                RaisePropertyChanged(() => AudioFeeds);
            }
        }
        /// <summary>
        /// Gets the phantom power flag
        /// </summary>
        public bool? HasPhantomPower { get { return Type == DeviceTypes.TnetPpOutbox; } }

        /// <summary>
        /// Gets whether the device listens to BGM
        /// </summary>
        public bool ListensToBgm
        {
            // The AudioFeeds getter reads this to force the 0 "None..." choice into a device's
            // local table.
            get
            {
                //backup devices cannot listen to bgm
                if (IsBackupDevice) return false;

                // Backup devices return false before any type test. Otherwise any one family flag
                // or listed Type makes this true, and a null Type fails every Type comparison
                // here.
                return IsDnaAmp || 
                       IsTitanPowerAmpUnit || 
                       IsTitanDsp || 
                       IsOutboxDerivative ||
                       Type == DeviceTypes.SmartAmplifier70W ||
                       Type == DeviceTypes.SmartAmplifier120W || 
                       Type == DeviceTypes.Network4AmplifierUnit || 
                       Type == DeviceTypes.EnovaDsp || 
                       Type == DeviceTypes.AudioGateway ||
                       Type == DeviceTypes.Microphone ||
                       Type == DeviceTypes.Tsw560 || 
                       Type == DeviceTypes.Tsw1200 || 
                       IsIpSpeaker ||
                       Type == DeviceTypes.Ats385 ||
                       Type == DeviceTypes.Dtpa ||
                       Type == DeviceTypes.TnetPpOutbox ||
                       Type == DeviceTypes.MessageReceiver;
            }
        }
    }
}
