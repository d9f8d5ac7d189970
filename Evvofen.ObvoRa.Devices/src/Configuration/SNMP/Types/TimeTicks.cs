/*
 * Wraps a TimeSpan and converts it to the SNMP TimeTicks type, which counts hundredths of a
 * second. Ticks are divided by 100000, so 1.5 s becomes 150 and anything under 10 ms is dropped.
 * Reading back uses the library's ToTimeSpan.
 */
using Lextm.SharpSnmpLib;
using System;

namespace Evvofen.ObvoRa.Devices.Configuration.SNMP.Types
{
    public class TimeTicks : ISnmpDataType<TimeSpan>
    {
        public static implicit operator TimeSpan(TimeTicks d)
        {
            return d.Value;
        }

        public static implicit operator TimeTicks(TimeSpan s)
        {
            return new TimeTicks { Value = s };
        }

        ISnmpData ISnmpDataType.ToSharpLibType() => new Lextm.SharpSnmpLib.TimeTicks((uint)(Value.Ticks / (TimeSpan.TicksPerMillisecond * 10)));
        ISnmpDataType ISnmpDataType.FromSharpLibType(ISnmpData value) => (TimeTicks)((Lextm.SharpSnmpLib.TimeTicks)value).ToTimeSpan();

        public override string ToString() => Value.ToString();

        public TimeSpan Value { get; set; }
    }
}
