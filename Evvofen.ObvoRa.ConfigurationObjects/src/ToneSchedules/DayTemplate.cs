/*
 * View model for one template entry in a day schedule. It stores only a template ID and looks the
 * template up in the parent schedule's system on demand, caching it once found. Its tone changes
 * live in an observable collection, and any change to that collection, or to a tone change it held
 * when assigned, is re-raised as a ToneChanges notification. ParseModel and ApplyToModel copy the
 * template ID and tone changes between this object and the model DayTemplate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Model = Evvofen.ObvoRa.Model.ToneSchedules;

namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules
{
	public class DayTemplate : EvvofenViewModelBase, IDayTemplate
	{
		public DayTemplate(IDaySchedule schedule)
		{
			// Going through the setter wraps the empty list in an ObservableCollection and hooks
			// its events, so the collection exists from construction on.
			ToneChanges = new List<IToneChange>();
			ParentSchedule = schedule;
		}

		/// <summary>
		/// A null parent or unresolved template contributes an empty part, e.g. only
		/// "&lt;schedule&gt; " with a trailing space.
		/// </summary>
		public override string DisplayString => $"{ParentSchedule?.DisplayString} {Template?.DisplayString}";

		public DayTemplate(IDaySchedule schedule, IToneTemplate template) : this(schedule)
		{
			// The one-argument constructor leaves TemplateID at 0; this overload requires a
			// template.
			if (template == null)
				throw new ArgumentNullException(nameof(template));

			Template = template;
		}
		
		public IDaySchedule ParentSchedule { get; set; }

		public IToneTemplate Template
		{
			get
			{
				if (HasCachedValue(() => Template))
					return GetCachedValue(() => Template);

				// Only a found template is cached; when nothing matches TemplateID, the lookup
				// runs again on every get.
				var t = ParentSchedule?.ParentSystem?.ToneScheduleTemplates.FirstOrDefault(rt => rt.ID == TemplateID);
				if (t != null)
				{
					SetCachedValue(() => Template, t);
				}
				return t;
			}

			// Records just the ID and ignores null, keeping the previous TemplateID.
			private set
			{
				if (value != null)
					TemplateID = value.ID;
			}
		}

		protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
		{
			get
			{
				if(ToneChanges != null)
					foreach (var toneChange in ToneChanges)
						yield return toneChange;
			}
		}

		private IToneChange currentlySelectedToneChange;
		public IToneChange CurrentlySelectedToneChange
		{
			get { return currentlySelectedToneChange; }
			set
			{
				currentlySelectedToneChange = value;
				RaisePropertyChanged(()=>CurrentlySelectedToneChange);
			}
		}


		private ObservableCollection<IToneChange> toneChanges;

		public IList<IToneChange> ToneChanges
		{
			get { return toneChanges; }
			set
			{
				// Returning on the same reference keeps the handlers from being attached twice.
				if (toneChanges == value)
					return;

				if (toneChanges != null)
				{
					toneChanges.CollectionChanged -= ToneChangesOnCollectionChanged;
					foreach (var c in toneChanges)
					{
						c.PropertyChanged -= ChangeOnPropertyChanged;
					}
				}

				// An ObservableCollection is kept as is; any other list is copied, so later edits
				// to the caller's list are not seen.
				toneChanges = value as ObservableCollection<IToneChange> ?? new ObservableCollection<IToneChange>(value);

				if (toneChanges != null)
				{
					toneChanges.CollectionChanged += ToneChangesOnCollectionChanged;
					foreach (var c in toneChanges)
					{
						c.PropertyChanged += ChangeOnPropertyChanged;
					}
				}
			}
		}

		void ChangeOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			RaisePropertyChanged(()=>ToneChanges);
		}

		void ToneChangesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			RaisePropertyChanged(() => ToneChanges);
		}

		private int templateID;
		public int TemplateID
		{
			get { return templateID; }
			private set
			{
				templateID = value;
				RaisePropertyChanged(()=>TemplateID);
			}
		}

		#region IModelParser<DayTemplate> Members

		/// <summary>
		/// A null ToneChanges writes a null model list; otherwise each entry fills a new model
		/// ToneChange.
		/// </summary>
		public void ApplyToModel (Model.ToneSchedules.DayTemplate model)
		{
			model.TemplateID = this.TemplateID;
			model.ToneChanges = ToneChanges?.Select(c =>
			{
				var model2 = new Model.ToneSchedules.ToneChange();
				c.ApplyToModel(model2);
				return model2;
			}).ToList();
		}
		public  void ParseModel (Model.ToneSchedules.DayTemplate model)
		{
			TemplateID = model.TemplateID;
		    // Without model tone changes the current list is kept, not cleared.
		    if (model.ToneChanges != null)
		    {
                List <IToneChange> tmp = new List<IToneChange>();
		        foreach (var change in model.ToneChanges)
		        {
                    // Each child gets this object as its parent before parsing its model.
                    var toneChange = new ToneChange(this);
		            toneChange.ParseModel(change);
		            tmp.Add(toneChange);
		        }
		        // Assigning through the setter wraps the list and moves the event handlers to it.
		        ToneChanges = tmp;
		    }
		}
		#endregion
	}
}
