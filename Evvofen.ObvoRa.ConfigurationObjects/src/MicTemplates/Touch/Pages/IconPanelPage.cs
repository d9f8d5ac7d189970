/*
 * Lays out a page whose one object is an icon panel of 40 action icons. BuildObjects creates the
 * panel and its icons. ArrangeObjects stretches the panel across the page inside the margins and
 * sizes each icon to one cell of an 8 by 5 grid. Clone copies the page by cloning each object into
 * a fresh instance.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Pages
{
    /// <summary>
    ///     Represents icon panel page which holds one <see cref="TouchMicTemplateIconPanel" /> object on screen
    /// </summary>
    public class IconPanelPage : TouchMicTemplatePage
    {
        #region Constructors

        /// <summary>
        ///     Creates new instance of <see cref="IconPanelPage" />
        /// </summary>
        public IconPanelPage(ITouchMicTemplate parent)
            : base(parent)
        {
        }

        #endregion

        #region Overridden methods

        protected override IList<ITouchMicTemplateObject> ArrangeObjects(IList<ITouchMicTemplateObject> objects)
        {
            var margin = (uint) (Parent.ButtonMargins*4);
            var iconPanel = objects.OfType<TouchMicTemplateIconPanel>().FirstOrDefault();
            if (iconPanel != null)
            {
                iconPanel.Left = (int) margin;
                iconPanel.Top = (int) Parent.ButtonMargins;
                // With Width 800, Height 480 and ButtonMargins 5, margin is 20, so the panel is
                // 760 by 470 and each icon gets 760 / 8 = 95 by 470 / 5 = 94, with integer
                // division dropping any remainder.
                iconPanel.Width = (int) Parent.Width - (2*(int) margin);
                iconPanel.Height = (int) Parent.Height - (2*(int) Parent.ButtonMargins);
                var width = iconPanel.Width/8;
                var height = iconPanel.Height/5;
                // Only icon sizes are set here; their positions are left as they are.
                foreach (var icon in iconPanel.Icons)
                {
                    icon.Width = width;
                    icon.Height = height;
                }
            }
            return objects;
        }

        /// <summary>
        ///     Builds objects for templates
        /// </summary>
        protected sealed override IList<ITouchMicTemplateObject> BuildObjects()
        {
            var objects = new List<ITouchMicTemplateObject>();
            var iconPanel = new TouchMicTemplateIconPanel(this);
            objects.Add(iconPanel);
            // Forty icons fill the 8 by 5 grid that ArrangeObjects sizes for; invariant culture
            // keeps the captions Icon 1 to Icon 40 the same in every locale.
            for (var i = 0; i < 40; i++)
            {
                iconPanel.Icons.Add(new ActionIcon(iconPanel)
                {
                    Caption = "Icon " + (i + 1).ToString(CultureInfo.InvariantCulture)
                });
            }
            return objects;
        }

        /// <summary>
        ///     Clones current <see cref="IconPanelPage" /> instance
        /// </summary>
        public override ITouchMicTemplatePage Clone()
        {
            var clone = new IconPanelPage(Parent);
            // Whatever the new instance holds is discarded, so it carries only copies of this
            // page's objects.
            clone.Objects.Clear();
            foreach (var obj in Objects)
            {
                clone.Objects.Add(obj.Clone());
            }
            clone.PageNumber = PageNumber;
            return clone;
        }

        #endregion

        #region Exposed variables

        public static string PageType => "IconPanel";

        public override string PageTypeName => PageType;

        #endregion
    }
}
