/*
 * A configuration view model for an alert image that holds an ID, an optional category, a
 * description and a file name, and builds HTTP and HTTPS addresses for the image from the parent
 * system's local IP or the loopback address. Reading ImageSource starts an asynchronous web
 * request to ClientUri. The callback copies the response into memory and, on the dispatcher, feeds
 * it to the cached BitmapImage and raises change notifications. BeginEdit keeps a shallow clone
 * that CancelEdit copies back through the setters. ParseModel and ApplyToModel copy values to and
 * from the data model.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Resources;
using ImageTools.IO.Png;
using System.IO;
using System.Windows.Media.Imaging;
using System.Net;
using System.Windows;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Interfaces;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using System.Windows.Media;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    /// <summary>
    /// Validation of the whole object is delegated to AlertImageValidator.ValidateImage.
    /// </summary>
    [CustomValidation(typeof(AlertImageValidator), "ValidateImage")]
    public class AlertImage : EvvofenViewModelBase, IAlertImage, IImageOwner, IModelParser<ObvoRa.Model.AlertImage>
    {
        /// <summary>
        /// -1 means no ID has been assigned yet; the ID getter allocates one on first read.
        /// </summary>
        private int id = -1;
        private string description = string.Empty;
        private string fileName = string.Empty;
        private int? categoryID = null;
        private bool isLoading = false;

        public AlertImage(IVacs parentSystem)
        {
            ParentSystem = parentSystem;
        }

        /// <summary>
        /// Snapshot from the first BeginEdit of an edit; null when no edit is open, so nested
        /// BeginEdit calls keep the oldest values.
        /// </summary>
        private AlertImage beforeEdit = null;
        public override void BeginEdit()
        {
            base.BeginEdit();

            if (beforeEdit == null)
            {
                beforeEdit = this.Clone();
            }
        }

        public override void CancelEdit()
        {
            base.CancelEdit();

            if (beforeEdit != null)
            {
                // Values are restored through the setters so bindings are notified; ID is not
                // restored, and FileName clears the cached image only if it actually differs.
                CategoryID = beforeEdit.CategoryID;
                IsLoading = beforeEdit.IsLoading;
                Description = beforeEdit.Description;
                FileName = beforeEdit.FileName;
            }
            // Cleared so the next BeginEdit takes a fresh snapshot.
            beforeEdit = null;
        }

        public override void EndEdit()
        {
            base.EndEdit();
            beforeEdit = null;
        }

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        public int ID
        {
            get
            {
                if( id == -1 )
                {
                    // -2 is stored first, so if NextImageID reads this image's ID it gets -2
                    // instead of recursing; the first read needs ParentSystem to be non-null.
                    id = -2;
                    id = ParentSystem.NextImageID();
                }
                return id;
            }
            set 
            { 
                id = value; 
                RaisePropertyChanged(() => ID); 
            }
        }

        public IAlertImageCategory Category
        {
            get 
            {
                // Resolved on every read from the parent's category list; null when there is no
                // category ID, no parent, or no category with that ID.
                if( categoryID.HasValue )
                {
                    if( ParentSystem != null )
                    {
                        return ParentSystem.AlertImageCategories.FirstOrDefault(c => c.ID == categoryID.Value);
                    }
                }
                return null;
            }
            set 
            {
                // Only the ID is stored, so the object returned later is whatever the parent list
                // holds for that ID.
                if (value != null)
                    CategoryID = value.ID;
                else CategoryID = null;
            }
        }

        public int? CategoryID
        {
            get { return categoryID; }
            set 
            { 
                categoryID = value;
                RaisePropertyChanged(() => CategoryID);
                // Category is derived from CategoryID, so both are announced.
                RaisePropertyChanged(() => Category);
            }
        }

        public string Description
        {
            // A null assignment is turned into an empty string on the next read.
            get { return description ?? (description = string.Empty); }
            set 
            { 
                description = value; 
                RaisePropertyChanged(() => Description);
                RaisePropertyChanged(() => DisplayString);
            }
        }

        public string FileName
        {
            get { return fileName; }
            set
            {
                // Runs only on a real change; clearing the cache makes the next ImageSource read
                // start a download for the new file.
                if (fileName != value)
                {
                    fileName = value;
                    RaisePropertyChanged(() => FileName);
                    RaisePropertyChanged(() => ImageUri);
                    ImageSource = null;
                    RaisePropertyChanged(() => ImageSource);
                }
            }
        }

        public string HostAbsoluteAddress
        {
            get
            {
                if (ParentSystem?.LocalSystem != null)
                {
                    return ParentSystem.LocalSystem.IP;
                }
                else return IPAddress.Loopback.ToString();
            }
        }

        public static string ImageRootRelative { get; set; }

        static AlertImage()
        {
            ImageRootRelative = "Images";
            WebAppRelativeRoot = "/SMC/";
        }

        public static string WebAppRelativeRoot { get; set; }

        /// <summary>
        /// Gets the URI for images loaded by the client.
        /// </summary>
        public Uri ImageUri
        {
            get
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(FileName))
                    {
                        var uriPath = Path.Combine("ClientImages", FileName);
                        var relativePath = uriPath.Replace('\\', '/');
                        // Remove any leading / before appending to URI string. Prevents parse errors.
                        if (relativePath.First() == '/') relativePath = new string(relativePath.Skip(1).ToArray());
                        var absoluteUriString = "http://" + HostAbsoluteAddress + "/" + relativePath;
                        return new Uri(absoluteUriString, UriKind.Absolute);
                    }
                }
                catch { }
                // Reached for a blank FileName or when building the URI throws.
                return null;
            }
        }
        /// <summary>
        /// The absolute uri path of this image from the client's perspective in webapp SMC
        /// </summary>
        public Uri ClientUri
        {
            get
            {
                try
                {
                    var uriPath = Path.Combine(WebAppRelativeRoot, "Images", FileName);
                    var relativePath = uriPath.Replace('\\', '/');
                    // Remove any leading / before appending to URI string. Prevents parse errors.
                    if (relativePath.First() == '/') relativePath = new string(relativePath.Skip(1).ToArray());
                    var absoluteUriString = "https://" + HostAbsoluteAddress + "/" + relativePath;
                    return new Uri(absoluteUriString, UriKind.Absolute);
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                if (value != null)
                {
                    // Keeps only the text after the last '/' or '\'; it writes the field directly,
                    // so no notification is raised and the cached image is kept.
                    fileName = value.ToString().Split('/', '\\').Last();
                }
            }
        }

        public override string DisplayString
        {
            get 
            {
                // Falls back to "#  " plus the ID, which may allocate an ID.
                if (string.IsNullOrWhiteSpace(Description))
                    return "#  " + ID.ToString();
                else return Description;
            }
        }

        /// <summary>
        /// Cached image; null until a download is started or after FileName changes.
        /// </summary>
        private ImageSource imageSource = null;
        public ImageSource ImageSource
        {
            get
            {
                try
                {
                    // A download starts only when nothing is cached, a file name is set and
                    // IsLoading is false; an empty BitmapImage is returned at once and filled in
                    // later by the callback. If building or starting the request throws, this read
                    // returns null.
                    if (imageSource == null && !string.IsNullOrWhiteSpace(FileName) && IsLoading == false)
                    {
                        // WPF's BitmapImage has no ImageOpened/ImageFailed: the download callback
                        // calls the two handlers after SetSource.
                        imageSource = new BitmapImage();
                        var request = System.Net.WebRequest.CreateHttp(ClientUri);
                        request.BeginGetResponse(new AsyncCallback(request_GetResponseStreamCallback), request);
                    }
                    return imageSource;
                }
                catch { return null; }
            }
            set
            {
                imageSource = value;
            }
        }

        private void request_GetResponseStreamCallback(IAsyncResult ar)
        {
            // Runs on a background thread when the response arrives.
            var request = ar.AsyncState as HttpWebRequest;
            try
            {
                if (request != null)
                {
                    var response = request.EndGetResponse(ar);
                    if (response != null)
                    {
                        using (var responseStream = response.GetResponseStream())
                        {
                            // The whole body is copied before the response stream is disposed,
                            // because SetSource runs later on the dispatcher.
                            var ms = new MemoryStream();
                            responseStream.CopyTo(ms);
                            // Rewound so SetSource reads from the start.
                            ms.Position = 0;
                            Deployment.Current.Dispatcher.BeginInvoke(() =>
                                {
                                    // The cache is read when the dispatcher runs; if FileName
                                    // changed meanwhile and cleared it, SetSource is skipped and
                                    // only a notification is raised.
                                    var image = imageSource as BitmapImage;
                                    try { image?.SetSource(ms); imageSource_ImageOpened(image, null); }
                                    catch (Exception) { imageSource_ImageFailed(image, null); }
                                    // Clearing IsLoading also raises an ImageSource change.
                                    IsLoading = false;
                                }
                            );
                        }
                    }
                    else
                    {
                        Messages.SendError("Problem downloading file: " + request.RequestUri?.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                if (request != null)
                {
                    Exception inner = e;
                    while (inner.InnerException != null)
                        inner = inner.InnerException;
                    // The message names only the request URI.
                    Messages.SendError(string.Format("Error getting image file: {0}", request.RequestUri));
                }
            }
        }

        void imageSource_ImageOpened(object sender, RoutedEventArgs e)
        {
            RaisePropertyChanged(() => ImageSource);
        }

        void imageSource_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            // Failures are reported only while a file name is set.
            if (!string.IsNullOrWhiteSpace(FileName))
            {
                Messages.SendError("Problem opening file: " + FileName);
                RaisePropertyChanged(() => ImageSource);
            }
        }

        public bool IsLoading
        {
            get { return isLoading; }
            set 
            { 
                isLoading = value; 
                RaisePropertyChanged(() => IsLoading);
                // ImageSource depends on IsLoading, because no download starts while it is true.
                RaisePropertyChanged(() => ImageSource);
            }
        }

        public AlertImage Clone()
        {
            // Shallow copy: it shares ParentSystem and the cached image, and copies the id field
            // as it stands.
            var a = base.MemberwiseClone() as AlertImage;
            return a;
        }

        /// <copydoc cref="IModelParser{T}.ParseModel"/>
        public void ParseModel(ObvoRa.Model.AlertImage imageModel)
        {
            // ID is overwritten only when the model has one; otherwise the existing or lazily
            // allocated ID stays.
            if( imageModel.ID.HasValue )
                ID = imageModel.ID.Value;
            CategoryID = imageModel.CategoryID;
            Description = imageModel.Description;
            if (imageModel.ImageUri != null)
                FileName = imageModel.ImageUri.Split('/', '\\').Last();
        }

        /// <copydoc cref="IModelParser{T}.ApplyToModel"/>
        public void ApplyToModel(ObvoRa.Model.AlertImage imageModel)
        {
            // Reading ID here allocates one if none was assigned.
            imageModel.ID = ID;
            imageModel.CategoryID = CategoryID;
            imageModel.Description = Description;
            // Stores the full http URI when one can be built, otherwise the raw FileName.
            imageModel.ImageUri = ImageUri != null ? ImageUri.ToString() : FileName;
        }

        /// <summary>
        /// Set only by the constructor and may be null; then Category is null and the host is
        /// loopback, but allocating an ID would fail.
        /// </summary>
        public IVacs ParentSystem { get;  }
    }
}
