using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration
{
    /// <summary>
    /// A vertical level meter (missing from the first commit; written from its callers): the bar
    /// rises from LowerBound to Value, green up to GreenCutoff, yellow up to YellowCutoff, red above,
    /// with Caption1 under it.
    /// </summary>
    public class VUMeter : FrameworkElement
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(VUMeter), new FrameworkPropertyMetadata(-60.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty LowerBoundProperty = DependencyProperty.Register(
            "LowerBound", typeof(int), typeof(VUMeter), new FrameworkPropertyMetadata(-60, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty UpperBoundProperty = DependencyProperty.Register(
            "UpperBound", typeof(int), typeof(VUMeter), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty GreenCutoffProperty = DependencyProperty.Register(
            "GreenCutoff", typeof(int), typeof(VUMeter), new FrameworkPropertyMetadata(-20, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty YellowCutoffProperty = DependencyProperty.Register(
            "YellowCutoff", typeof(int), typeof(VUMeter), new FrameworkPropertyMetadata(-10, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty Caption1Property = DependencyProperty.Register(
            "Caption1", typeof(string), typeof(VUMeter), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int LowerBound
        {
            get { return (int)GetValue(LowerBoundProperty); }
            set { SetValue(LowerBoundProperty, value); }
        }

        public int UpperBound
        {
            get { return (int)GetValue(UpperBoundProperty); }
            set { SetValue(UpperBoundProperty, value); }
        }

        public int GreenCutoff
        {
            get { return (int)GetValue(GreenCutoffProperty); }
            set { SetValue(GreenCutoffProperty, value); }
        }

        public int YellowCutoff
        {
            get { return (int)GetValue(YellowCutoffProperty); }
            set { SetValue(YellowCutoffProperty, value); }
        }

        public string Caption1
        {
            get { return (string)GetValue(Caption1Property); }
            set { SetValue(Caption1Property, value); }
        }

        protected override void OnRender(DrawingContext dc)
        {
            var caption = string.IsNullOrEmpty(Caption1) ? null
                : new FormattedText(Caption1, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 11, Brushes.Black, 1.0);
            var barHeight = Math.Max(0, ActualHeight - (caption?.Height ?? 0));
            dc.DrawRectangle(Brushes.Black, null, new Rect(0, 0, ActualWidth, barHeight));

            if (UpperBound > LowerBound)
            {
                // The bar is drawn in three bands, each clipped to the current value.
                var value = Math.Max(LowerBound, Math.Min(UpperBound, Value));
                DrawBand(dc, LowerBound, Math.Min(value, GreenCutoff), Brushes.LimeGreen, barHeight);
                DrawBand(dc, GreenCutoff, Math.Min(value, YellowCutoff), Brushes.Yellow, barHeight);
                DrawBand(dc, YellowCutoff, value, Brushes.Red, barHeight);
            }

            if (caption != null)
                dc.DrawText(caption, new Point((ActualWidth - caption.Width) / 2, barHeight));
        }

        private void DrawBand(DrawingContext dc, double from, double to, Brush brush, double barHeight)
        {
            from = Math.Max(from, LowerBound);
            to = Math.Min(to, UpperBound);
            if (to <= from)
                return;
            var scale = barHeight / (UpperBound - LowerBound);
            dc.DrawRectangle(brush, null, new Rect(0, barHeight - (to - LowerBound) * scale, ActualWidth, (to - from) * scale));
        }
    }
}
