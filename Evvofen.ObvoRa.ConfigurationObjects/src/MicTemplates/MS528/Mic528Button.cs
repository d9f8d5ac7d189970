/*
 * A view model for one button of an MS528 mic template. It is bound to a UI, loads from and saves
 * to a model object, and supports cloning and cancellable editing. A button does one of four
 * things: run an action, send an entry code, open a scroll box, or log out. Setting any one of
 * these to a non-null or true value clears the other three. The colour and caption properties also
 * raise change notifications for the brushes and text derived from them. ParseModel loads the
 * model in a fixed order, and that order decides which conflicting function survives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Media;

using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Validators;
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528
{
    [CustomValidation(typeof(MicButtonValidator), "ValidateButton")]
    public class Mic528Button : EvvofenViewModelBase, IMic528Button, ICloneable<IMic528Button>, IModelParser<Evvofen.ObvoRa.Model.MicTemplates.Mic528Button>
    {
        /// <summary>
        /// 0 means no ID has been assigned yet; the getter then fills it in on first read.
        /// </summary>
        private int id;
        [Key]
        public int ID
        {
            get
            {
                // The field is set to -1 before the parent is asked for the next ID. A read of ID
                // during NextMicButtonID then returns -1 instead of calling back into the parent.
                // A lazily assigned ID raises no change notification.
                if (id == 0)
                { id = -1; id = ParentTemplate.NextMicButtonID(); }
                return id;
            }
            set
            {
                id = value;
                RaisePropertyChanged(() => ID);
            }

        }
        public override string DisplayString
        {
            get
            {
                // Null captions count as empty. ID 3 with captions " Fire " and null gives "3:
                // Fire ".
                return ID.ToString() + ": " + (Caption1 ?? string.Empty).Trim() + " " + (Caption2 ?? string.Empty).Trim();
            }
        }

        public IMic528Template ParentTemplate { get; }

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }
        public Mic528Button(IMic528Template parentTemplate)
        {
            ParentTemplate = parentTemplate;
        }

        private int? buttonActionId;
        public int? ButtonActionID
        {
            get
            {
                return buttonActionId;
            }
            set
            {
                buttonActionId = value;
                RaisePropertyChanged(() => ButtonActionID);
                RaisePropertyChanged(() => ButtonAction);
            }
        }

        /// <summary>
        /// The action is not stored here. It is looked up by ButtonActionID in the parent system's
        /// action list, and is null when the template or system is missing or no action matches.
        /// </summary>
        public VACSAction ButtonAction
        {
            get
            {
                return ParentTemplate?.ParentSystem?.ActionList.FirstOrDefault(a => a.ID == ButtonActionID);
            }
            set
            {
                if (value != null)
                {
                    ScrollBox = null;
                    EntryCode = null;
                    IsLogout = false;

                    // ButtonAction is read back after the ID is set, so the caption default below
                    // comes from the list entry that was found.
                    ButtonActionID = value.ID;

                    // A caption is filled in only when both are blank. Caption1 gets the
                    // description, or the display string when the description is blank.
                    if (string.IsNullOrWhiteSpace(Caption1) && string.IsNullOrWhiteSpace(Caption2))
                        Caption1 = string.IsNullOrWhiteSpace(ButtonAction.Description) ? ButtonAction.DisplayString : ButtonAction.Description;
                }
                else
                {
                    ButtonActionID = null;
                }
            }
        }

        private int? entryCode;
        public int? EntryCode
        {
            get
            {
                return entryCode;
            }
            set
            {
                entryCode = value;
                // Clearing the other functions passes null or false, and those values skip the
                // clearing branch in each setter, so the setters do not loop back into each other.
                if (entryCode != null)
                {
                    ScrollBox = null;
                    ButtonAction = null;
                    IsLogout = false;
                }
                RaisePropertyChanged(() => EntryCode);
            }
        }

        public IMic528Button Clone()
        {
            // MemberwiseClone is shallow: the copy shares the parent, colour records and edit
            // backup. The scroll box is cloned separately so the two buttons do not share it.
            // Assigning it through the setter also clears the copy's action, entry code and logout
            // flag.
            var res = MemberwiseClone() as Mic528Button;
            if (res == null)
                throw new Exception("Something that should never happen has happened.");

            if (ScrollBox != null)
            {
                res.ScrollBox = ScrollBox.Clone();
            }
            return res;
        }

        public string ScrollBoxText
        {
            get
            {
                if (ScrollBox == null)
                    return "";
                return ScrollBox.ScrollItemText;
            }
        }
        private IMic528ScrollBox scrollBox;
        public IMic528ScrollBox ScrollBox
        {
            get
            {
                return scrollBox;
            }
            set
            {
                scrollBox = value;
                if (scrollBox != null)
                {
                    ButtonAction = null;
                    EntryCode = null;
                    IsLogout = false;
                }
                RaisePropertyChanged(() => ScrollBox);
                RaisePropertyChanged(() => ScrollBoxText);
            }
        }

        private Mic528ColorRecord backgroundColor;
        public Mic528ColorRecord BackgroundColor
        {
            get
            {
                // On first read the colour defaults to GetColor(0) and is stored.
                // Mic528ColorRecord overrides Equals but not !=, so the setter compares by
                // reference. A new record with the same code still raises notifications.
                return backgroundColor ?? (backgroundColor = Mic528Colors.GetColor(0));
            }
            set
            {
                if (backgroundColor != value)
                {
                    backgroundColor = value;
                    RaisePropertyChanged(() => BackgroundColor);
                    RaisePropertyChanged(() => BackgroundBrush);
                }
            }
        }
        public Brush BackgroundBrush
        {
            get
            {
                // The brush reads the field, not the property, so it stays null until the colour
                // has been read or set. Each read creates a new brush.
                if (backgroundColor != null)
                    return new SolidColorBrush(backgroundColor.RealColor);

                return null;
            }
        }

        private Mic528ColorRecord textColor;

        public Mic528ColorRecord TextColor
        {
            get
            {
                // On first read the text colour defaults to GetColor(192) and is stored.
                return textColor ?? (textColor = Mic528Colors.GetColor(192));
            }
            set
            {
                if (textColor != value)
                {
                    textColor = value;
                    RaisePropertyChanged(() => TextColor);
                    RaisePropertyChanged(() => TextBrush);
                }
            }
        }
        public Brush TextBrush
        {
            get
            {
                if (textColor != null)
                    return new SolidColorBrush(textColor.RealColor);

                return null;
            }
        }

        private string caption1 = "";
        public string Caption1
        {
            get
            {
                return caption1;
            }
            set
            {
                caption1 = value;
                RaisePropertyChanged(() => Caption1);
                RaisePropertyChanged(() => ButtonText);
            }
        }

        private string caption2 = "";
        public string Caption2
        {
            get
            {
                return caption2;
            }
            set
            {
                caption2 = value;
                RaisePropertyChanged(() => Caption2);
                RaisePropertyChanged(() => ButtonText);
            }
        }
        public string ButtonText
        {
            get
            {
                // The fallback applies only when both captions are exactly empty; null or
                // whitespace captions skip it. Captions "Fire" and "  " give "Fire". Captions ""
                // and "Exit" give a newline followed by "Exit".
                if (Caption1 == "" && Caption2 == "")
                    return "Default Text";
                else
                {
                    var res = Caption1;
                    if (!string.IsNullOrWhiteSpace(Caption2))
                        res += Environment.NewLine + Caption2;
                    return res;
                }
            }
        }

        private bool isLogout;
        public bool IsLogout
        {
            get
            {
                return isLogout;
            }
            set
            {
                isLogout = value;
                if (IsLogout)
                {
                    ButtonAction = null;
                    ScrollBox = null;
                    EntryCode = null;
                }
                RaisePropertyChanged(() => IsLogout);
            }
        }


        #region EditableObject stuff
        private Mic528Button backupItem = null;
        public override void BeginEdit()
        {
            base.BeginEdit();

            // Only the first BeginEdit takes the snapshot, so nested calls keep the original state
            // until an End or Cancel.
            if (backupItem == null)
                backupItem = MemberwiseClone() as Mic528Button;
        }
        public override void CancelEdit()
        {
            base.CancelEdit();
            if (backupItem != null)
            {
                // Values are restored through the setters so that notifications fire. The captions
                // come after ButtonAction, which overwrites any caption the action setter filled
                // in. The action is looked up again by the backup's ID, so an action that has
                // since been removed from the list comes back as null. ID is not restored.
                BackgroundColor = backupItem.BackgroundColor;
                ButtonAction = backupItem.ButtonAction;
                Caption1 = backupItem.Caption1;
                Caption2 = backupItem.Caption2;
                EntryCode = backupItem.EntryCode;
                IsLogout = backupItem.IsLogout;
                ScrollBox = backupItem.ScrollBox;
                TextColor = backupItem.TextColor;
            }
            backupItem = null;
        }
        public override void EndEdit()
        {
            base.EndEdit();
            backupItem = null;
        }
        #endregion

        #region IModelParser stuff
        public void ParseModel(Evvofen.ObvoRa.Model.MicTemplates.Mic528Button model)
        {
            // ButtonActionID is set directly and skips the exclusivity rule. Each later setter
            // that gets a value then clears what came before. A model with action 5 and entry code
            // 12 ends with entry code 12 and no action. Logout beats both, and a scroll box beats
            // everything.
            ID = model.ID;
            // When the model has no colour ID, the current colour or the lazy default is kept.
            if (model.BackgroundColorID != null)
                BackgroundColor = Mic528Colors.GetColor(model.BackgroundColorID.Value);
            ButtonActionID = model.ButtonActionID;
            Caption1 = model.Caption1;
            Caption2 = model.Caption2;
            EntryCode = model.EntryCode;
            IsLogout = model.IsLogout;
            if (model.ScrollBox != null)
            {
                var temp = new Mic528ScrollBox(this);
                temp.ParseModel(model.ScrollBox);
                ScrollBox = temp;
            }
            if (model.TextColorID != null)
                TextColor = Mic528Colors.GetColor(model.TextColorID.Value);
        }

        public void ApplyToModel(Evvofen.ObvoRa.Model.MicTemplates.Mic528Button model)
        {
            model.ID = ID;
            // Reading the colour here creates the lazy default if needed, so a default is written
            // even for a button whose colour was never touched.
            if (BackgroundColor != null)
                model.BackgroundColorID = BackgroundColor.EVVOFENColor;
            model.ButtonActionID = ButtonActionID;
            model.Caption1 = Caption1;
            model.Caption2 = Caption2;
            model.EntryCode = EntryCode;
            model.IsLogout = IsLogout;
            // With no scroll box, model.ScrollBox is left as it was, not cleared.
            if (ScrollBox != null)
            {
                var temp = new Evvofen.ObvoRa.Model.MicTemplates.Mic528ScrollBox();
                ScrollBox.ApplyToModel(temp);
                model.ScrollBox = temp;
            }
            if (TextColor != null)
                model.TextColorID = TextColor.EVVOFENColor;
        }
        #endregion IModelParser stuff
    }
}
