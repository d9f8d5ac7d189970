/*
 * Holds an editable touch mic template as a view model: its name, language, colours, background
 * image, pages and alternate template IDs, each raising change notifications for the editor.
 * ParseModel fills it from a serialized model and ApplyToModel writes it back, with pages doing
 * their own conversion. The background colour and background image exclude each other: setting an
 * image forces the colour to Transparent, and setting any other colour drops the image. Image
 * bytes are re-encoded as PNG at the template's Width and Height, so stored bytes always match the
 * screen size. The template ID and alternate templates are resolved through the parent system.
 */
using System.Windows.Media;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Messaging;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract;
using System.IO;
using ImageTools.ImageExtensions;
using ImageTools;
using ImageTools.Filtering;
using ImageTools.IO.Png;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Helpers;
using System;
using System.Windows.Media.Imaging;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch
{
	public sealed class TouchMicTemplate : EvvofenViewModelBase, ITouchMicTemplate, IModelParser<ObvoRa.Model.MicTemplates.TouchMicTemplate>
	{
		/// <summary>
		/// Default screen size given to every new template; it is also the target size for
		/// background images.
		/// </summary>
		public const UInt32 ScreenWidth550 = 800;
		public const UInt32 ScreenHeight550 = 424;
		public const UInt32 DefaultButtonMargins = 16;

		#region Fields
		private ObservableCollection<int> alternateTemplateIds;
		private Color backgroundColor = Colors.White;
		private BitmapSource backgroundImage;
		private ImageBrush backgroundImageBrush;
		private byte[] backgroundImageBytes;
		private object currentlyEditingObject;
		private ITouchMicTemplatePage currentlySelectedPage;
		private int? id;
		private string languageCode;
		private string name;
		private Color headerBackgroundColor = Colors.Black;
		private Color headerTextColor = Colors.White;
		private ObservableCollection<ITouchMicTemplatePage> pages;
		#endregion Fields

		#region Constructors
		static TouchMicTemplate()
		{
			// The first entry is the fallback language whenever LanguageCode is blank.
			LanguageEntries = new List<LanguageEntry>
			{
				new LanguageEntry("en"),
				new LanguageEntry("zh"),
				new LanguageEntry("de"),
				new LanguageEntry("fr"),
				new LanguageEntry("ko")
			};
		}

		public TouchMicTemplate(IVacs parentSystem)
		{
			ParentSystem = parentSystem;
			Width = ScreenWidth550;
			Height = ScreenHeight550;
			Pages = new ObservableCollection<ITouchMicTemplatePage>();
			// A plain list is passed, so the setter copies it into a new observable collection and
			// subscribes to its changes.
			AlternateTemplateIds = new List<int>();
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// The template reports no owned view-model objects.
		/// </summary>
		protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
		{
			get
			{
				yield break;
			}
		}

		public LanguageEntry Language
		{
			get
			{
				// Returns null when the code matches no entry, for example "es".
				return LanguageEntries.FirstOrDefault(e => e.LanguageCode == LanguageCode);
			}

			set
			{
				// A null entry clears the code, so the getter then falls back to the first
				// language.
				LanguageCode = value?.LanguageCode;
			}
		}

		public string LanguageCode
		{
			get
			{
				// A blank code is replaced and stored, so reading the property can change the
				// field without raising a notification.
				if(string.IsNullOrWhiteSpace(languageCode))
					languageCode = LanguageEntries.First().LanguageCode;

				return languageCode;
			}

			set
			{
				// Compares against the getter, so with an empty field, assigning the fallback code
				// raises nothing.
				if(LanguageCode != value)
				{
					languageCode = value;
					RaisePropertyChanged(() => LanguageCode);
					RaisePropertyChanged(() => Language);
				}
			}
		}

		public static List<LanguageEntry> LanguageEntries { get; }

		public string Name
		{
			get
			{
				return GetName();
			}

			set
			{
				SetName(value);
			}
		}

		public bool ImageAltered { get; set; }

		public byte[] BackgroundImageBytes
		{
			get
			{
				return backgroundImageBytes;
			}

			set
			{
				backgroundImageBytes = value;

				// Null or empty bytes skip decoding. Non-empty bytes are decoded, then re-encoded
				// by SetBackgroundImage, which overwrites backgroundImageBytes with a PNG resized
				// to Width by Height.
				if(backgroundImageBytes != null && backgroundImageBytes.Any())
					using(MemoryStream stream = new MemoryStream(BackgroundImageBytes))
					{
						BitmapImage bitmap = new BitmapImage();
						bitmap.SetSource(stream);
						BackgroundImage = bitmap;
					}
				else
					backgroundImage = null;

				// Runs last so it overrides the flag SetBackgroundImage may set; loading bytes
				// does not count as an edit.
				ImageAltered = false;
			}
		}

		public IVacs ParentSystem { get; }

		public int ID
		{
			get
			{
				if(!id.HasValue)
				{
					// Marks the ID as present before asking the parent system, so any read of this
					// ID during that call returns 0 instead of recursing.
					id = 0;
					id = ParentSystem.NextTouchMicTemplateID();
				}

				return id.Value;
			}

			set
			{
				id = value;
				RaisePropertyChanged(() => ID);
			}
		}

		public UInt32 Width { get; set; }

		public UInt32 Height { get; set; }

		public UInt32 ButtonMargins => DefaultButtonMargins;

		public object CurrentlyEditingObject
		{
			get
			{
				return currentlyEditingObject;
			}

			set
			{
				SetCurrentlyEditingObject(value);
			}
		}

		public ITouchMicTemplatePage CurrentlySelectedPage
		{
			get
			{
				return currentlySelectedPage;
			}

			set
			{
				currentlySelectedPage = value;
				RaisePropertyChanged(() => CurrentlySelectedPage);
			}
		}

		public IList<int> AlternateTemplateIds
		{
			get
			{
				return alternateTemplateIds;
			}

			set
			{
				if(alternateTemplateIds != value)
				{
					if(alternateTemplateIds != null)
						alternateTemplateIds.CollectionChanged -= AlternateTemplateIds_CollectionChanged;

					// A value that is not already an ObservableCollection is copied. Passing null
					// makes the ObservableCollection constructor throw ArgumentNullException.
					alternateTemplateIds = value as ObservableCollection<int> ?? new ObservableCollection<int>(value);

					if(alternateTemplateIds != null)
						alternateTemplateIds.CollectionChanged += AlternateTemplateIds_CollectionChanged;

					// AlternateTemplates depends on these IDs, so both notifications are raised.
					RaisePropertyChanged(() => AlternateTemplates);
					RaisePropertyChanged(() => AlternateTemplateIds);
				}
			}
		}

		public IList<ITouchMicTemplatePage> Pages
		{
			get
			{
				return pages;
			}

			set
			{
				if(pages != value)
				{
					// The pages are copied into a new collection, so later changes to the caller's
					// list do not reach this template. Null stays null.
					pages = value != null ? new ObservableCollection<ITouchMicTemplatePage>(value) : null;
					RaisePropertyChanged(() => Pages);
				}
			}
		}

		public Color BackgroundColor
		{
			get
			{
				// A colour with zero alpha other than Transparent itself is made opaque and
				// stored: #00FF0000 becomes #FFFF0000.
				if(backgroundColor != Colors.Transparent && backgroundColor.A == 0)
					backgroundColor = Color.FromArgb(255, backgroundColor.R, backgroundColor.G, backgroundColor.B);

				return backgroundColor;
			}

			set
			{
				SetBackgroundColor(value);
			}
		}

		public Brush BackgroundBrush => GetBackgroundBrush();

		public BitmapSource BackgroundImage
		{
			get
			{
				return backgroundImage;
			}

			set
			{
				SetBackgroundImage(value);
			}
		}
		#endregion Properties

		#region Methods
		public ITouchMicTemplate Clone()
		{
			// BackgroundImageBytes comes after BackgroundColor because loading the image sets the
			// colour to Transparent; the other order would let a non-transparent colour clear the
			// image. ID is left unset, so the clone draws a new one on first read.
			TouchMicTemplate mt = new TouchMicTemplate(ParentSystem)
			{
				Name = Name,
				HeaderBackgroundColor = HeaderBackgroundColor,
				HeaderTextColor = HeaderTextColor,
				BackgroundColor = BackgroundColor,
				BackgroundImageBytes = BackgroundImageBytes
			};

			foreach(ITouchMicTemplatePage p in Pages)
			{
				// Each cloned page is re-parented to the new template before it is added.
				ITouchMicTemplatePage page = p.Clone();
				page.Parent = mt;
				mt.Pages.Add(page);
			}

			Messages.SendStatus("Touch Mic Template cloned.  Any actions associated were also cloned.");
			return mt;
		}

		private void AlternateTemplateIds_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			RaisePropertyChanged(() => AlternateTemplates);
		}

        public string GetName()
		{
			if(string.IsNullOrWhiteSpace(name))
				return " ";
			else
				return name;
		}

        public void SetName(string value)
		{
			if(name != value)
			{
				name = value;
				RaisePropertyChanged(() => Name);
				RaisePropertyChanged(() => DisplayString);
			}

			// Runs even when the name is unchanged, so every assignment refreshes the validation
			// error.
			if(string.IsNullOrWhiteSpace(name))
				AddError(nameof(Name), ApplicationStrings.MustProvideName);
			else
				RemoveErrors(nameof(Name));
		}

		public void SetCurrentlyEditingObject(object value)
		{
			// Clears the selection flag on the previous object. Objects of neither interface just
			// have the reference swapped.
			if(currentlyEditingObject is ITouchMicTemplateObject)
				((ITouchMicTemplateObject)currentlyEditingObject).IsSelected = false;
			else if(currentlyEditingObject is IActionIcon)
				((IActionIcon)currentlyEditingObject).IsSelected = false;

			currentlyEditingObject = value;

			if(value is ITouchMicTemplateObject)
				((ITouchMicTemplateObject)value).IsSelected = true;
			else if(value is IActionIcon)
				((IActionIcon)value).IsSelected = true;

			RaisePropertyChanged(() => CurrentlyEditingObject);
		}

        public void SetBackgroundColor(Color value)
		{
			if(value != backgroundColor)
			{
				backgroundColor = value;

				// Any real colour removes the background image. Transparent keeps it, which lets
				// SetBackgroundImage set Transparent without undoing itself.
				if(value != Colors.Transparent)
					if(BackgroundImage != null)
						BackgroundImage = null;

				RaisePropertyChanged(() => BackgroundColor);
				RaisePropertyChanged(() => BackgroundBrush);
			}
		}

		public Brush GetBackgroundBrush()
		{
			// With no image, a new solid brush is built on every call.
			if(BackgroundImage != null)
				return backgroundImageBrush;
			else
				return new SolidColorBrush(BackgroundColor);
		}

		public void SetBackgroundImage(BitmapSource value)
		{
			backgroundImage = value;

			if(value != null)
			{
				try
				{
					backgroundImageBrush = new ImageBrush
					{
						ImageSource = value,
						Stretch = Stretch.Fill
					};

					// Converted to an ImageTools image so it can be resized and PNG-encoded. A
					// 1024×768 source is stretched by nearest neighbour to 800×424, ignoring
					// aspect ratio.
					WriteableBitmap writeableBitmap = new WriteableBitmap(value);
					ExtendedImage image = writeableBitmap.ToImage();

					if(image.PixelWidth != Width || image.PixelHeight != Height)
						image = ExtendedImage.Resize(image, (int)Width, (int)Height, new NearestNeighborResizer());

					PngEncoder encoder = new PngEncoder();

					using(MemoryStream stream = new MemoryStream())
					{
						encoder.Encode(image, stream);
						backgroundImageBytes = stream.ToArray();
					}

					BackgroundColor = Colors.Transparent;
				}
				catch(Exception e)
				{
					// Any failure in brush creation, resize or encoding is rethrown wrapped, with
					// the original as the inner exception.
					throw new Exception("Problem setting background image bytes", e);
				}
			}
			else
				backgroundImageBytes = new byte[0];

			if(value != BackgroundImage)
				ImageAltered = true;

			RaisePropertyChanged(() => BackgroundBrush);
			RaisePropertyChanged(() => BackgroundImage);
		}

		public void ImageSaved()
		{
			ImageAltered = false;
		}

		public int NextObjectID()
		{
			// Object IDs continue from the highest existing one; with no objects on any page
			// the first ID is 1.
			return Pages.SelectMany(p => p.Objects).Select(o => o.ID).DefaultIfEmpty(0).Max() + 1;
		}

		public override string DisplayString => Name;

		/// <summary>Re-inflates a Mic Template from a serialized model.</summary>
		/// <param name="model">The serialized Mic Template model</param>
		public void ParseModel(ObvoRa.Model.MicTemplates.TouchMicTemplate model)
		{
			// Name is assigned first so the validation state is set before anything else.
			Name = model.Name;

			// Blank colour strings leave the current colours in place. A non-transparent
			// background colour also clears any background image.
			if(!string.IsNullOrWhiteSpace(model.BackgroundColor))
				BackgroundColor = ColorSerializer.DeserializeColor(model.BackgroundColor);

			if(!string.IsNullOrWhiteSpace(model.HeaderBackgroundColor))
				HeaderBackgroundColor = ColorSerializer.DeserializeColor(model.HeaderBackgroundColor);

			if(!string.IsNullOrWhiteSpace(model.HeaderTextColor))
				HeaderTextColor = ColorSerializer.DeserializeColor(model.HeaderTextColor);

			Height = (UInt32)model.Height;
			ID = model.ID;
			LanguageCode = model.LanguageCode;
			Name = model.Name;
			Width = (UInt32)model.Width;

			if(model.Pages != null)
				Pages = model.Pages.Select(p => TouchMicTemplatePage.FromModel(this, p)).ToList();

			if(model.AlternateMicTemplates != null)
				AlternateTemplateIds = model.AlternateMicTemplates.Keys.ToList();
		}

		/// <summary>Applies the current Mic Template instance's property values to the model to be serialized.</summary>
		/// <param name="model">The model for the Mic Template</param>
		public void ApplyToModel(ObvoRa.Model.MicTemplates.TouchMicTemplate model)
		{
			model.Name = Name;
			model.BackgroundColor = ColorSerializer.SerializeColor(BackgroundColor);

			// Only an MD5 fingerprint of the image bytes goes into the model; the bytes themselves
			// are not written here.
			if(BackgroundImage != null)
			{
				Md5 md5 = new Md5 { ValueAsByte = BackgroundImageBytes };
				model.BackgroundImageHash = md5.FingerPrint;
			}

			model.HeaderBackgroundColor = ColorSerializer.SerializeColor(HeaderBackgroundColor);
			model.HeaderTextColor = ColorSerializer.SerializeColor(HeaderTextColor);
			model.Height = (int)Height;
			model.ID = ID;
			model.LanguageCode = LanguageCode;
			model.Name = Name;
			model.Width = (int)Width;
			// True when any mic password in the parent system carries a touch template ID of any
			// kind. A missing parent or list gives false.
			model.Overridable = ParentSystem?.MicPasswordList?.Any(p => p.TouchMicTemplateID.HasValue) ?? false;

			if(Pages != null)
			{
				List<ObvoRa.Model.MicTemplates.TouchMicTemplatePage> pages = new List<ObvoRa.Model.MicTemplates.TouchMicTemplatePage>();

				foreach(ITouchMicTemplatePage p in Pages)
				{
					ObvoRa.Model.MicTemplates.TouchMicTemplatePage page = new ObvoRa.Model.MicTemplates.TouchMicTemplatePage();
					// Each page fills its own fresh model, so page serialization stays inside the
					// page type.
					p.ApplyToModel(page);
					pages.Add(page);
				}

				model.Pages = pages;
			}

			if(AlternateTemplates != null)
				model.AlternateMicTemplates = AlternateTemplates.ToDictionary(t => t.ID, t => t.DisplayString);
		}

		public void ResetImageAltered()
		{
			// Sets the altered flag back to true; ImageSaved clears it.
			ImageAltered = true;
		}
		#endregion Methods

		#region Helper Methods
		public IEnumerable<ITouchMicTemplate> AlternateTemplates
		{
			get
			{
				// Each enumeration looks the IDs up again in the parent system's templates,
				// skipping any ID that no longer matches a template, so the result follows later
				// additions and removals.
				if(AlternateTemplateIds != null)
					foreach(int i in AlternateTemplateIds)
					{
						ITouchMicTemplate t = ParentSystem.TouchMicTemplates.FirstOrDefault(x => x.ID == i);

						if(t != null)
							yield return t;
					}
			}
		}

	public Color HeaderBackgroundColor {
			get => headerBackgroundColor;

			set
			{
				if(headerBackgroundColor != value)
				{
					headerBackgroundColor = value;
					RaisePropertyChanged(() => HeaderBackgroundColor);
					// The brush is derived from the colour, so it is notified as well.
					RaisePropertyChanged(() => HeaderBackgroundBrush);
				}
			}
		}

		public Brush HeaderBackgroundBrush => new SolidColorBrush(HeaderBackgroundColor);

		public Color HeaderTextColor {
			get => headerTextColor;

			set
			{
				if(headerTextColor != value)
				{
					headerTextColor = value;
					RaisePropertyChanged(() => HeaderTextColor);
					RaisePropertyChanged(() => HeaderTextBrush);
				}
			}
		}

		/// <summary>
		/// Returns a new brush on each read, matching the text colour.
		/// </summary>
		public Brush HeaderTextBrush => new SolidColorBrush(HeaderTextColor);
		#endregion Helper Methods
		#region Helper Classes
		public class LanguageEntry
		{
			public LanguageEntry(string code)
			{
				LanguageCode = code;
			}

			public string LanguageName
			{
				get
				{
					// Codes outside the five listed map to the Unknown string.
					switch(LanguageCode)
					{
						case "en":
							return ApplicationStrings.English;

						case "de":
							return ApplicationStrings.German;

						case "fr":
							return ApplicationStrings.French;

						case "zh":
							return ApplicationStrings.Mandarin;

						case "ko":
							return ApplicationStrings.Korean;

						default:
							return ApplicationStrings.Unknown;
					}
				}
			}

			public string LanguageCode { get; }
		}
		#endregion Helper Classes
	}
}
