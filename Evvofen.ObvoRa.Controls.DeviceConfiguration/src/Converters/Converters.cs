/*
 * WPF value converters for the device configuration views turn booleans, device records and
 * ambient modes into brushes, visibility and enabled flags. Each converter keeps no state apart
 * from the brushes set on it, so one instance can serve many bindings. The Convert methods shown
 * return null rather than throwing when the input has an unexpected type, and only
 * InverseBooleanConverter converts back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Converters;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration.Converters
{
    public class EnabledForegroundConverter:BooleanConverter
    {
        public EnabledForegroundConverter()
        {
            // The brushes are created once per converter instance; the false brush is grey with
            // alpha 170 of 255, so it is partly see-through.
            FalseValue = new SolidColorBrush(Color.FromArgb(170, 204, 204, 204));
            TrueValue = new SolidColorBrush(Colors.Black);
            NullValue = new SolidColorBrush(Colors.Transparent);
        }
    }

    public class MonitorTestRunLevelVisibilityConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a Visibility target is handled. Null, a value that is not an IDevice, or any
            // unlisted device type gives Collapsed, which also removes the element from layout;
            // any other target type gets null.
            if (targetType == typeof (Visibility))
            {
                var d = value as IDevice;
                return (d != null && (d.IsDnaAmp
                                      || d.IsTitanPowerAmpUnit
                                      || d.Type == DeviceTypes.Protocol
                                      || d.Type == DeviceTypes.TitanMMS
                                      || d.Type == DeviceTypes.TiNMPA
                                      || d.Type == DeviceTypes.ProtocolAmp
                                      || d.Type == DeviceTypes.ProtocolDsp
                                      || d.Type == DeviceTypes.ProtocolMixer
                                      || d.Type == DeviceTypes.DigitalPA))
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class AmbientModeEnabledConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Unboxing throws for null or for a value of another type, and the catch swallows
                // that so the method returns null. Only an AmbientMode gives a bool, true for
                // every mode except Adapt.
                var d = (AmbientMode) value;
                return d != AmbientMode.Adapt;
            }
            catch
            {
                // ignored
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    
    public class BoolToBrushConverter: IValueConverter
    {
        public Brush TrueBrush { get; set; }
        public Brush FalseBrush { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // TrueBrush and FalseBrush are set by whoever uses the converter; an unset brush makes
            // its case return null, as does any non-bool input.
            if (value is bool)
            {
                if ((bool)value) return TrueBrush;
                if (!(bool)value) return FalseBrush;
            }
            return null;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("One-Way Converter");
        }
    }

    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converts only when the value is a boxed bool and the target is exactly bool; a bool?
            // target, a null value or any other type gives null. The same rule holds in both
            // directions.
            if (value != null && value.GetType() == targetType && targetType == typeof (bool))
            {
                return !(bool) value;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value.GetType() == targetType && targetType == typeof(bool))
            {
                return !(bool)value;
            }
            return null;
        }
    }
}
