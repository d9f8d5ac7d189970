/*
 * Lays out labelled tick marks down a vertical bar. Tick values come in as the comma-separated
 * TicksCSV string. Any change to TicksCSV, Minimum, Maximum or TickStringFormat, or any resize,
 * rebuilds the Ticks list of Tick objects. Each Tick holds a formatted caption and a top offset in
 * pixels, which its Margin exposes for layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration
{
    public partial class TickBar : UserControl
    {

        #region Dependency properties
        public static readonly DependencyProperty TicksCSVProperty =
            DependencyProperty.Register("TicksCSV", typeof(string), typeof(TickBar), new PropertyMetadata(null, TicksCSVChanged));

        /// <summary>
        /// Minimum and Maximum both default to 0 and trigger a recalculation when changed.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(int), typeof(TickBar), new PropertyMetadata(0,TicksCSVChanged));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(int), typeof(TickBar), new PropertyMetadata(0,TicksCSVChanged));
        /// <summary>
        /// Ticks has no change callback. It is the output that RecalculateTicks writes.
        /// </summary>
        public static readonly DependencyProperty TicksProperty = DependencyProperty.Register(
            "Ticks", typeof(IEnumerable), typeof(TickBar), new PropertyMetadata(null));

        /// <summary>
        /// The default format "0;-0" prints values with no decimals and a minus sign on negatives.
        /// </summary>
        public static readonly DependencyProperty TickStringFormatProperty = DependencyProperty.Register(
           "TickStringFormat", typeof(string), typeof(TickBar), new PropertyMetadata("0;-0",TicksCSVChanged));

        #endregion

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public IEnumerable Ticks
        {
            get { return (IEnumerable)GetValue(TicksProperty); }
            set { SetValue(TicksProperty, value); }
        }

        public string TicksCSV
        {
            get { return (string)GetValue(TicksCSVProperty); }
            set { SetValue(TicksCSVProperty, value); }
        }

        public string TickStringFormat
        {
            get { return (string)GetValue(TickStringFormatProperty); }
            set { SetValue(TickStringFormatProperty, value); }
        }


        private static void TicksCSVChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TickBar me = d as TickBar;
            me?.RecalculateTicks();
        }

        private void RecalculateTicks()
        {
            List<Tick> newTicks = new List<Tick>();
            // A null TicksCSV produces an empty Ticks list.
            if (TicksCSV != null)
            {
                // Pixels per value unit. For example, with an ActualHeight of 200, a Minimum of 0
                // and a Maximum of 100, this gives 2.
                double stepHeight = ActualHeight/ (Maximum - Minimum);

                foreach (string wh in TicksCSV.Split(new char[]{',' },StringSplitOptions.RemoveEmptyEntries))
                {
                    // Double.Parse uses the current culture and throws on any entry that is not
                    // numeric.
                    double here = Double.Parse(wh);
                    // Larger values sit higher on the bar. With the example above, the value 25
                    // gives (100-25)*2-9 = 141. The result is then clamped to at most
                    // ActualHeight-18 (182) and at least 0, so the value 100 (-9) becomes 0.
                    double top = (Maximum - here) * stepHeight-9;
                    top = Math.Min(ActualHeight-2*9,top);
                    top=Math.Max(top, 0);
                    newTicks.Add(new Tick(here.ToString(TickStringFormat), top));
                }
            }
            // A new list is assigned each time, so the Ticks property always receives a new value
            // and raises its change.
            Ticks = newTicks;
        }

        public TickBar()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Tick positions depend on ActualHeight, so they are rebuilt whenever the size changes.
        /// </summary>
        private void TickBar_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            RecalculateTicks();
        }
    }

    /// <summary>
    /// Immutable: a recalculation replaces Tick objects rather than changing them.
    /// </summary>
    public class Tick
    {
        public Tick(string caption, double top)
        {
            Caption = caption;
            Top = top;
        }

        public string Caption { get; }
        public double Top { get; }

        /// <summary>
        /// Pushes the label down by Top pixels from the top edge of the bar.
        /// </summary>
        public Thickness Margin
        {
            get
            {
                return new Thickness(0, Top, 0, 0);
            }
        }
    }
}
