/*
 * Converts between a threshold in decibels and the raw SNMP integer, raw = 10^((dB − 23.0103)/20)
 * / 16 × 2^31, rounded by Convert.ToInt32. Both int conversions treat the int as whole decibels.
 */
using Lextm.SharpSnmpLib;
using System;
using System.Globalization;

namespace Evvofen.ObvoRa.Devices.Configuration.SNMP.Types
{
    public class Threshold : ISnmpDataType<int>
    {
        private double Value
        {
            // Example: 23.0103 stores 134217728 and reads back as 23.0103. A raw zero reads as
            // negative infinity and a negative raw value as NaN.
            get { return 20.0 * Math.Log10(16.0 * ((ISnmpDataType<int>)this).Value / Math.Pow(2, 31)) + 23.0103; }
            // Convert.ToInt32 throws OverflowException when the result leaves the int range, which
            // happens above about 47.09 dB.
            set { ((ISnmpDataType<int>)this).Value = Convert.ToInt32(Math.Pow(10, (value - 23.0103) / 20.0) / 16.0 * Math.Pow(2, 31)); }
        }

        public static implicit operator double(Threshold d)
        {
            return d.Value;
        }

        public static implicit operator Threshold(double s)
        {
            return new Threshold { Value = s };
        }

        public static implicit operator int(Threshold d)
        {
            return Convert.ToInt32(d.Value);
        }

        public static implicit operator Threshold(int s)
        {
            return new Threshold { Value = s };
        }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        ISnmpData ISnmpDataType.ToSharpLibType() => new Lextm.SharpSnmpLib.Integer32(((ISnmpDataType<int>)this).Value);

        ISnmpDataType ISnmpDataType.FromSharpLibType(ISnmpData value)
        {
            var result = new Threshold();
            ((ISnmpDataType<int>)result).Value = ((Lextm.SharpSnmpLib.Integer32)value).ToInt32();
            return result;
        }

        int ISnmpDataType<int>.Value { get; set; }
    }
}
