/*
 * Builds a touch mic template page with one zone group picker on the left and four action buttons
 * stacked in a column on the right, all sized from the parent template's Width, Height and
 * ButtonMargins. The constructor calls BuildObjects, which creates the objects and hands them to
 * ArrangeObjects for positioning. DestinationTypes offers only group destinations, and PickerId
 * exposes the picker's ID.
 */
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;
using Evvofen.ObvoRa.Model.MicTemplates;
using TouchMicTemplatePage = Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract.TouchMicTemplatePage;
using Evvofen.ObvoRa.Types;
using System.Collections.Generic;
using System.Linq;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Pages
{
    public class ButtonPage4ZoneGroupPicker: TouchMicTemplatePage, IPickerMicTemplatePage
    {

        public static string PageType { get; } = "ZonePickerW4";
        public override string PageTypeName => PageType;
        public ButtonPage4ZoneGroupPicker(ITouchMicTemplate parent): base(parent)
        {
            Objects = BuildObjects();
        }

        /// <summary>
        /// It is sealed, so no derived class can override it, and the constructor's call always
        /// runs this version.
        /// </summary>
        protected override sealed IList<ITouchMicTemplateObject> BuildObjects()
        {
            IList<ITouchMicTemplateObject> result = new List<ITouchMicTemplateObject>();
            var picker = new ZoneGroupPicker(this) { HeaderText = "Destination" };
            result.Add(picker);
            for(var i = 0; i < 4; i++)
            {
                var button = new ActionButton(this) { Caption = "Template Button " + (i + 1).ToString() };
                result.Add(button);
            }
            result = ArrangeObjects(result);
            
            return result;
        }

        protected override sealed IList<ITouchMicTemplateObject> ArrangeObjects(IList<ITouchMicTemplateObject> objects)
        {
            // With ButtonMargins 5, Parent.Width 800 and Parent.Height 480, spacing is 20 and
            // pickerWidth is 800 - 60 - 175 = 565. buttonHeight is (480 - 15 - 10) / 4 = 113.75,
            // truncated to 113, and pickerHeight is 470. The picker then spans x 20 to 585, and
            // the buttons sit at x 605 with tops 5, 123, 241 and 359.
            var spacing = Parent.ButtonMargins * 4;
            var buttonWidth = 175;

            var pickerWidth = Parent.Width - 3 * spacing - buttonWidth;

            var buttonHeight = (int) ((Parent.Height - 3 * Parent.ButtonMargins - 2*Parent.ButtonMargins)/ 4d);
            var pickerHeight = Parent.Height - 2*Parent.ButtonMargins;
          
            var picker = objects.OfType<ZoneGroupPicker>().FirstOrDefault();

            if (picker != null)
            {
                picker.Left = (int)spacing;
                picker.Top = (int)Parent.ButtonMargins;
                picker.Height = (int)pickerHeight;
                picker.Width = (int)pickerWidth;
            }
            // Every ActionButton in the list is stacked, not only four. Without a picker the
            // buttons keep the same column.
            var buttons = objects.OfType<ActionButton>().ToList();
            for (var i =0; i < buttons.Count; i++)
            {
                buttons[i].Left = (int)(2*spacing + pickerWidth);
                buttons[i].Top = (int) (Parent.ButtonMargins + i * (Parent.ButtonMargins + buttonHeight));
                buttons[i].Width = buttonWidth;
                buttons[i].Height = buttonHeight;
            }
            return objects;

        }


        public IEnumerable<ActionDestinationTypes> DestinationTypes
        {
            get
            {
                yield return ActionDestinationTypes.Group;
            }
        }

        public int PickerId
        {
            get
            {
                // Returns 0 when the page holds no ZoneGroupPicker.
                var picker = Objects.OfType<ZoneGroupPicker>().FirstOrDefault();
                if (picker != null)
                {
                    return picker.ID;
                }
                return 0;
            }
        }

        public override ITouchMicTemplatePage Clone()
        {
            var result = new ButtonPage4ZoneGroupPicker(Parent);
            // The constructor already built a fresh picker and four buttons, and clearing them
            // keeps only clones of this page's objects.
            result.Objects.Clear();
            foreach(var obj in Objects)
            {
                result.Objects.Add(obj.Clone());
            }
            result.PageNumber = PageNumber;
            return result;
        }
    }
}
