/*
 * Holds one configurable event inside a parent system as a bindable view model: its ID,
 * description, paging-console and acknowledgement flags, image file name and the IDs of the
 * actions it owns. The action objects themselves live in the parent's ActionList. Actions resolves
 * the stored IDs against that list, and AddAction and RemoveAction keep both sides in step.
 * ParseModel and ApplyToModel copy fields between this object and Model.Event. BeginEdit snapshots
 * the object, CancelEdit restores the snapshot, and EndEdit repoints actions when the ID changed;
 * the image URL is built from FileName and the host address, and the image is downloaded
 * asynchronously on first read of ImageSource.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Helpers;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    /// <summary>
    /// Whole-object validation goes to EventValidator.ValidateEvent, on top of the per-property
    /// attributes below.
    /// </summary>
    [CustomValidation(typeof (EventValidator), "ValidateEvent")]
    public class Event : EvvofenViewModelBase, IEvent, IActionOwner, IImageOwner, IModelParser<Model.Event>
    {
        private IList<int> actionIDs;
        /// <summary>
        /// Shallow copy taken by BeginEdit; null means no edit is in progress.
        /// </summary>
        private Event beforeEdit;
        private VACSAction currentlySelectedAction;
        private string description;
        private string fileName;
        private int id;
        /// <summary>
        /// While true, the ImageSource getter starts no new download; the download callback clears
        /// it on the dispatcher after applying the bytes.
        /// </summary>
        private bool isLoading;
        private bool showOnPagingConsole;
        private bool requiresAcknowledgement;
        /// <summary>
        /// Cached image; null means not yet requested, and changing FileName clears it so the next
        /// read downloads again.
        /// </summary>
        private ImageSource imageSource;

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            // Yields nothing, so no child view models are reported to the base class.
            get { yield break; }
        }

        static Event()
        {
            // Image files are addressed under this folder on the host; for example FileName
            // "a.png" gives the path Images/a.png.
            ImageRootRelative = "Images";
        }

        public Event()
        {
            // Outside design mode this throws, so runtime code must use the constructor that takes
            // a parent system.
            if (!IsInDesignModeStatic) throw new InvalidOperationException("Only design mode");
            var vacs = new VACS();
            ParentSystem = vacs;
            ActionIDs = new List<int>();
            RequiresAcknowledgement = true;
        }

        public Event(IVacs parentSystem)
        {
            // ID is not assigned here; the ID getter allocates it lazily from the parent on first
            // read.
            ParentSystem = parentSystem;
            ActionIDs = new List<int>();
        }

        public static string ImageRootRelative { get; set; }

        /// <summary>
        /// Gets or sets the set of IDs for Actions this Event owns.
        /// By default this is the empty set, but when loaded from the View Configurator this
        /// can be set to represent the Actions this event owns created in the View Configurator.
        /// </summary>
        public IList<int> ActionIDs
        {
            get { return actionIDs; }
            set
            {
                // Compares references, so assigning the same list instance raises nothing; Actions
                // is raised too because it is computed from these IDs.
                if (ActionIDs != value)
                {
                    actionIDs = value;
                    RaisePropertyChanged(() => ActionIDs);
                    RaisePropertyChanged(() => Actions);
                }
            }
        }

        #region Image Handling

        /// <summary>
        /// The address of the DTI server this Event is hosted on
        /// </summary>
        public string HostAbsoluteAddress
        {
            // Falls back to the loopback address when there is no parent or local system, so the
            // image URLs are still well formed.
            get { return ParentSystem?.LocalSystem != null ? ParentSystem.LocalSystem.IP : IPAddress.Loopback.ToString(); }
        }

        /// <summary>
        /// Gets or sets the URI for the backing image of this Event.
        /// Does not take into account auto-detect settings in the ISG.
        /// </summary>
        public Uri ImageUri
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(FileName))
                {
                    try
                    {
                        var backSlashed = Path.Combine(ImageRootRelative, FileName);
                        var forwardSlashed = backSlashed.Replace('\\', '/');
                        // A rooted FileName such as "/a.png" makes Path.Combine drop the folder
                        // and return "/a.png"; the leading slash is stripped so the URL has a
                        // single slash after the host.
                        var rooted = string.IsNullOrWhiteSpace(forwardSlashed) || forwardSlashed.First() == '/';
                        if (rooted)
                        {
                            forwardSlashed = new string(forwardSlashed.Skip(1).ToArray());
                        }
                        var absoluteUri = "http://" + HostAbsoluteAddress + "/" + forwardSlashed;
                        var uri = new Uri(absoluteUri, UriKind.Absolute);
                        return uri;
                    }
                    catch
                    {
                        // Any failure building the path or Uri, such as invalid path characters or
                        // a malformed host, yields null instead of an exception to bindings.
                        return null;
                    }
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    fileName = value.ToString().Split(new[] { '/', '\\' }).Last();
                }
            }
        }

        /// <summary>
        /// Same path as ImageUri but with the https scheme; this is the address ImageSource
        /// downloads from.
        /// </summary>
        public Uri ClientUri
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(FileName))
                {
                    try
                    {
                        var backSlashed = Path.Combine(ImageRootRelative, FileName);
                        var forwardSlashed = backSlashed.Replace('\\', '/');
                        var rooted = string.IsNullOrWhiteSpace(forwardSlashed) || forwardSlashed.First() == '/';
                        if (rooted)
                        {
                            forwardSlashed = new string(forwardSlashed.Skip(1).ToArray());
                        }
                        var absoluteUri = "https://" + HostAbsoluteAddress + "/" + forwardSlashed;
                        var uri = new Uri(absoluteUri, UriKind.Absolute);
                        return uri;
                    }
                    catch
                    {
                        return null;
                    }
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    // Unlike ImageUri's setter, this goes through FileName, so notifications fire
                    // and the cached image is dropped.
                    FileName = value.ToString().Split(new[] { '/', '\\' }).Last();
                }
            }
        }

        #endregion

        [Key]
        [UniqueInOwner("ParentSystem", new[] { "Events" })]
        public int ID
        {
            get
            {
                // Zero means unassigned, so the next free ID is taken from the parent on first
                // read.
                if (id == 0)
                {
                    // Setting -1 first means any read of ID made during NextEventID returns -1
                    // instead of entering this branch again.
                    id = -1;
                    id = ParentSystem.NextEventID();
                }
                return id;
            }
            set
            {
                if (id != value)
                {
                    id = value;
                    RaisePropertyChanged(() => ID);
                    // Colour and display string are raised too, since both are derived from ID.
                    RaisePropertyChanged(() => DefaultShortIdentifierColor);
                    RaisePropertyChanged(() => DisplayString);
                }
            }
        }

        public string Description
        {
            // Null is normalised to an empty string on first read.
            get { return description ?? (description = string.Empty); }
            set
            {
                // No equality check, so every assignment raises, including DefaultShortIdentifier,
                // which depends on the description's words.
                description = value;
                RaisePropertyChanged(() => Description);
                RaisePropertyChanged(() => DefaultShortIdentifierColor);
                RaisePropertyChanged(() => DefaultShortIdentifier);
                RaisePropertyChanged(() => DisplayString);
            }
        }

        public bool ShowOnPagingConsole
        {
            get { return showOnPagingConsole; }
            set
            {
                if (showOnPagingConsole != value)
                {
                    showOnPagingConsole = value;
                    RaisePropertyChanged(() => ShowOnPagingConsole);
                }
            }
        }

        public bool RequiresAcknowledgement
        {
            get { return requiresAcknowledgement; }
            set
            {
                if (requiresAcknowledgement != value)
                {
                    requiresAcknowledgement = value;
                    RaisePropertyChanged(() => RequiresAcknowledgement);
                }
            }
        }

        public VACSAction CurrentlySelectedAction
        {
            get { return currentlySelectedAction; }
            set
            {
                currentlySelectedAction = value;
                RaisePropertyChanged(() => CurrentlySelectedAction);
            }
        }

        public void BuildActionSlots()
        {
        }

        [AllValid]
        [Display(ResourceType = typeof (ApplicationStrings), Name = "Actions")]
        public IEnumerable<VACSAction> Actions
        {
            get
            {
                if (ParentSystem != null && ActionIDs != null)
                {
                    // IDs with no matching action in the parent are skipped, so Actions can be
                    // shorter than ActionIDs; without a parent or an ID list the sequence is
                    // empty, and it is re-evaluated on each enumeration.
                    foreach (var a in ActionIDs.Select(GetAction).Where(evt => evt != null))
                    {
                        yield return a;
                    }
                }
            }
        }

        public void AddAction(VACSAction action)
        {
            // An ID already in the list is not added twice.
            if (!ActionIDs.Contains(action.ID))
            {
                ActionIDs.Add(action.ID);
            }
            // Without a parent only the ID is recorded; with one, the action is reparented and
            // registered with the parent unless it is already in ActionList.
            if (ParentSystem != null)
            {
                action.SetParent(this);
                if (!ParentSystem.ActionList.Contains(action))
                {
                    ParentSystem.AddAction(action);
                }
            }
            RaisePropertyChanged(() => Actions);
        }

        public void RemoveAction(VACSAction action)
        {
            // Removes the ID and, when a parent exists and holds the action, passes the action to
            // the parent's RemoveAction as well.
            if (ActionIDs.Contains(action.ID))
            {
                ActionIDs.Remove(action.ID);
            }
            if (ParentSystem != null)
            {
                if (ParentSystem.ActionList.Contains(action))
                {
                    ParentSystem.RemoveAction(action);
                }
            }
            RaisePropertyChanged(() => Actions);
        }

        public IVacs ParentSystem { get; }

        public override string DisplayString
        {
            get
            {
                // ID 7 with description "Fire alarm" gives "7 - Fire alarm"; with an empty
                // description just "7".
                if (string.IsNullOrEmpty(Description))
                {
                    return ID.ToString();
                }
                return ID.ToString() + " - " + Description;
            }
        }

        public override void BeginEdit()
        {
            base.BeginEdit();
            // Only the first BeginEdit takes the snapshot, so repeated calls keep the state from
            // before the first one. MemberwiseClone is shallow, so the snapshot shares the
            // ActionIDs list instance, and CancelEdit does not restore that list.
            if (beforeEdit == null)
            {
                beforeEdit = MemberwiseClone() as Event;
            }
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            if (beforeEdit != null)
            {
                // Restores through the property setters so change notifications fire; the snapshot
                // is cleared afterwards whether or not one existed.
                Description = beforeEdit.Description;
                ID = beforeEdit.ID;
                ShowOnPagingConsole = beforeEdit.ShowOnPagingConsole;
                RequiresAcknowledgement = beforeEdit.RequiresAcknowledgement;
                FileName = beforeEdit.FileName;
            }
            beforeEdit = null;
        }

        public override void EndEdit()
        {
            base.EndEdit();
            if (beforeEdit != null)
            {
                // If the edit changed the ID, every action in the parent whose EventID still holds
                // the old ID is pointed at the new one, keeping the action-to-event link intact.
                if (beforeEdit.ID != ID)
                {
                    if (ParentSystem?.ActionList != null)
                    {
                        foreach (VACSAction action in ParentSystem.ActionList.Where(a => a.EventID == beforeEdit.ID))
                        {
                            action.EventID = ID;
                        }
                    }
                }
            }
            beforeEdit = null;
        }

        public string FileName
        {
            get { return fileName; }
            set
            {
                if (fileName != value)
                {
                    fileName = value;
                    RaisePropertyChanged(() => FileName);
                    RaisePropertyChanged(() => ImageUri);
                    // Dropping the cached image before raising ImageSource makes bound views read
                    // the getter again, which starts a download for the new file.
                    imageSource = null;
                    RaisePropertyChanged(() => ImageSource);
                }
            }
        }

        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                RaisePropertyChanged(() => IsLoading);
                // Raising ImageSource lets bindings re-read the image once the flag is cleared.
                RaisePropertyChanged(() => ImageSource);
            }
        }

        /// <summary>
        /// Parses the Model into the View Model.
        /// </summary>
        /// <param name="model">The model to parse.</param>
        public void ParseModel(Model.Event model)
        {
            Description = model.Description;
            // A null ActionIDs in the model keeps the current list.
            if (model.ActionIDs != null)
                ActionIDs = model.ActionIDs;
            FileName = model.FileName;
            // A nonzero model ID prevents the lazy allocation in the ID getter; a model ID of zero
            // still triggers it on the next read.
            ID = model.ID;
            ShowOnPagingConsole = model.ShowOnPagingConsole;
            RequiresAcknowledgement = model.RequiresAcknowledgement;
        }

        /// <summary>
        /// Applies the View Model to the Model.
        /// </summary>
        /// <param name="model">The model to update.</param>
        public void ApplyToModel(Model.Event model)
        {
            model.Description = Description;
            if (ActionIDs != null)
                model.ActionIDs = ActionIDs.ToList();
            model.FileName = FileName;
            // Reading ID here allocates one from the parent if it is still zero.
            model.ID = ID;
            model.ShowOnPagingConsole = ShowOnPagingConsole;
            model.RequiresAcknowledgement = RequiresAcknowledgement;
        }

        public ImageSource ImageSource
        {
            get
            {
                try
                {
                    // A download starts only when nothing is cached, a file name exists and no
                    // load is flagged. The empty BitmapImage is cached at once, so later reads
                    // return it instead of starting another request.
                    if (imageSource == null && !string.IsNullOrWhiteSpace(FileName) && !IsLoading)
                    {
                        // WPF's BitmapImage has no ImageOpened/ImageFailed: the download callback
                        // calls the two handlers after SetSource.
                        imageSource = new BitmapImage();
                        var request = WebRequest.CreateHttp(ClientUri);
                        request.BeginGetResponse(request_GetResponseStreamCallback, request);
                    }
                    return imageSource;
                }
                catch
                {
                    // Any exception while starting the request returns null from this read.
                    return null;
                }
            }
            set { imageSource = value; }
        }

        private void request_GetResponseStreamCallback(IAsyncResult ar)
        {
            var request = ar.AsyncState as HttpWebRequest;
            try
            {
                if (request != null)
                {
                    // EndGetResponse completes the request started by the ImageSource getter; this
                    // callback is not guaranteed to run on the UI thread.
                    var webResponse = request.EndGetResponse(ar);
                    if (webResponse != null)
                    {
                        using (var stream = webResponse.GetResponseStream())
                        {
                            // The whole body is copied into memory and rewound because the
                            // response stream is disposed when the using block ends, while
                            // decoding happens later on the dispatcher.
                            var ms = new MemoryStream();
                            stream.CopyTo(ms);
                            ms.Position = 0;
                            // SetSource and the handlers run on the dispatcher; success raises
                            // ImageSource, a decode failure reports the file name, and either way
                            // IsLoading is cleared.
                            Deployment.Current.Dispatcher.BeginInvoke(() =>
                            {
                                try { (imageSource as BitmapImage)?.SetSource(ms); imageSource_ImageOpened(imageSource, null); }
                                catch (Exception) { imageSource_ImageFailed(imageSource, null); }
                                IsLoading = false;
                            });
                        }
                    }
                    else
                    {
                        Messages.SendError("Problem downloading file: " + request.RequestUri);
                    }
                }
            }
            catch (Exception ex)
            {
                if (request != null)
                {
                    var lastEx = ex;
                    while (ex.InnerException != null)
                        ex = ex.InnerException;
                    // Errors are reported through Messages.SendError with the request URI, message
                    // and stack trace instead of being rethrown from the callback.
                    Messages.SendError(string.Format("Error getting image file: {0}\n{1}\n{2}", request.RequestUri,
                                                     lastEx.Message, lastEx.StackTrace));
                }
            }
        }

        private void imageSource_ImageOpened(object sender, RoutedEventArgs e)
        {
            RaisePropertyChanged(() => ImageSource);
        }

        private void imageSource_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            // Reports only when a file name is set, so clearing FileName during a download
            // produces no error.
            if (!string.IsNullOrWhiteSpace(FileName))
            {
                Messages.SendError("Problem opening file: " + FileName);
                RaisePropertyChanged(() => ImageSource);
            }
        }

        #region IEvent Members

        /// <summary>
        /// Returns a reasonable unique-ish string of the first character of this EventIDNoEvt's description.
        /// </summary>
        public string DefaultShortIdentifier
        {
            get
            {
                // Collects the space-separated words of every event's description in the parent,
                // this one's included, so each of this event's own words counts at least once.
                List<string> tokenizedDescription =
                    (ParentSystem.Events.SelectMany(e => (e.Description ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).ToList());
                List<string> candidate = (Description ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                int minCount = int.MaxValue; //The settled upon value
                string sTok = candidate.FirstOrDefault();
                string winningCandidate = sTok;
                // Keeps the first word of this description with the lowest case-insensitive count
                // across all events. For descriptions "Fire Alarm" and "Fire Drill", Fire counts 2
                // and Alarm 1, so "Fire Alarm" yields A.
                while (sTok != null)
                {
                    // Removing the current word before the next FirstOrDefault walks the list
                    // front to back; a repeated word is simply evaluated again.
                    candidate.Remove(sTok);
                    int count =
                        tokenizedDescription.Count(t => String.Compare(sTok, t, StringComparison.InvariantCultureIgnoreCase) == 0);
                    // Strict less-than keeps the earliest word on ties.
                    if (count < minCount)
                    {
                        minCount = count;
                        winningCandidate = sTok;
                    }
                    sTok = candidate.FirstOrDefault();
                }
                // An empty or null description leaves winningCandidate null, giving "?".
                return (winningCandidate != null &&
                        winningCandidate.Any() && winningCandidate.First().ToString() != string.Empty)
                           ? winningCandidate.First().ToString()
                           : "?";
            }
        }

        /// <summary>
        /// Returns a color derived from this Event's display string.
        /// </summary>
        public Brush DefaultShortIdentifierColor
        {
            get
            {
                // The hue comes from the display string's hash, so the colour changes whenever ID
                // or description does; saturation and value are fixed at .5.
                int hash = DisplayString.GetHashCode();
                Color c = ColorHelper.HsvToRgb(hash%360, .5, .5);
                var brush = new SolidColorBrush(c);
                return brush;
            }
        }

        #endregion

        private VACSAction GetAction(int actionId)
        {
            // Linear search of the parent's ActionList; returns null when no action has that ID,
            // and Actions filters that out.
            return ParentSystem.ActionList.FirstOrDefault(a => a.ID == actionId);
        }
    }
}
