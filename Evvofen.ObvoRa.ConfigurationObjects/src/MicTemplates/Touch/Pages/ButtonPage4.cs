/*
 * A touch mic template page laid out as a two-by-two tabular grid, with the page type string
 * "4Button". Clone creates a new page for the same parent, fills it with clones of each object and
 * copies PageNumber.
 */
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Pages
{
    public class ButtonPage4 : TabularButtonPage
    {
        public static string PageType { get; } = "4Button";
        public override string PageTypeName => PageType;
        public ButtonPage4(ITouchMicTemplate parent) : base(parent)
        {
        }

        public override ITouchMicTemplatePage Clone()
        {
            var result = new ButtonPage4(Parent);
            // Clearing first removes whatever the constructor placed in Objects, so only the
            // cloned objects remain.
            result.Objects.Clear();
            foreach(var obj in Objects)
            {
                result.Objects.Add(obj.Clone());
            }
            result.PageNumber = PageNumber;
            return result;
        }
        protected override int RowCount => 2;
        protected override int ColumnCount => 2;
    }
}
