using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Evvofen.GUI.Tools.MultiBinding
{
    /// <summary>
    /// A converter over several bound values (the WPF interface, named where the GUI tools look
    /// for it).
    /// </summary>
    public interface IMultiValueConverter : System.Windows.Data.IMultiValueConverter
    {
    }

    /// <summary>
    /// Combines two bindings through a multi-value converter into one binding that can be set on
    /// any property: both sources are evaluated against the target's DataContext, and the combined
    /// value is converted for the property it is finally bound to.
    /// </summary>
    public class MultiBinding
    {
        public IMultiValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public Binding Source1 { get; set; }

        public Binding Source2 { get; set; }

        public Binding ApplyToTarget(FrameworkElement target)
        {
            var values = new MultiBindingValues();
            BindingOperations.SetBinding(values, FrameworkElement.DataContextProperty, new Binding(nameof(FrameworkElement.DataContext)) { Source = target });
            if (Source1 != null)
                BindingOperations.SetBinding(values, MultiBindingValues.Value1Property, Source1);
            if (Source2 != null)
                BindingOperations.SetBinding(values, MultiBindingValues.Value2Property, Source2);
            return new Binding(nameof(MultiBindingValues.Values)) { Source = values, Mode = BindingMode.OneWay, Converter = new Adapter(Converter, ConverterParameter) };
        }

        private sealed class MultiBindingValues : FrameworkElement, INotifyPropertyChanged
        {
            public static readonly DependencyProperty Value1Property =
                DependencyProperty.Register("Value1", typeof(object), typeof(MultiBindingValues), new PropertyMetadata(null, Changed));

            public static readonly DependencyProperty Value2Property =
                DependencyProperty.Register("Value2", typeof(object), typeof(MultiBindingValues), new PropertyMetadata(null, Changed));

            public event PropertyChangedEventHandler PropertyChanged;

            public object[] Values
            {
                get { return new[] { GetValue(Value1Property), GetValue(Value2Property) }; }
            }

            private static void Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                var values = (MultiBindingValues)d;
                values.PropertyChanged?.Invoke(values, new PropertyChangedEventArgs(nameof(Values)));
            }
        }

        private sealed class Adapter : IValueConverter
        {
            private readonly IMultiValueConverter converter;
            private readonly object parameter;

            public Adapter(IMultiValueConverter converter, object parameter)
            {
                this.converter = converter;
                this.parameter = parameter;
            }

            public object Convert(object value, Type targetType, object p, CultureInfo culture)
            {
                return converter.Convert((object[])value, targetType, parameter, culture);
            }

            public object ConvertBack(object value, Type targetType, object p, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
