using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using GalaSoft.MvvmLight;
namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    /// <summary>
    /// Represents a message on a Visible Screen Device.
    /// </summary>
    public class VisScreenMessage : EvvofenViewModelBase, IVisScreenMessage
    {
        #region Private Fields

        private VisScreenMessage beforeEdit;
        private int? count;
        private string format;
        private int? holdTime;
        private int id;
        private string messageUrl;
        private int? priority;
        private int? refreshRate;

        #endregion // Private Fields

        #region Public Constructor(s)

        /// <summary>
        /// Construcs a new instance.
        /// </summary>
        /// <param name="parent">Presentation parent of the object.</param>
        public VisScreenMessage(IVisScreen parent)
        {
            this.ParentScreen = parent;
        }

        #endregion // Public Constructor(s)

        #region Model-Bound Properties

        /// <summary>
        /// Gets and sets the unique ID of the message.
        /// <para>Validations:</para>
        /// <para>Required</para>
        /// </summary>
        [Key]
        [Required]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "ID")]
        public int ID
        {
            get
            {
                // An ID of zero means no ID has been assigned yet, so the first read asks the
                // parent screen for one.
                if (this.id == 0)
                {
                    // The ID is set to -1 before calling the parent, so a read of ID made during
                    // NextMessageID sees a nonzero value instead of asking for another ID and
                    // recursing.
                    this.id = -1;
                    this.id = this.ParentScreen.NextMessageID();
                }

                return this.id;
            }
            set { this.id = value; }
        }

        /// <summary>
        /// Gets and sets the URL for the message.
        /// <para>Validations:</para>
        /// <para>Required</para>
        /// </summary>
        [Required]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "MessageUrl")]
        public string MessageURL
        {
            get
            {
                // A null, empty or whitespace URL is replaced by a default and stored, so the
                // getter never returns a blank value and Required validation passes on a new
                // message.
                if (string.IsNullOrWhiteSpace(this.messageUrl))
                {
                    this.messageUrl = "http://www.vendor.example";
                }

                return this.messageUrl;
            }
            set
            {
                this.messageUrl = value;
                // DisplayString is MessageURL, so both notifications are raised to keep bound
                // labels in step with the URL.
                this.RaisePropertyChanged(() => this.DisplayString);
                this.RaisePropertyChanged(() => this.MessageURL);
            }
        }

        /// <summary>
        /// Gets and sets the format for this message.
        /// <para>Validations:</para>
        /// <para>Required</para>
        /// </summary>
        [Required]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Format")]
        [Resettable]
        public string Format
        {
            // Each nullable setting falls back to a default on first read and stores it. Format
            // defaults to "HTML", Count and HoldTime to 0, Priority to 6 and RefreshRate to 3.
            // Assigning null makes the next read return the default again.
            get { return this.format ?? (this.format = "HTML"); }
            set { this.format = value; }
        }

        /// <summary>
        /// Gets and sets the count value for this message.
        /// <para>Validations:</para>
        /// <para>Required</para>
        /// </summary>
        [Required]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Count")]
        [Resettable]
        public int? Count
        {
            get { return this.count ?? (this.count = 0); }
            set { this.count = value; }
        }

        /// <summary>
        /// Gets and sets the priority for this message.
        /// <para>Validations:</para>
        /// <para>Required</para>
        /// </summary>
        [Required]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Priority")]
        [Resettable]
        public int? Priority
        {
            get { return this.priority ?? (this.priority = 6); }
            set { this.priority = value; }
        }

        /// <summary>
        /// Gets and sets the hold-time for this message.
        /// <para>Validations:</para>
        /// <para>Required</para>
        /// </summary>
        [Required]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "HoldTime")]
        [Resettable]
        public int? HoldTime
        {
            get { return this.holdTime ?? (this.holdTime = 0); }
            set { this.holdTime = value; }
        }

        /// <summary>
        /// Gets and sets the refresh rate for this message.
        /// <para>Validations:</para>
        /// <para>Required</para>
        /// </summary>
        [Required]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "RefreshRate")]
        [Resettable]
        public int? RefreshRate
        {
            get { return this.refreshRate ?? (this.refreshRate = 3); }
            set { this.refreshRate = value; }
        }

        #endregion // Model-Bound Properties

        #region Presentation Properties

        /// <summary>
        /// Gets the parent screen that contains this message.
        /// </summary>
        [Hidden]
        public IVisScreen ParentScreen { get; private set; }

        /// <summary>
        /// Gets a value that contains the items that this item displays by default.
        /// </summary>
        [Hidden]
        public override string DisplayString
        {
            get { return MessageURL; }
        }

        #endregion // Presentation Properties

        #region Overrides from EvvofenViewModelBase

        /// <summary>
        /// Gets the collection of owned objects.
        /// <para>No instance validations.</para>
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // Messages own no child view models, so nothing is cascaded to children.
                yield break;
            }
        }

        /// <summary>
        /// Overrides <see cref="IEditableObject.BeginEdit"/> to create a backup of the current state of the object.
        /// </summary>
        public override void BeginEdit()
        {
            base.BeginEdit();
            // The backup is taken only once per session, so a nested BeginEdit does not overwrite
            // the state that CancelEdit restores.
            if (this.beforeEdit == null)
            {
                // A memberwise copy is enough for the backup because every field is a value type
                // or an immutable string. The backup also shares ParentScreen with this instance.
                this.beforeEdit = this.Clone() as VisScreenMessage;
            }
        }

        /// <summary>
        /// Overrides <see cref="IEditableObject.CancelEdit"/> to attempt to abort the current editing session.
        /// </summary>
        public override void CancelEdit()
        {
            base.CancelEdit();
            if (this.beforeEdit != null)
            {
                // Restoring goes through the setters, so MessageURL raises change notifications
                // for the URL and DisplayString. The other setters raise none.
                this.Count = this.beforeEdit.Count;
                this.HoldTime = this.beforeEdit.HoldTime;
                this.Format = this.beforeEdit.Format;
                this.MessageURL = this.beforeEdit.MessageURL;
                // The backup's ID is never zero once it has been read, so restoring it does not
                // request a new ID from the screen.
                this.ID = this.beforeEdit.ID;
                this.Priority = this.beforeEdit.Priority;
                this.RefreshRate = this.beforeEdit.RefreshRate;
            }

            // The backup is cleared even when none existed, so the next BeginEdit starts a fresh
            // snapshot.
            this.beforeEdit = null;
        }

        /// <summary>
        /// Overrides <see cref="IEditableObject.EndEdit"/> to accept any pending changes.
        /// </summary>
        public override void EndEdit()
        {
            base.EndEdit();
            this.beforeEdit = null;
        }

        #endregion // Overrides from EvvofenViewModelBase

        #region ICloneable Method(s)

        /// <summary>
        /// Clones this object into a new instance.
        /// </summary>
        /// <returns>A new instance of this instance.</returns>
        public IVisScreenMessage Clone()
        {
            return this.MemberwiseClone() as VisScreenMessage;
        }

        #endregion // ICloneable Method(s)

        #region IModelParser<VisScreenMessage> Members

        /// <summary>
        /// Applies the state of this instance to the given model.
        /// </summary>
        /// <param name="model">The model instance to whose state this instance should be applied.</param>
        public void ApplyToModel(Model.VisScreenMessage model)
        {
            model.Format = Format;
            model.Count = Count;
            model.HoldTime = HoldTime;
            // Reading ID here can assign a new ID from the parent screen if none was set yet.
            model.ID = ID;
            model.MessageUrl = MessageURL;
            model.Priority = Priority;
            model.RefreshRate = RefreshRate;
        }

        /// <summary>
        /// Parses the given model representation to the state of this instance.
        /// </summary>
        /// <param name="model">The model whose state should be applied to this instance.</param>
        public void ParseModel(Model.VisScreenMessage model)
        {
            Format = model.Format;
            Count = model.Count;
            HoldTime = model.HoldTime;
            // If the model holds ID 0, the next read of ID requests a new ID from the parent
            // screen.
            ID = model.ID;
            MessageURL = model.MessageUrl;
            Priority = model.Priority;
            RefreshRate = model.RefreshRate;
        }

        #endregion // IModelParser<VisScreenMessage> Members
    }
}
