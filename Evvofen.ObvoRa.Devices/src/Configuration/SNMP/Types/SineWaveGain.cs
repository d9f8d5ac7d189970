/*
 * Converts between a gain in decibels and a negative raw SNMP integer, raw = −10^((dB − 20)/20) /
 * 16 × 2^31, truncated toward zero. The int conversions read and write the same decibel value.
 */
using Lextm.SharpSnmpLib;
using System;
using System.Globalization;

namespace Evvofen.ObvoRa.Devices.Configuration.SNMP.Types
{
    public class SineWaveGain : ISnmpDataType<int>
    {
        private double value
        {
            // Only negative raw numbers give a real result: zero yields negative infinity and a
            // positive number yields NaN. Example: 20 dB stores −134217728, which reads back as
            // 20.
            get { return 20.0 * Math.Log10(-((16.0 * ((ISnmpDataType<int>)this).Value) / Math.Pow(2, 31))) + 20.0; }
            set { ((ISnmpDataType<int>)this).Value = (int)(-(Math.Pow(10, (value - 20.0) / 20.0)) / 16.0 * Math.Pow(2, 31)); }
        }

        public static implicit operator double(SineWaveGain d)
        {
            return d.value;
        }

        public static implicit operator SineWaveGain(double s)
        {
            return new SineWaveGain { value = s };
        }

        public static implicit operator int(SineWaveGain d)
        {
            // Convert.ToInt32 rounds halves to even, so 2.5 dB gives 2.
            return Convert.ToInt32(d.value);
        }

        public static implicit operator SineWaveGain(int s)
        {
            return new SineWaveGain { value = s };
        }

        public override string ToString()
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        ISnmpData ISnmpDataType.ToSharpLibType() => new Lextm.SharpSnmpLib.Integer32(((ISnmpDataType<int>)this).Value);

        ISnmpDataType ISnmpDataType.FromSharpLibType(ISnmpData value)
        {
            var result = new SineWaveGain();
            ((ISnmpDataType<int>)result).Value = ((Lextm.SharpSnmpLib.Integer32)value).ToInt32();
            return result;
        }

        int ISnmpDataType<int>.Value { get; set; }
    }
}
