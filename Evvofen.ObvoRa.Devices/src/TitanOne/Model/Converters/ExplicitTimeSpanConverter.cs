using System;
using System.ComponentModel;
using System.Globalization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model.Converters
{
    /// <summary>
    /// A <see cref="TypeConverter"/> for serializing and deserializing <see cref="TimeSpan"/>s in the following way:
    /// <code>
    /// 0d:0h:0m:0s
    /// </code>
    /// </summary>
    public class ExplicitTimeSpanConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <param name="sourceType">A <see cref="T:System.Type" /> that represents the type you want to convert from.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="sourceType" /> parameter is null.
        /// </exception>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings can be parsed, and everything else goes to the base converter.
            return (sourceType == typeof(string)) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Returns whether this converter can convert the object to the specified type, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <param name="destinationType">A <see cref="T:System.Type" /> that represents the type you want to convert to.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="destinationType" /> parameter is null.
        /// </exception>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // This checks the destination against ExplicitTimeSpan, but ConvertTo below switches
            // on the value's type and returns a string.
            return (destinationType == typeof(ExplicitTimeSpan)) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo" /> to use as the current culture.</param>
        /// <param name="value">The <see cref="T:System.Object" /> to convert.</param>
        /// <returns>
        /// An <see cref="T:System.Object" /> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.NotSupportedException">
        /// The conversion cannot be performed.
        /// </exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                var stringValue = (string)value;
                // Parts are separated by ':' and told apart by their unit suffix, so order does
                // not matter. For example, "1d:2h:3m:4s" gives 1 day, 2 hours, 3 minutes and 4
                // seconds, which is 93784 seconds.
                var splitDurations = stringValue.Split(':');
                var result = TimeSpan.FromTicks(0);
                // A part with no known suffix is skipped without error, and a repeated unit adds
                // up. For example, "1h:1h" gives 2 hours.
                foreach (var duration in splitDurations)
                {
                    if (duration.EndsWith(@"d"))
                    {
                        // The number before the suffix must be a whole integer, otherwise
                        // int.Parse throws FormatException. An empty string yields a zero
                        // TimeSpan.
                        result = result.Add(TimeSpan.FromDays(int.Parse(duration.Substring(0, duration.Length - 1))));
                    }
                    else if (duration.EndsWith(@"h"))
                    {
                        result = result.Add(TimeSpan.FromHours(int.Parse(duration.Substring(0, duration.Length - 1))));
                    }
                    else if (duration.EndsWith(@"m"))
                    {
                        result = result.Add(TimeSpan.FromMinutes(int.Parse(duration.Substring(0, duration.Length - 1))));
                    }
                    else if (duration.EndsWith(@"s"))
                    {
                        result = result.Add(TimeSpan.FromSeconds(int.Parse(duration.Substring(0, duration.Length - 1))));
                    }
                }
                return new ExplicitTimeSpan(result);
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo" />. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="T:System.Object" /> to convert.</param>
        /// <param name="destinationType">The <see cref="T:System.Type" /> to convert the <paramref name="value" /> parameter to.</param>
        /// <returns>
        /// An <see cref="T:System.Object" /> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="destinationType" /> parameter is null.
        /// </exception>
        /// <exception cref="T:System.NotSupportedException">
        /// The conversion cannot be performed.
        /// </exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is ExplicitTimeSpan)
            {
                var duration = (ExplicitTimeSpan)value;
                // Only Days, Hours, Minutes and Seconds are written, so fractions of a second are
                // lost. A negative span writes each part with its own minus sign.
                return $@"{duration.Value.Days}d:{duration.Value.Hours}h:{duration.Value.Minutes}m:{duration.Value.Seconds}s";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
