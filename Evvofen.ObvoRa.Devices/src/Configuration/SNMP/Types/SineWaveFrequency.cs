/*
 * Converts between a frequency in hertz and the raw SNMP integer, where raw = hertz × 2 / 48000 ×
 * 2^31. The raw number is what travels as Integer32.
 */
using Lextm.SharpSnmpLib;
using System;
using System.Globalization;
using System.Linq;

namespace Evvofen.ObvoRa.Devices.Configuration.SNMP.Types
{
    public class SineWaveFrequency : ISnmpDataType<int>
    {
        private int value
        {
            // For example, 1000 Hz stores 89478485 and reads back as 1000, while 24000 Hz would
            // reach 2^31 and is clamped to Int32.MaxValue. Inside the setter, value is the
            // assigned number, not this property.
            get { return (int)Math.Round((48000.0 * (((ISnmpDataType<int>)this).Value / Math.Pow(2, 31)) / 2.0)); }
            set { ((ISnmpDataType<int>)this).Value = (int)Math.Min(Math.Round(((2 * value) / 48000.0) * Math.Pow(2, 31)), Int32.MaxValue); }
        }

        public static implicit operator int(SineWaveFrequency d)
        {
            return d.value;
        }

        public static implicit operator SineWaveFrequency(int s)
        {
            return new SineWaveFrequency { value = s };
        }

        public override string ToString()
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        ISnmpData ISnmpDataType.ToSharpLibType() => new Lextm.SharpSnmpLib.Integer32(((ISnmpDataType<int>)this).Value);

        ISnmpDataType ISnmpDataType.FromSharpLibType(ISnmpData value)
        {
            var result = new SineWaveFrequency();
            ((ISnmpDataType<int>)result).Value = ((Lextm.SharpSnmpLib.Integer32)value).ToInt32();
            return result;
        }

        int ISnmpDataType<int>.Value { get; set; }
    }
}
