/*
 * A touch mic template page laid out as a tabular grid of two rows and a single column, with the
 * page type string "2Button". Clone produces a deep copy of its objects and keeps the same
 * PageNumber.
 */
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Pages
{
    public class ButtonPage2 : TabularButtonPage
    {
        public static string PageType { get; } = "2Button";
        public override string PageTypeName => PageType;
        public ButtonPage2(ITouchMicTemplate parent) : base(parent)
        {
        }

        public override ITouchMicTemplatePage Clone()
        {
            var result = new ButtonPage2(Parent);
            // The new page's own objects are discarded first, so the copy ends up with only clones
            // of this page's objects.
            result.Objects.Clear();
            foreach(var obj in Objects)
            {
                result.Objects.Add(obj.Clone());
            }
            result.PageNumber = PageNumber;
            return result;
        }
        protected override int RowCount => 2;
        protected override int ColumnCount => 1;


    }
}
