/*
 * Exposes the system's template, image, language and voice collections through getters that fill
 * in defaults on read, and provides a family of helpers that compute the next free identifier or
 * code for each kind of configured item. Setters copy incoming lists into new ObservableCollection
 * instances and raise change notifications. Most ID helpers take the highest existing ID and add
 * one. NextActionID, NextPromptEntryCode, NextEntryCode, NextAnnouncementClassID and
 * NextZoneNumber instead search for the lowest free value. ChangeLocalSystemIpAddress rewrites one
 * address wherever it appears in the local system and SIP settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates;
using Evvofen.ObvoRa.Model;
using System.Linq.Expressions;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch;
using Evvofen.ObvoRa.Types;
using System.ComponentModel;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.GUI.Tools;
using System.Net;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public partial class VACS : EvvofenViewModelBase, Interfaces.IVacs, IToneTemplateOwner, IActionOwner
    {
        /// <summary>
        /// Every read rewrites the backing collection. It ensures IDs 1 through 8 exist, trims IDs
        /// outside 300–399 back down to eight, and drops the safe-alert category. For example, with
        /// IDs 1–9 and 305, the count outside the range is 9, so ID 9 is removed and 305 stays.
        /// </summary>
        public IList<IAlertImageCategory> AlertImageCategories
        {
            get
            {
                for (int i = 1; i <= 8; i++)
                {
                    var existing = _alertImageCategories.FirstOrDefault(aic => aic.ID == i);
                    if (existing == null)
                    {
                        existing = new AlertImageCategory(this) { ID = i, Name = "Visual Alert Slot " + i.ToString() };
                        // Inserting at i - 1 puts a missing slot where it would be in ID order,
                        // because slots 1 to i-1 were already ensured on earlier passes.
                        _alertImageCategories.Insert(i - 1, existing);
                    }
                }
                while (_alertImageCategories.Count(aic => aic.ID < 300 || aic.ID > 399) > 8)
                    _alertImageCategories.Remove(_alertImageCategories.Last(aic => aic.ID < 300 || aic.ID > 399));
                var prebuilt = _alertImageCategories.FirstOrDefault(aic => aic.ID == AlertImageCategory.SafeAlertCategoryId);
                if (prebuilt != null)
                    _alertImageCategories.Remove(prebuilt);
                return _alertImageCategories;
            }
            set
            {
                if (_alertImageCategories != value)
                {
                    // The setter compares by reference, so assigning the same instance does
                    // nothing. Any other list is copied, which means later changes to the caller's
                    // list are not seen here. Null is stored as null.
                    _alertImageCategories = value == null ? null : new ObservableCollection<IAlertImageCategory>(value);
                    RaisePropertyChanged(() => AlertImageCategories);
                }
            }
        }
        public IList<IAlertImage> AlertImages
        {
            get
            {
                // Assigning through the setter rather than the field gives an empty collection and
                // raises the change notification on the first read.
                if (_alertImages == null)
                    AlertImages = new List<IAlertImage>();
                return _alertImages; 
            }
            set
            {
                if (_alertImages != value)
                {
                    _alertImages = value == null ? null : new ObservableCollection<IAlertImage>(value);
                    RaisePropertyChanged(() => AlertImages);
                }
            }
        }

        public IList<ITelephoneTemplate> TelephoneTemplates
        {
            get { return _telephoneTemplates; }
            set
            {
                if (_telephoneTemplates != value)
                {
                    _telephoneTemplates = value == null ? null : new ObservableCollection<ITelephoneTemplate>(value);
                    RaisePropertyChanged(() => TelephoneTemplates);
                }
            }
        }

        public IList<IMic528Template> MicTemplates528
        {
            get 
            { 
                // An empty list always gets one default template, so callers such as
                // NextTemplateID never see zero templates.
                if (!_micTemplates528.Any())
                {
                    var newTemplate528 = new Mic528Template(this)
                    {
                        DefaultButtonColor = Mic528Colors.GetColor(41),
                        DefaultTextColor = Mic528Colors.GetColor(69),
                        Description = "Default Mic Template",
                        IsLoaded = true
                    };
                    var logoutButton = new Mic528Button(newTemplate528) { Caption1 = "Logout", IsLogout = true };
                    newTemplate528.ButtonList.Add(logoutButton);
                    // The logout button's colours are copied from the template defaults set in the
                    // initializer just above, so they match the template.
                    logoutButton.BackgroundColor = newTemplate528.DefaultButtonColor;
                    logoutButton.TextColor = newTemplate528.DefaultTextColor;
                    _micTemplates528.Add(newTemplate528);
                }
                return _micTemplates528; 
            }
            set
            {
                if (_micTemplates528 != value)
                {
                    _micTemplates528 = value == null ? null : new ObservableCollection<IMic528Template>(value);
                    RaisePropertyChanged(() => MicTemplates528);
                }
            }
        }

        public IList<ITouchMicTemplate> TouchMicTemplates
        {
            get 
            {
                // The placeholder template keeps the list non-empty; NextTouchMicTemplateID
                // depends on this, because Max throws on an empty sequence.
                if (_touchMicTemplates.Count == 0)
                    _touchMicTemplates.Add(new TouchMicTemplate(this) { Name = "Empty Mic Template" });
                return _touchMicTemplates; 
            }
            set
            {
                if (_touchMicTemplates != value)
                {
                    _touchMicTemplates = value == null ? null : new ObservableCollection<ITouchMicTemplate>(value);
                    RaisePropertyChanged(() => TouchMicTemplates);
                }
            }
        }

        public IList<ILanguageEntry> Languages
        {
            get { return _languages; }
            set
            {
                if (_languages != value)
                {
                    _languages = value == null ? null : new ObservableCollection<ILanguageEntry>(value);
                    RaisePropertyChanged(() => Languages);
                }
            }
        }

        public IList<Tuple<Genders, string, string>> GenderLanguagePairs
        {
            get
            {
                // Pairs are added from every TTS voice that has both a gender and a language, then
                // any that HasNoMatchingTtsVoice matches are removed below.
                foreach (var tts in from t in LocalSystem.TtsVoices where t.Gender != null && t.Language != null select t)
                {
                    // Tuple compares its items by value, so Contains catches a pair already added
                    // on an earlier read. The nullable Gender cast cannot fail because the query
                    // filters out null genders.
                    var pair = new Tuple<Genders, string, string>((Genders) tts.Gender, tts.LanguageCode, tts.Language?.LangDescription + " " + tts.Gender.ToString());
                    if (!_genderLanguagePairs.Contains(pair))
                        _genderLanguagePairs.Add(pair);
                }
                
                // Check for defaults that don't have a tts voice extra -- typically gender = ANY
                // Remove them from the collection if they are there
                var removeCollection = new List<Tuple<Genders, string, string>>(from g in _genderLanguagePairs where HasNoMatchingTtsVoice(g) select g);
                foreach (var p in removeCollection)
                    _genderLanguagePairs.Remove(p);
                return _genderLanguagePairs; 
            }
        }
        public override string DisplayString
        {
            // Falls back to "Unknown" while no local system is set.
            get { return LocalSystem != null ? LocalSystem.DisplayString : "Unknown"; }
        }

        #region IActionOwner
        /// <summary>
        /// Both explicit ParentSystem implementations return this instance, so actions and tone
        /// templates resolve their owner to this VACS.
        /// </summary>
        IVacs IActionOwner.ParentSystem
        {
            get { return this; }
        }
        #endregion
        
        /// <summary>
        /// Gaps are not reused: IDs 1, 2 and 5 give 6, and an empty list gives 1.
        /// </summary>
        public int GetNextToneTemplateID()
        {
            var ndx = 0;

            foreach (var template in ToneScheduleTemplates)
                if (template.ID > ndx)
                    ndx = template.ID;
            return ndx + 1;
        }

        #region IToneTemplateOwner
        IVacs IToneTemplateOwner.ParentSystem
        {
            get { return this; }
        }
        #endregion

        /// <summary>
        /// Either argument may be null, but a non-null value that does not parse as an IP address
        /// makes the method return with nothing changed. Fields are replaced only when their text
        /// equals oldIpAddress exactly, so the same address written differently is not matched.
        /// </summary>
        public void ChangeLocalSystemIpAddress(string oldIpAddress, string newIpAddress)
        {

            IPAddress dummy;
            if (oldIpAddress != null
                && !IPAddress.TryParse(oldIpAddress, out dummy))
                return;

            if (newIpAddress != null
                && !IPAddress.TryParse(newIpAddress, out dummy))
                return;

            if (LocalSystem != null)
                if (LocalSystem.IP == oldIpAddress)
                    LocalSystem.IP = newIpAddress;

            if (SipConfiguration != null)
            {
                if (SipConfiguration.Proxy.HostName == oldIpAddress)
                    SipConfiguration.Proxy.HostName = newIpAddress;
                if (SipConfiguration.LocalSipIpAddress == oldIpAddress)
                    SipConfiguration.LocalSipIpAddress = newIpAddress;
            
                if (SipConfiguration.TrunkConfiguration != null)
                {
                    if (SipConfiguration.TrunkConfiguration.Outbound != null)
                        if (SipConfiguration.TrunkConfiguration.Outbound.OutboundProxy.HostName == oldIpAddress)
                            SipConfiguration.TrunkConfiguration.Outbound.OutboundProxy.HostName = newIpAddress;
           
                    if (SipConfiguration.TrunkConfiguration.Inbound != null)
                    {
                        if (SipConfiguration.TrunkConfiguration.Inbound.RtpIpAddress == oldIpAddress)
                            SipConfiguration.TrunkConfiguration.Inbound.RtpIpAddress = newIpAddress;
                        if (SipConfiguration.TrunkConfiguration.Inbound.Sip.HostName == oldIpAddress)
                            SipConfiguration.TrunkConfiguration.Inbound.Sip.HostName = newIpAddress;
                    }
                }
            }
        }

        public int NextPasswordID()
        {
            var ndx = 0;

            foreach (var password in MicPasswordList)
                if (password.ID > ndx)
                    ndx = password.ID;
            return ndx + 1;
        }
        public int NextTouchMicTemplateID()
        {
            // Reading TouchMicTemplates guarantees at least one entry, so Max always has a value
            // here.
            return TouchMicTemplates.Max(t => t.ID) + 1;
        }
        public int NextGroupID()
        {
            var ndx = 0;

            foreach (var group in GroupList)
                if (group.ID > ndx)
                    ndx = group.ID;
            return ndx + 1;
        }
        public int NextSIPExtensionID()
        {
            var ndx = 0;
            // Only devices implementing ISipExtensionOwner are scanned, and extensions whose ID
            // has no value are skipped.
            foreach (var extOwner in DeviceList.OfType<ISipExtensionOwner>())
                foreach (var ext in extOwner.SIPExtensions)
                    if ((ext.ID.HasValue) && ((ext.ID.Value > ndx))) ndx = ext.ID.Value;
            return ndx + 1;
        }
        public int NextEmailListID()
        {
            int ndx = 0;
            foreach (IEmailList e in EmailLists)
                if (e.ID > ndx) ndx = e.ID;
            return ndx + 1;
        }
        public int NextEventID()
        {
            int ndx = 0;
            foreach (IEvent e in Events)
                if (e.ID > ndx) ndx = e.ID;
            return ndx + 1;
        }
        public int NextGlobalActionID()
        {
            // Concatenating 0 gives Max a value when there are no global actions, so the result is
            // then 1.
            return GlobalActions.Select(g => g.ID).Concat(new[] { 0 }).Max() + 1;
        }
        /// <summary>
        /// Unlike the max-plus-one helpers, this reuses the lowest gap: IDs 1, 2 and 4 give 3. The
        /// list snapshot is scanned once per candidate, so the cost grows with the square of the
        /// action count. The result is 0 only if every value below int.MaxValue is taken.
        /// </summary>
        public int NextActionID() 
        {
            var actions = ActionList.ToList();
            for (var i = 1; i < int.MaxValue; i++ )
                if (actions.All(action => action.ID != i))
                    return i;
            return 0;
        }
        public int NextScheduledActionID() 
        {
            var ndx = 0;
            foreach (var a in ScheduledActions)
                if (a.ID > ndx) ndx = a.ID;
            return ndx + 1;
        }
        /// <summary>
        /// Reading AlertImageCategories runs that getter's rewriting first, which already drops the
        /// safe-alert category; the skip here keeps its ID out of the maximum regardless. Slots 1–8
        /// give 9, but a category with ID 305 gives 306.
        /// </summary>
        public int NextAlertImageCategoryID()
        {
            var ndx = 0;
            foreach (var a in AlertImageCategories)
            {
                if (a.ID == AlertImageCategory.SafeAlertCategoryId)
                    continue;
                if (a.ID > ndx)
                    ndx = a.ID;
            }
            return ndx + 1;
        }

        public int NextImageID()
        {
            var ndx = 0;
            foreach (var a in AlertImages)
                if (a.ID > ndx)
                    ndx = a.ID;
            return ndx + 1;
        }

        /// <summary>
        /// Returns the first code in 1701–1800 inclusive that is not already used, or 0 when all
        /// 100 are taken.
        /// </summary>
        public int NextPromptEntryCode()
        {
            for (var entryCode = 1701; entryCode <= 1800; entryCode++)
                if (!EntryCodeExists(entryCode))
                    return entryCode;
            return 0;
        }

        public ushort NextZoneGroupID()
        {
            ushort ndx = 0;
            foreach (var g in ZoneGroups)
            {
                // IDs in ZoneGroup.SpecialIDs are ignored, so they never raise the next number.
                if (ZoneGroup.SpecialIDs.Contains(g.ID))
                    continue;

                if (g.ID > ndx)
                    ndx = g.ID;
            }
            // The sum is computed as int and then cast, so a maximum of 65535 wraps to 0.
            return (ushort)(ndx + 1);
        }

        /// <summary>
        /// Finds the first start number above startNumber whose block of maxZones consecutive
        /// numbers is entirely unused. For example, with startNumber 0, maxZones 4 and existing
        /// zones 1, 2 and 7, candidates 1 and 2 collide, and 3 (block 3–6) is returned.
        /// </summary>
        public int NextZoneNumber(int startNumber, int maxZones, IDevice disregardDevice = null)
        {
            var existing = DeviceList.OfType<IZoneOwner>()
                           .Where(device => device != disregardDevice) // ! reference equality, not ID
                           .SelectMany(device => device.Zones)
                           .Select(existingZone => existingZone.ZoneNumber).ToList();

            for (var strawZone = startNumber + 1; strawZone < int.MaxValue; strawZone++)
            {
                var maxZone = strawZone + maxZones - 1;
                if (!existing.Any(e => e >= strawZone && e <= maxZone))
                    return strawZone;
            }
            return existing.Max() + 1;
        }

        /// <summary>
        /// Reading MicTemplates528 may create the default template, so this never scans an empty
        /// list.
        /// </summary>
        public int NextTemplateID()
        {
            var ndx = 0;

            foreach (var template in MicTemplates528)
                if (template.ID > ndx)
                    ndx = template.ID;
            return ndx + 1;
        }

        public int NextTelephoneTemplateID()
        {
            var ndx = 0;
            // Reads the backing field directly, so no getter side effects run, and a null list
            // gives 1.
            if (_telephoneTemplates != null)
            {
                // The Where lambda captures ndx and is evaluated lazily, so each item is tested
                // against the current maximum. IDs 3, 1 and 5 set ndx to 3 and then 5, giving 6.
                foreach (var template in _telephoneTemplates.Where(t => t.ID > ndx))
                    ndx = template.ID;
            }
            return ndx + 1;
        }

        /// <summary>
        /// Ranges are searched in list order and the first unused code wins. If there are no ranges
        /// or every code is taken, the result is 1.
        /// </summary>
        public int NextEntryCode()
        {
            foreach (var rng in EntryCodeRanges)
            {
                for (var entryCode = rng.EntryCodeStart; entryCode <= rng.EntryCodeEnd; entryCode++)
                    if (!EntryCodeExists(entryCode))
                        return entryCode;
            }
            return 1;
        }

        /// <summary>
        /// Finds the lowest ID from 1 to 254 not held by any class other than ignoreClass, so a
        /// class being edited can keep its own ID. The loop stops before 255, and the method falls
        /// back to 1 when all IDs are taken.
        /// </summary>
        public byte NextAnnouncementClassID(IAnnouncementClass ignoreClass)
        {
            for (byte classID = 1; classID < byte.MaxValue; classID = (byte)(classID + 1))
                if (_announcementClasses.Count(class_ => class_ != ignoreClass && class_.ID == classID) == 0)
                    return classID;

            return (1);
        }
        /// <summary>
        /// Gaps left by removed devices are not reused; the result is always one above the current
        /// highest device ID.
        /// </summary>
        public int NextDeviceID()
        {
            var ndx = 0;

            foreach (var device in DeviceList)
                if (device.ID > ndx)
                    ndx = device.ID;
            return ndx + 1;
        }
    }
}
