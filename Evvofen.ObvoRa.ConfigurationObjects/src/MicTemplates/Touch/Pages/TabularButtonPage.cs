/*
 * Base for pages that show a grid of equal action buttons, with the grid size supplied by
 * subclasses through RowCount and ColumnCount. BuildObjects creates one captioned button per cell.
 * ArrangeObjects places buttons in row-major order, with wide outer margins at left and right and
 * a single ButtonMargins between cells. Both methods are sealed, so subclasses cannot override
 * either and set the grid through the two counts.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Pages
{
    /// <summary>
    /// Represents a page of that consists of buttons and arranged by tabular principle, so all buttons having equal height and width
    /// </summary>
    public abstract class TabularButtonPage : TouchMicTemplatePage
    {
        #region Protected constructors

        /// <summary>
        /// Creates instance of <see cref="TabularButtonPage"/>
        /// </summary>
        protected TabularButtonPage(ITouchMicTemplate parent)
            : base(parent)
        {
        }

        #endregion

        #region Protected properties

        /// <summary>
        /// Gets row count for current page
        /// </summary>
        protected abstract int RowCount { get; }

        /// <summary>
        /// Gets column count for current page
        /// </summary>
        protected abstract int ColumnCount { get; }

        #endregion

        #region Overridden methods

        /// <summary>
        ///     Builds objects for templates
        /// </summary>
        protected sealed override IList<ITouchMicTemplateObject> BuildObjects()
        {
            var objects = new List<ITouchMicTemplateObject>();
            for (var i = 0; i < RowCount*ColumnCount; i++)
            {
                var actionButton = new ActionButton(this)
                {
                    Caption = "Template Button " + (i + 1).ToString(CultureInfo.InvariantCulture)
                };
                objects.Add(actionButton);
            }
            return objects;
        }

        protected sealed override IList<ITouchMicTemplateObject> ArrangeObjects(IList<ITouchMicTemplateObject> objects)
        {
            var margin = (uint)(Parent.ButtonMargins * 4);
            // Example with Width 800, ButtonMargins 5 and four columns: margin is 20, the gaps and
            // outer margins take 15 + 40 = 55, and each button is 745 / 4 = 186.25 wide. Height
            // keeps one ButtonMargins above, below and between rows, so three rows on Height 480
            // give (480 - 20) / 3 = 153.33.
            var actionButtonDistortion = Parent.ButtonMargins * (ColumnCount - 1) + 2 * margin;
            var actionButtonWidth = (double)((long)Parent.Width - actionButtonDistortion)/ColumnCount;
            var actionButtonHeight = (double)((long)Parent.Height - (RowCount + 1)*(long)Parent.ButtonMargins)/RowCount;
            var actionButtons = objects.OfType<ActionButton>().ToList();
            for (var i = 0; i < RowCount; i++)
            {
                for (var j = 0; j < ColumnCount; j++)
                {
                    var k = i*ColumnCount + j;
                    // Cells beyond the button count stay empty, and buttons beyond the grid keep
                    // their positions.
                    if (actionButtons.Count > k)
                    {
                        var button = actionButtons[k];
                        // Positions use the unrounded size and are truncated only at the end, so
                        // rounding does not build up across cells: the third column starts at 20 +
                        // 2 * 191.25 = 402.5, giving 402.
                        button.Top = (int)(Parent.ButtonMargins + i * (actionButtonHeight + Parent.ButtonMargins));
                        button.Left = (int) (margin + j*(actionButtonWidth + Parent.ButtonMargins));
                        button.Width = (int)actionButtonWidth;
                        button.Height = (int)actionButtonHeight;
                    }
                }
            }
            return objects;
        }

        #endregion
    }
}
