/*
 * Encodes dates, times, durations, pointers and number lists as I24DataType values, mostly by
 * giving a raw UWORD, SWORD or UDWORD a new meaning. The combined date-time types split Data into
 * two-byte pieces and pass each piece to evvofenTIME, evvofenDATE or evvofenFSEC to encode or
 * decode. Subclasses that reinterpret the integer declare their own Value property, which hides
 * the base one. They therefore read and write the raw number through a cast back to the base
 * class.
 */
using System;

namespace Evvofen.Garrinor.I24.Types {
    public class evvofenDATE_TIME : I24DataType<DateTime> {
        public const byte TypeID = 169;
        public const int DataLength = 4;
        public sealed override DateTime Value {
            get {
                // Bytes 0-1 hold the time and bytes 2-3 the date. evvofenTIME stores seconds in
                // steps of two, so the seconds read back are always even.
                evvofenTIME it = new evvofenTIME(new byte[] { Data[0], Data[1] });
                evvofenDATE id = new evvofenDATE(new byte[] { Data[2], Data[3] });
                return new DateTime(id.Value.Year, id.Value.Month, id.Value.Day, it.Value.Hours, it.Value.Minutes, it.Value.Seconds);
            }
            set {
                // Milliseconds are dropped and an odd second is rounded down, so 08:15:07.500 is
                // stored as 08:15:06.
                evvofenTIME it = new TimeSpan(value.Hour, value.Minute, value.Second);
                evvofenDATE id = new DateTime(value.Year, value.Month, value.Day);
                this.Data = new byte[evvofenDATE_TIME.DataLength];
                Data[0] = it.Data[0];
                Data[1] = it.Data[1];
                Data[2] = id.Data[0];
                Data[3] = id.Data[1];
            }
        }

        public override string ToString() {
            return this.Value.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        public static implicit operator evvofenDATE_TIME(string s) {
            return new evvofenDATE_TIME(DateTime.Parse(s));
        }

        public static implicit operator evvofenDATE_TIME(DateTime d) {
            return new evvofenDATE_TIME(d);
        }

        public evvofenDATE_TIME(DateTime d) {
            this.Value = d;
        }

        public evvofenDATE_TIME(byte[] data) : base(data) {}
    }

    public class evvofenDATE_TIME6 : I24DataType<DateTime> {
        public const byte TypeID = 168;
        public const int DataLength = 6;
        public sealed override DateTime Value {
            get {
                // Bytes 0-1 hold the fractional seconds, 2-3 the time and 4-5 the date. The whole
                // part of the FSEC value is added to the time's even seconds, and its remainder
                // becomes milliseconds, truncated by the int cast.
                evvofenFSEC ifsec = new evvofenFSEC(new byte[] { Data[0], Data[1] });
                evvofenTIME it = new evvofenTIME(new byte[] { Data[2], Data[3] });
                evvofenDATE id = new evvofenDATE(new byte[] { Data[4], Data[5] });
                int hours = it.Value.Hours;
                int minutes = it.Value.Minutes;
                int seconds = it.Value.Seconds + (int)Math.Floor(ifsec.Value);
                int millis = it.Value.Milliseconds + (int)((ifsec.Value - Math.Floor(ifsec.Value)) * 1000);
                return new DateTime(id.Value.Year, id.Value.Month, id.Value.Day, hours, minutes, seconds, millis);
            }
            set {
                int ms = value.Millisecond;
                int s = value.Second;
                // Because evvofenTIME stores seconds in steps of two, an odd second moves into the
                // fraction, which then ranges from 0 to just under 2 seconds. Example:
                // 12:00:07.250 gives s = 6 and ms = 1250, so FSEC gets 1.25. Reading back gives 6
                // + 1 seconds and 250 ms.
                if ((s % 2) != 0) {
                    ms += 1000;
                    s--;
                }
                evvofenFSEC ifsec = ((double)ms) / 1000.0d;
                evvofenTIME it = new TimeSpan(value.Hour, value.Minute, s);
                evvofenDATE id = new DateTime(value.Year, value.Month, value.Day);
                this.Data = new byte[evvofenDATE_TIME6.DataLength];
                Data[0] = ifsec.Data[0];
                Data[1] = ifsec.Data[1];
                Data[2] = it.Data[0];
                Data[3] = it.Data[1];
                Data[4] = id.Data[0];
                Data[5] = id.Data[1];
            }
        }

        public override string ToString() {
            return this.Value.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        public static implicit operator evvofenDATE_TIME6(string s) {
            return new evvofenDATE_TIME6(DateTime.Parse(s));
        }

        public static implicit operator evvofenDATE_TIME6(DateTime d) {
            return new evvofenDATE_TIME6(d);
        }

        public evvofenDATE_TIME6(DateTime d) {
            this.Value = d;
        }

        public evvofenDATE_TIME6(byte[] data) : base(data) {}
    }


    public class evvofenFDATE : UWORD {
        public const byte TypeID = 173;

        public TimeSpan Value {
            get {
                // The raw UWORD counts whole seconds, so durations run from 0 to 65535 seconds,
                // about 18.2 hours. The setter's cast drops fractional seconds.
                return TimeSpan.FromSeconds(((UWORD)this).Value);
            }
            set {
                ((UWORD)this).Value = (UInt16)value.TotalSeconds;
            }
        }

        public static implicit operator evvofenFDATE(TimeSpan t) {
            return new evvofenFDATE(t);
        }

        public evvofenFDATE(TimeSpan t) {
            Value = t;
        }

        public evvofenFDATE(byte[] data) : base(data) {}
    }

    public class evvofenMJDATE : SWORD {
        public const byte TypeID = 172;

        public DateTime Value {
            get {
                // The raw SWORD counts days from 2000-01-01 and is negative for earlier dates: 10
                // reads as 2000-01-11 and -1 as 1999-12-31.
                TimeSpan t = TimeSpan.FromDays(((SWORD)this).Value);
                DateTime d = new DateTime(2000, 1, 1);
                return d + t;
            }
            set {
                // The cast truncates TotalDays toward zero, so the time of day is dropped.
                // 2000-01-11 18:00 gives 10.75 and is stored as 10, while 1999-12-31 12:00 gives
                // -0.5 and is stored as 0, which is 2000-01-01.
                DateTime d = new DateTime(2000, 1, 1);
                TimeSpan diff = value - d;
                ((SWORD)this).Value = (Int16)diff.TotalDays;
            }
        }

        public static implicit operator evvofenMJDATE(DateTime d) {
            return new evvofenMJDATE(d);
        }

        public static implicit operator evvofenMJDATE(string s) {
            return new evvofenMJDATE(DateTime.Parse(s));
        }

        public evvofenMJDATE(DateTime d) {
            this.Value = d;
        }

        public evvofenMJDATE(byte[] data) : base(data) {}
    }

    public class evvofenNumberList : I24DataType<SWORD[]> {
        public const byte TypeID = 175;
        public const int DataLength = 0;
        public sealed override SWORD[] Value {
            get {
                // Two bytes make one SWORD. Integer division leaves out an odd trailing byte, and
                // an empty Data gives an empty array.
                SWORD[] out_val = new SWORD[Data.Length / 2];
                for (int i = 0; i < (Data.Length / 2); i++) {
                    byte[] val = new byte[2];
                    val[0] = this.Data[(i * 2) + 0];
                    val[1] = this.Data[(i * 2) + 1];
                    out_val[i] = new SWORD(val);
                }
                return out_val;
            }
            set {
                // Each SWORD's two raw bytes are copied in order, with no count in front.
                this.Data = new byte[value.Length * 2];
                for (int i = 0; i < value.Length; i++) {
                    Data[(2 * i) + 0] = value[i].Data[0];
                    Data[(2 * i) + 1] = value[i].Data[1];
                }
            }
        }

        public override string ToString() {
            return this.Value.ToString();
        }

        public static implicit operator evvofenNumberList(SWORD[] l) {
            return new evvofenNumberList(l);
        }
    
        public evvofenNumberList(SWORD[] l) {
            this.Value = l;
        }
    
        public evvofenNumberList(byte[] data) : base(data) {}
    }

    public class evvofenRelPtr : UDWORD {
        public const byte TypeID = 0xC8;

        public static implicit operator evvofenRelPtr(UInt32 i) {
            return new evvofenRelPtr(i);
        }

        public evvofenRelPtr(UInt32 i) {
            Value = i;
        }

        public evvofenRelPtr(byte[] data) : base(data) {}
    }

    public class evvofenSEC : UWORD {
        public const byte TypeID = 167;
        public const string Units = "secs";

        /// <summary>
        /// The raw UWORD is in units of 1/128 second. So 192 reads as 1.5 seconds, and the largest
        /// raw value, 65535, gives about 511.99 seconds.
        /// </summary>
        public double Value {
            get {
                double v = ((UWORD)this).Value;
                v /= 128;
                return v;
            }
            // Casting to UInt16 truncates below 1/128 second, so 0.01 becomes 1 and reads back as
            // 0.0078125.
            set {
                double v = value;
                v *= 128;
                ((UWORD)this).Value = (UInt16)v;
            }
        }

        public static implicit operator evvofenSEC(double d) {
            return new evvofenSEC(d);
        }

        public evvofenSEC(double d) {
            this.Value = d;
        }

        public evvofenSEC(byte[] data) : base(data) {}
    }

    public class evvofenTIME : UWORD {
        public const byte TypeID = 170;

        public TimeSpan Value {
            get {
                // The 16 bits hold the hours in the top five, the minutes in the next six and half
                // the seconds in the low five. The locals named hours and minutes hold each
                // other's fields, and the TimeSpan argument order puts them back. Example: 21450 %
                // 32 = 10, so 20 seconds; 21450 / 32 = 670, 670 % 64 = 30 minutes and 670 / 64 =
                // 10 hours.
                UInt16 uVal = ((UWORD)this).Value;
                int seconds = uVal % 32;
                seconds *= 2;
                int minutes = uVal / 32;
                int hours = minutes % 64;
                minutes = minutes / 64;
                TimeSpan t = new TimeSpan(minutes, hours, seconds);
                return t;
            }
            set {
                UInt16 v;

                // Builds the number in the reverse order: 10:30:20 gives 10, then 10 * 64 + 30 =
                // 670, then 670 * 32 + 20 / 2 = 21450.
                v = (ushort)value.Hours;
                v = (ushort)((v * 64) + value.Minutes);
                v = (ushort)((v * 32) + (value.Seconds / 2));
                ((UWORD)this).Value = v;
            }
        }

        public static implicit operator evvofenTIME(TimeSpan t) {
            return new evvofenTIME(t);
        }

        public evvofenTIME(TimeSpan t) {
            Value = t;
        }

        public evvofenTIME(byte[] data) : base(data) {}
    }

    /// <summary>
    /// Holds bytes that no type decodes. ToString shows them as hex pairs joined by dashes, such as
    /// "01-A2". CastedValue always reads as null, and writes to it are ignored.
    /// </summary>
    public class evvofenUNKNOWN : I24DataType {
        public const byte TypeID = 0;
        public const int DataLength = 0;

        public override string ToString() {
            return BitConverter.ToString(Data);
        }

        public evvofenUNKNOWN(byte[] data) : base(data) { }

        public override object CastedValue {
            get {
                return null;
            }
            set {

            }
        }
    }

    public class evvofenVH_POINTER : UDWORD {
        public const byte TypeID = 201;

        public static implicit operator evvofenVH_POINTER(UInt32 i) {
            return new evvofenVH_POINTER(i);
        }

        public evvofenVH_POINTER(UInt32 i) {
            Value = i;
        }

        public evvofenVH_POINTER(byte[] data) : base(data) {}
    }
}
