/*
 * A touch mic template page laid out as a tabular grid of four rows by four columns, with the page
 * type string "16Button". Clone makes a deep copy by cloning each object and copying PageNumber.
 */
using System.Windows;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Pages
{
    public class ButtonPage16 : TabularButtonPage
    {
        public ButtonPage16(ITouchMicTemplate parent) : base(parent)
        {
        }

        public static string PageType { get; } = "16Button";
        public override string PageTypeName => PageType;
        public override ITouchMicTemplatePage Clone()
        {
            var result = new ButtonPage16(Parent);
            // Clear drops anything the new page's constructor put in Objects, so the copy holds
            // only clones of this page's objects.
            result.Objects.Clear();
            foreach(var obj in Objects)
            {
                result.Objects.Add(obj.Clone());
            }
            result.PageNumber = PageNumber;
            return result;
        }
        protected override int RowCount => 4;
        protected override int ColumnCount => 4;
    }
}
