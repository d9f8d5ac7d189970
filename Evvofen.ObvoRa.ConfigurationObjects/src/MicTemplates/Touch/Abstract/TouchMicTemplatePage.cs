/*
 * Base view model for one page of a touch mic template, converting between a persisted page model
 * and a live list of on-page objects. FromModel picks a concrete page class by the model's
 * PageTypeName, then ParseModel turns the model's buttons, icon panels, pickers, data entries and
 * FAS widgets into objects. Subclasses supply the default objects and their arrangement.
 * ApplyToModel writes the page back. Page number, size, display text and object IDs come from the
 * parent template, so a page needs Parent set before most of these are used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Pages;
using ModelTemplates = Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract
{
	public abstract class TouchMicTemplatePage : EvvofenViewModelBase, ITouchMicTemplatePage
	{
		/// <summary>
		/// Backing value used only while the page has no parent; the getter ignores it otherwise.
		/// </summary>
		int pageNumber;
		/// <summary>
		/// Filled lazily by the Objects getter, or replaced by its setter.
		/// </summary>
		ObservableCollection<ITouchMicTemplateObject> objects;

		public abstract ITouchMicTemplatePage Clone();

		public abstract string PageTypeName { get; }

		protected abstract IList<ITouchMicTemplateObject> BuildObjects();

		protected abstract IList<ITouchMicTemplateObject> ArrangeObjects(IList<ITouchMicTemplateObject> objects);

		/// <summary>
		/// Yields nothing, so the base class sees no owned child view models for this page.
		/// </summary>
		protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
		{
			get
			{
				yield break;
			}
		}

		protected TouchMicTemplatePage( ITouchMicTemplate parent )
		{
			Parent = parent;
		}
		/// <summary>
		/// Removes the actions held by this page's action buttons, icon-panel icons and fixed
		/// buttons from the parent system's action list. Each query is copied with ToList before
		/// any removal, and nothing is removed if any link from Parent to ActionList is null.
		/// </summary>
		public void CleanupReferences()
		{
			foreach (ActionButton b in Objects.OfType<ActionButton>().Where(b => b.ButtonAction != null).ToList())
				if (Parent?.ParentSystem?.ActionList?.Contains(b.ButtonAction) ?? false)
				{
					Parent.ParentSystem.ActionList.Remove(b.ButtonAction);
				}

			foreach (IActionIcon i in Objects.OfType<TouchMicTemplateIconPanel>().SelectMany(p => p.Icons).Where(i => i.LiveAction != null).ToList())
				if (Parent?.ParentSystem?.ActionList?.Contains(i.LiveAction) ?? false)
				{
					Parent.ParentSystem.ActionList.Remove(i.LiveAction);
				}

			foreach (FixedActionButton b in Objects.OfType<FixedActionButton>().Where(b => b.ButtonAction != null).ToList())
				if (Parent?.ParentSystem?.ActionList?.Contains(b.ButtonAction) ?? false)
				{
					Parent.ParentSystem.ActionList.Remove(b.ButtonAction);
				}
		}
		#region Properties
		/// <summary>
		/// With a parent this is the 1-based position in Parent.Pages, so a page at index 2 reports
		/// 3, and a page missing from that list reports 0.
		/// </summary>
		public int PageNumber
		{
			get
			{
				if (Parent != null)
					return Parent.Pages.IndexOf( this ) + 1;
				else
					return pageNumber;
			}
			set
			{
				pageNumber = value;
			}
		}
		public ITouchMicTemplate Parent
		{
			get; set;
		}

		public override string DisplayString
		{
			get
			{
				// Reads Parent.DisplayString without a null check, so it needs a parent.
				return String.Format( "{0} - {1} {2}", Parent.DisplayString, PageTypeName, PageNumber );
			}
		}
		public uint Width
		{
			// Width and Height also dereference Parent directly and have no value of their own.
			get => Parent.Width;
		}

		public uint Height
		{
			get => Parent.Height;
		}
		public IList<ITouchMicTemplateObject> Objects
		{
			get
			{
				// On first read, the subclass builds its default objects and then arranges them.
				return objects ?? (objects = new ObservableCollection<ITouchMicTemplateObject>( ArrangeObjects( BuildObjects() ) ));
			}
			set
			{
				if( value == objects ) return;
				// Every assigned list is passed through ArrangeObjects into a new collection.
				// Assigning null clears it, so the next read rebuilds the defaults.
				objects = value != null ? new ObservableCollection<ITouchMicTemplateObject>(ArrangeObjects(value)) : null;
				this.RaisePropertyChanged( () => Objects );
			}
		}
		#endregion
		#region Methods
		public virtual void ParseModel( ModelTemplates.TouchMicTemplatePage model )
		{
			// Stored in the backing field, which the getter uses only when Parent is null.
			PageNumber = model.PageNumber;

			List<ITouchMicTemplateObject> objects = new List<ITouchMicTemplateObject>();

			if( model.Buttons != null)
				objects.AddRange( model.Buttons.Select( button => TouchMicTemplateObject.FromModel( this, button ) ) );
			if( model.IconPanels != null )
				objects.AddRange( model.IconPanels.Select( p => TouchMicTemplateObject.FromModel( this, p ) ) );
			if( model.Pickers != null )
				objects.AddRange( model.Pickers.Select( p => TouchMicTemplateObject.FromModel( this, p ) ) );
			if( model.DataEntries != null )
				objects.AddRange( model.DataEntries.Select(p=>TouchMicTemplateObject.FromModel(this,p)));
			if( model.FasWidgets != null )
				objects.AddRange( model.FasWidgets.Select(p=>TouchMicTemplateObject.FromModel(this,p)));
			// Going through the setter arranges the parsed objects and raises the change
			// notification.
			Objects = new  ObservableCollection<ITouchMicTemplateObject>(objects);
		}

		public void ApplyToModel( ModelTemplates.TouchMicTemplatePage model )
		{
			try
			{
				model.PageTypeName = PageTypeName;
				if( Parent.BackgroundImage != null )
					model.BackgroundImageName = String.Format( "{0}.png", Parent.ID );
				model.Height = (int) Height;
				model.Width = (int) Width;
				model.PageNumber = PageNumber;

				if( Objects != null )
				{
					// Takes the first picker of either kind; the ID is null when the page has
					// none.
					model.PickerId =  Objects.FirstOrDefault( p => p is ZoneGroupPicker || p is AllZoneAccessCodePicker )?.ID;
					model.DataEntryId =  Objects.FirstOrDefault( p => p is TouchMicTemplateDataEntry )?.ID;
					model.Buttons = Objects.OfType<IActionButton>().Select( b => b.GenerateModel() ).Cast<ModelTemplates.TouchMicTemplateActionButton>().ToList();
					model.IconPanels = Objects.OfType<IIconPanel>().Select( b => b.GenerateModel() ).Cast<ModelTemplates.TouchMicTemplateIconPanel>().ToList();
					// Access-code pickers are listed before zone-group pickers.
					model.Pickers = Objects.OfType<AllZoneAccessCodePicker>().Select( b => b.GenerateModel() ).Concat( Objects.OfType<ZoneGroupPicker>().Select( b => b.GenerateModel() ) ).Cast<ModelTemplates.TouchMicTemplateZonePicker>().ToList();
					model.DataEntries = Objects.OfType<TouchMicTemplateDataEntry>().Select( b => b.GenerateModel() ).Cast<ModelTemplates.TouchMicTemplateDataEntry>().ToList();
					model.FasWidgets = Objects.OfType<FasWidget>().Select( b => b.GenerateModel() ).Cast<ModelTemplates.TouchMicTemplateFasWidget>().ToList();
				}
					
			}
			catch( Exception e )
			{
				// Any failure while writing is rethrown wrapped, with the original as inner
				// exception.
				throw new Exception( "Error applying mic template", e );
			}
		}

		public int NextObjectID()
		{
			// Object IDs are allocated by the parent template, so Parent must be set.
			return Parent.NextObjectID();
		}

		#endregion

		#region Static Methods
		public static ITouchMicTemplatePage FromModel( ITouchMicTemplate parent, ModelTemplates.TouchMicTemplatePage model )
		{
			TouchMicTemplatePage item = null;
			// A page type matching none of these names returns null, and the model is not parsed.
			if( model.PageTypeName == ButtonPage16.PageType )
				item = new ButtonPage16( parent );
			else if( model.PageTypeName == ButtonPage2.PageType )
				item = new ButtonPage2( parent );
			else if( model.PageTypeName == ButtonPage4.PageType )
				item = new ButtonPage4( parent );
			else if( model.PageTypeName == ButtonPage4ZoneGroupPicker.PageType )
				item = new ButtonPage4ZoneGroupPicker( parent );
			else if( model.PageTypeName == ButtonPageFasWidget.PageType )
				item = new ButtonPageFasWidget( parent );
			else if( model.PageTypeName == ButtonPage8.PageType )
				item = new ButtonPage8( parent );
			else if( model.PageTypeName == IconPanelPage.PageType )
				item = new IconPanelPage( parent );
			else if( model.PageTypeName == ButtonPageIntercomMonitor.PageType )
				item = new ButtonPageIntercomMonitor( parent );

			if( item == null )
				return null;
			item.ParseModel( model );
			return item;
		}
		#endregion
	}
}
