using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Pages
{
    /// <summary>
    /// Lays the page out as four rows of two buttons each.
    /// </summary>
    public class ButtonPage8 : TabularButtonPage
    {
        public static string PageType { get; } = "8Button";
        public override string PageTypeName => PageType;
        public ButtonPage8(ITouchMicTemplate parent) : base(parent)
        {
        }

        protected override int RowCount => 4;
        protected override int ColumnCount => 2;

        /// <summary>
        /// Clearing removes the objects the constructor created, so only the copied objects remain.
        /// Parent and PageNumber carry over unchanged.
        /// </summary>
        public override ITouchMicTemplatePage Clone()
        {
            var result = new ButtonPage8(Parent);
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
