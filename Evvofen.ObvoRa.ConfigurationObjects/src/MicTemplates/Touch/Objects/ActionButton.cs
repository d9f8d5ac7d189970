/*
 * A touch mic template button that is backed by a VACSAction and mirrors that action in the UI and
 * in the saved model. On construction it picks the first AudioSwitcherDeviceOmni in the parent
 * system's default device list. If that device is an IActionOwner, it creates a new action there
 * and subscribes to the action's changes. Caption, result id and the model's action fields are all
 * read from the action, so the action's Description is the caption. ParseModel looks the action up
 * by ID in ParentSystem.ActionList, so actions must already be loaded there before buttons are
 * parsed.
 */
using System;
using System.Linq;
using System.Text;
using Evvofen.ObvoRa.ConfigurationObjects;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.Types;
using System.Windows.Media;
using System.ComponentModel;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Pages;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Helpers;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects
{
    public class ActionButton : TouchMicTemplateObject, IActionButton
    {
        /// <summary>
        /// Stays null when no suitable owner device was found at construction and none has been
        /// assigned since.
        /// </summary>
        private VACSAction _buttonAction;

        private Color _backgroundColor= Color.FromArgb( 255, 54, 134, 197);
        private Color _textColor = Colors.White;
        private bool _confirm;
        /// <summary>
        /// Zero means no override, so ResultId falls back to the action's ID.
        /// </summary>
        private ushort _overrideResultId;

        public ActionButton(ITouchMicTemplatePage page)
            : base(page)
        {
            CreateAction();
        }

        private void CreateAction()
        {
            // Every step is null-conditional, so a missing parent, system or device list leaves
            // the button without an action. Only the first device of that type is checked; if it
            // is not an IActionOwner, the cast yields null and no action is made.
            var obj = Page.Parent?.ParentSystem?.DefaultDeviceList?.FirstOrDefault(d => d.Type == DeviceTypes.AudioSwitcherDeviceOmni) as IActionOwner;
            if (obj != null)
            {
                VACSAction a = new VACSAction(obj);
                obj.AddAction(a);
                _buttonAction = a;
                _buttonAction.PropertyChanged += buttonAction_PropertyChanged;
            }
        }

        /// <summary>
        /// Passing false leaves _buttonAction null, so the action has to be supplied through
        /// ButtonAction later.
        /// </summary>
        protected ActionButton(ITouchMicTemplatePage page, bool createNew)
            : base(page)
        {
            if (createNew)
            {
                CreateAction();
            }
        }

        public override string DisplayString
        {
            get
            {
                return string.Format("{0}: {1}", ID, Caption);
            }
        }

        public IVacs ParentSystem
        {
            get
            {
                // Unlike CreateAction, Page.Parent is not null-checked here.
                return Page.Parent.ParentSystem;
            }
        }

        public string PreviewCaption
        {
            get
            {
                // Turns the two-character sequence backslash-n into a real line break for the
                // preview, so "Zone\n1" shows on two lines.
                return Caption?.Replace("\\n", Environment.NewLine);
            }
        }

        public string Caption
        {
            get
            {
                // An action whose Type is 0 counts as no action, so the caption is empty even if a
                // Description is stored.
                if (ButtonAction != null && ButtonAction.Type != 0)
                {
                    return ButtonAction.Description;
                }

                return string.Empty;
            }
            set
            {
                // Without an action the value is dropped, and no notification is raised here
                // directly.
                if (ButtonAction != null)
                {
                    ButtonAction.Description = value;
                }
            }
        }

        public ushort ResultId
        {
            get
            {
                // Example: with no override and an action ID of 12 this returns 12; after ResultId
                // = 5 it returns 5 whatever the action is.
                if (_overrideResultId == 0 && ButtonAction != null)
                    return (ushort)ButtonAction.ID;
                else
                    return _overrideResultId;
            }
            set
            {
                _overrideResultId = value;
            }
        }

        public override string ActionDescription
        {
            get
            {
                StringBuilder sb = new StringBuilder();


                // Uses the same Type != 0 rule as Caption, giving for example "Caption: Hall,
                // Action: <Type>(<ExtraInfo>)", or an empty string otherwise.
                if (ButtonAction != null && ButtonAction.Type != 0)
                {
                    sb.Append("Caption: " + Caption.Trim() + ", ");
                    sb.Append($"Action: {ButtonAction.Type}({ButtonAction.ExtraInfo})");
                }

                return sb.ToString();
            }
        }
        public override Model.MicTemplates.TouchMicTemplateObject GenerateModel()
        {
            Model.MicTemplates.TouchMicTemplateActionButton model = new Model.MicTemplates.TouchMicTemplateActionButton();

            ApplyToModel(model);

            return model;
        }

        public void ApplyToModel(Model.MicTemplates.TouchMicTemplateActionButton model)
        {
            // Base fields are written first; the lines below then set the button-specific ones.
            base.ApplyToModel(model);

            if (ButtonAction!=null)
            {
                model.ActionID = ButtonAction.ID;
                model.ActionType = ButtonAction.Type.ToString();
                // The model's ResultId is always the action ID, so a value set through the
                // ResultId property is not written out.
                model.ResultId = ButtonAction.ID;
            }

            model.BackgroundColor = ColorSerializer.SerializeColor(BackgroundColor);
            model.Caption = Caption;
            model.Confirm = Confirm;
            model.FontSize = FontSize;
            model.Index = Index;
            model.TextColor = ColorSerializer.SerializeColor(TextColor);
            model.Top = Top;
            model.Left = Left;
            model.Width = Width;
            model.Height = Height;
        }

        public override void ParseModel(Model.MicTemplates.TouchMicTemplateObject model)
        {
            ParseModel(model as Model.MicTemplates.TouchMicTemplateActionButton);
        }

        public void ParseModel(Model.MicTemplates.TouchMicTemplateActionButton model)
        {
            base.ParseModel(model);

            if (ParentSystem != null)
            {
                // An ActionID of 0 keeps the current action. A non-zero ID that is not in the list
                // sets ButtonAction to null.
                if (model.ActionID != 0)
                {
                    ButtonAction = ParentSystem.ActionList.FirstOrDefault(a => a.ID == model.ActionID);
                }
            }

            // A blank colour string keeps the current colour, which is the default on a fresh
            // button.
            if (!string.IsNullOrWhiteSpace(model.BackgroundColor))
                BackgroundColor = ColorSerializer.DeserializeColor(model.BackgroundColor);
            if (!string.IsNullOrWhiteSpace(model.TextColor))
                TextColor = ColorSerializer.DeserializeColor(model.TextColor);
            // Caption is assigned after ButtonAction, so the text lands on the looked-up action's
            // Description.
            Caption = model.Caption;
            Confirm = model.Confirm;
        }

        public void MergeInto(IActionButton btn)
        {
            // Only the action contents and Confirm are merged; colours and geometry stay as they
            // are on btn.
            btn.ButtonAction.MergeFrom(ButtonAction);
            btn.Confirm = Confirm;
        }

        public bool Confirm
        {
            get
            {
                return _confirm;
            }
            set
            {
                if (_confirm != value)
                {
                    _confirm = value;

                    RaisePropertyChanged(() => Confirm);
                }
            }
        }

        public virtual VACSAction ButtonAction
        {
            get
            {
                // Reading this property has a side effect: on a ButtonPage4ZoneGroupPicker page,
                // every read forces the action's CanChangeDestination to false.
                if (_buttonAction != null
                    && Page is ButtonPage4ZoneGroupPicker)
                {
                    _buttonAction.CanChangeDestination = false;
                }
                return _buttonAction;
            }
            set
            {
                if (_buttonAction != value)
                {
                    _buttonAction = value;
                    // Subscribing lets later changes to the new action refresh Caption and
                    // PreviewCaption.
                    if (_buttonAction != null)
                        _buttonAction.PropertyChanged += buttonAction_PropertyChanged;

                    // Caption is raised too, because it is derived from the action.
                    RaisePropertyChanged(() => Caption);
                    RaisePropertyChanged(() => ButtonAction);
                }
            }
        }

        public override ITouchMicTemplateObject Clone()
        {
            // The copied action is added to the system list so that ParseModel can later find it
            // by ID.
            var act = ButtonAction.Clone();
            ParentSystem.ActionList.Add(act);

            // The public constructor also runs CreateAction, which creates and registers one more
            // action before the initializer replaces it with act. Confirm is not copied.
            ActionButton btn = new ActionButton(Page)
            {
                BackgroundColor = this.BackgroundColor,
                TextColor = this.TextColor,
                ButtonAction = act,
                Height = Height,
                Left = Left,
                Top = Top,
                Width = Width
            };



            return btn;
        }

        private void buttonAction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other action property are ignored.
            if (e.PropertyName == "DisplayString" // generates when we reassign Destination of action
                || e.PropertyName == "Type" // generates when user changes type of action dropdown
                || e.PropertyName == "Description") // generates when user want to force to use custom text
            {
                RaisePropertyChanged(() => Caption); // show current state display string
                RaisePropertyChanged(() => PreviewCaption);
            }
        }

        public override string ToString()
        {
            return Caption;
        }

        public Color BackgroundColor
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                if (_backgroundColor != value)
                {
                    _backgroundColor = value;
                    RaisePropertyChanged(() => BackgroundColor);
                    RaisePropertyChanged(() => BackgroundBrush);
                }
            }
        }

        public Brush BackgroundBrush
        {
            get
            {
                // A new brush is built on each read; the BackgroundColor setter raises
                // BackgroundBrush so that bindings read it again.
                return new SolidColorBrush(BackgroundColor);
            }
        }

        public Color TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                if (_textColor != value)
                {
                    _textColor = value;
                    RaisePropertyChanged(() => TextColor);
                    RaisePropertyChanged(() => TextBrush);
                }
            }
        }

        public Brush TextBrush
        {
            get
            {
                // A new brush is built on each read; the TextColor setter raises TextBrush so that
                // bindings refresh.
                return new SolidColorBrush(TextColor);
            }
        }
    }
}
