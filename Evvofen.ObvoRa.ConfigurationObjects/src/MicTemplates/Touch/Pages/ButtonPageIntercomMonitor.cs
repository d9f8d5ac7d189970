/*
 * Builds and lays out a touch page that pairs an all-zone access-code picker with a numeric
 * access-code entry. When the system has an intercom station that owns actions, the page also gets
 * fixed Intercom and Monitor buttons. The constructor fills Objects through BuildObjects, which
 * also registers the two new actions with the parent system. ArrangeObjects puts the picker in a
 * wide left area, and the entry and buttons in a 175-wide right column. Clone and ParseModel both
 * call CleanupReferences on a constructor-built page before its objects are replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;
using Evvofen.ObvoRa.Types;
using TouchMicTemplatePageModel = Evvofen.ObvoRa.Model.MicTemplates.TouchMicTemplatePage;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Pages
{
    /// <summary>
    /// Implements IPickerMicTemplatePage by exposing its picker's ID through PickerId and offering
    /// Pages as its destination type.
    /// </summary>
    public class ButtonPageIntercomMonitor : TouchMicTemplatePage, IPickerMicTemplatePage
    {
        #region Constructors

        public ButtonPageIntercomMonitor(ITouchMicTemplate parent)
            : base(parent)
        {
            // Every new instance, including the one Clone creates and then empties, runs
            // BuildObjects and may add two actions to the parent system.
            Objects = BuildObjects();
        }

        #endregion

        #region Overridden methods

        protected override IList<ITouchMicTemplateObject> ArrangeObjects(IList<ITouchMicTemplateObject> objects)
        {
            // Horizontal example: with Width 800 and ButtonMargins 5, margin is 20 and deviceWidth
            // is 800 - 60 - 175 = 565, so the picker spans 20 to 585 and the right column spans
            // 605 to 780, leaving a gap of 20 at each edge and between them.
            var margin = (uint) (Parent.ButtonMargins*4);
            var dataEntryWidth = 175;
            var deviceWidth = (long) (Parent.Width - (3*margin) - dataEntryWidth);
            // The height left after five ButtonMargins is split into four rows; Height 480 with
            // ButtonMargins 5 gives 455 / 4 = 113.75, truncated to 113.
            var buttonHeight = (int) ((Parent.Height - (3*Parent.ButtonMargins) - (2*Parent.ButtonMargins))/4.0);
            var touchableHeight = Parent.Height - (2*Parent.ButtonMargins);
            var accessCodePicker = objects.OfType<AllZoneAccessCodePicker>().FirstOrDefault();
            if (accessCodePicker != null)
            {
                accessCodePicker.Left = (int) margin;
                accessCodePicker.Top = (int) Parent.ButtonMargins;
                accessCodePicker.Height = (int) touchableHeight;
                accessCodePicker.Width = (int) deviceWidth;
            }
            var buttons = objects.OfType<ActionButton>().ToList();
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].Left = (int) (2*margin + deviceWidth);
                // Rows are counted from 2, so row 0 holds the data entry and row 1 stays empty;
                // with the numbers above, the first button starts at 5 + 2 * 118 = 241 and the
                // second at 359, ending at 472.
                buttons[i].Top = (int) (Parent.ButtonMargins + (i + 2)*(Parent.ButtonMargins + buttonHeight));
                buttons[i].Width = dataEntryWidth;
                buttons[i].Height = buttonHeight;
            }
            var dataEntry = objects.OfType<TouchMicTemplateDataEntry>().FirstOrDefault();
            if (dataEntry != null)
            {
                dataEntry.Left = (int)(2 * margin + deviceWidth);
                dataEntry.Top = (int)Parent.ButtonMargins;
                dataEntry.Width = dataEntryWidth;
                dataEntry.Height = buttonHeight;
            }
            return objects;
        }

        /// <summary>
        ///     Builds objects for templates
        /// </summary>
        protected sealed override IList<ITouchMicTemplateObject> BuildObjects()
        {
            var objects = new List<ITouchMicTemplateObject>();
            var allZoneAccessCodePicker = new AllZoneAccessCodePicker(this)
            {
                HeaderText = "Destination"
            };
            objects.Add(allZoneAccessCodePicker);
            var accessCode = new TouchMicTemplateDataEntry(this)
            {
                Prompt = "Access Code",
                IsNumeric = true
            };
            objects.Add(accessCode);
            // Only the first IntercomStation device is used; with no system, no device list, no
            // such device, or a device that is not an IActionOwner, the page holds just the picker
            // and the entry.
            var vacs = Parent?.ParentSystem;
            var intercomDevice =
           vacs
               ?.DefaultDeviceList
               ?.FirstOrDefault(d => d.Type == DeviceTypes.IntercomStation);
            var actionOwner = intercomDevice as IActionOwner;
            if (actionOwner != null)
            {
                var intercomAction = new VACSAction(actionOwner)
                {
                    Type = ActionTypes.Intercom
                };

                // Each action is added to the system before its button is created, and the button
                // keeps only the action's ID.
                Parent.ParentSystem.AddAction(intercomAction);
                var intercomButton = new FixedActionButton(this, intercomAction.ID)
                {
                    Caption = "Intercom"
                };
                objects.Add(intercomButton);
                var monitorAction = new VACSAction(actionOwner)
                {
                    Type = ActionTypes.MonitorStationAll
                };

                Parent.ParentSystem.AddAction(monitorAction);
                var monitorButton = new FixedActionButton(this, monitorAction.ID)
                {
                    Caption = "Monitor"
                };
                objects.Add(monitorButton);
            }
            return objects;
        }

        #endregion

        #region Exposed variables

        public static string PageType => "IAccessCodePickerIM";

        public override string PageTypeName => PageType;

        public IEnumerable<ActionDestinationTypes> DestinationTypes
        {
            get { yield return ActionDestinationTypes.Pages; }
        }

        public int PickerId
        {
            get
            {
                // Uses the first picker in Objects, or 0 when there is none.
                var accessCodePicker = Objects.OfType<AllZoneAccessCodePicker>().FirstOrDefault();
                return accessCodePicker?.ID ?? 0;
            }
        }

        /// <summary>
        ///     Clones current <see cref="ButtonPageIntercomMonitor" /> instance
        /// </summary>
        public override ITouchMicTemplatePage Clone()
        {
            // The constructor builds default objects. They are cleared, with the actions their
            // buttons registered, so the clone holds copies of this page's objects instead.
            var clone = new ButtonPageIntercomMonitor(Parent);
            clone.CleanupReferences();
            clone.Objects.Clear();
            foreach (var obj in Objects)
            {
                clone.Objects.Add(obj.Clone());
            }
            clone.PageNumber = PageNumber;
            return clone;
        }

        /// <summary>
        ///     Parses the page model and uses it to populate current instance
        /// </summary>
        /// <param name="model">TouchMicTemplatePage XML object</param>
        public override void ParseModel(TouchMicTemplatePageModel model)
        {
            // The actions of the buttons the constructor created leave the system with those
            // buttons. The base then runs, and every ActionButton is dropped and rebuilt from the
            // model. Saved buttons therefore replace the ones the constructor created, and a model
            // with no buttons leaves none.
            CleanupReferences();
            base.ParseModel(model);
            // The buttons are copied to a list first, so removing them does not alter the
            // collection being enumerated.
            var actionButtons = Objects.OfType<ActionButton>().ToList();
            foreach (var actionButton in actionButtons)
            {
                Objects.Remove(actionButton);
            }
            foreach (var buttonModel in model.Buttons)
            {
                // Each restored button is a FixedActionButton bound to the saved ActionID,
                // whatever kind of ActionButton was removed.
                var button = new FixedActionButton(this, buttonModel.ActionID);
                button.ParseModel(buttonModel);
                Objects.Add(button);
            }
        }

        #endregion
    }
}
