/*
 * A touch mic template page holding a single FasWidget that fills the whole page. The constructor
 * builds it through BuildObjects and ArrangeObjects, and Clone copies the page by cloning each
 * object and copying PageNumber.
 */
using System.Collections.Generic;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;
using Evvofen.ObvoRa.Model.MicTemplates;
using TouchMicTemplatePage = Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract.TouchMicTemplatePage;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Pages
{
    public class ButtonPageFasWidget : TouchMicTemplatePage
    {
        public static string PageType { get; } = "FasPage" ;
        public ButtonPageFasWidget(ITouchMicTemplate parent) : base(parent)
        {
           Objects = BuildObjects();
        }

        public override ITouchMicTemplatePage Clone()
        {
            var result = new ButtonPageFasWidget(Parent);
            // Removes the widget the constructor created, so the copy holds only clones of this
            // page's objects.
            result.Objects.Clear();
            foreach (var obj in Objects)
            {
                result.Objects.Add(obj.Clone());
            }
            result.PageNumber = PageNumber;
            return result;
        }
        public override string PageTypeName => PageType;
        protected override sealed IList<ITouchMicTemplateObject> BuildObjects()
        {
            IList<ITouchMicTemplateObject> result = new List<ITouchMicTemplateObject>
            {
               new FasWidget(this)
            };
            // ArrangeObjects changes the objects in place and returns the same list, so its result
            // can be ignored here.
            ArrangeObjects(result);
            return result;
        }
        protected override IList<ITouchMicTemplateObject> ArrangeObjects(IList<ITouchMicTemplateObject> objects)
        {
            // Only the first FasWidget is placed, at the page origin with the page's Width and
            // Height truncated to int. Any other objects are left untouched.
            var widget = objects.OfType<FasWidget>().FirstOrDefault();
            if (widget != null)
            {
                widget.Top = 0;
                widget.Left = 0;
                widget.Width = (int)Width;
                widget.Height = (int)Height;
            }
            return objects;
        }
    }
}
