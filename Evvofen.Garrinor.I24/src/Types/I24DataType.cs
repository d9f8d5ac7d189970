/*
 * Decodes protocol values from raw bytes into typed objects, and builds them from text, through
 * one abstract base class and static lookup lists keyed by a numeric type code or by the exact
 * value class. A reader with a buffer calls GetI24Data(data, offset, code). That call takes the
 * byte count from GetI24DataLength, copies the bytes and dispatches on the code to a constructor.
 * The resulting object then interprets its Data through its own Value property. Several classes
 * inherit from an integer or float class and hide Value with a scaled or packed reading of the
 * same stored bytes. A new value class needs an entry in each of the five lookup lists, because
 * constants are resolved statically and nothing finds them by reflection.
 */
using System;
using System.Linq;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>
    /// Base of all protocol values: each value class keeps its raw bytes in Data and defines a type
    /// code and a fixed byte length, where 0 means the size varies.
    /// </summary>
    public abstract class I24DataType
    {
        /// <summary>
        /// Constants are static and bound at compile time, so reading TypeID or DataLength through
        /// a base reference always gives these zeros. The instance methods GetTypeID and
        /// GetDataLength therefore go through the type tables below. Each subclass hides both names
        /// with its own new const.
        /// </summary>
        public const byte TypeID = 0x0;
        public const int DataLength = 0;

        /// <summary>
        /// Gives untyped access to the decoded value when the caller only holds an I24DataType
        /// reference. The generic subclass implements it by forwarding to its typed Value.
        /// </summary>
        public abstract object CastedValue { get; set; }

        /// <summary>
        /// Redeclaring ToString as abstract makes every concrete value class supply its own text
        /// form instead of inheriting object's type-name output.
        /// </summary>
        public abstract override string ToString();

        /// <summary>
        /// Takes a copy, so later changes to the caller's array do not affect this value.
        /// </summary>
        protected I24DataType(byte[] data)
        {
            // A null array throws at data.Length before anything is stored.
            Data = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
                Data[i] = data[i];
        }

        /// <summary>
        /// Copies length bytes starting at offset; throws if the source is shorter than offset plus
        /// length.
        /// </summary>
        protected I24DataType(byte[] data, int offset, int length)
        {
            // A negative length throws when the array is created, and a too-short source throws
            // partway through the copy.
            Data = new byte[length];
            for (int i = 0; i < length; i++)
                Data[i] = data[offset + i];
        }

        /// <summary>
        /// Leaves the backing field null, so a subclass can fill Data by assigning Value
        /// afterwards. Any read before that goes through the lazy empty array in the getter.
        /// </summary>
        protected I24DataType() { }

        /// <summary>
        /// Backing store for every value class. All the typed Value properties read from and write
        /// to this array.
        /// </summary>
        private byte[] _data;
        /// <summary>
        /// Unlike the constructors, the setter keeps the caller's array by reference, so later
        /// changes to that array change this value. Assigning null is allowed, and the next read
        /// then returns a fresh empty array.
        /// </summary>
        public byte[] Data
        {
            get
            {
                // Never returns null: a value built without bytes gets an empty array on first
                // read.
                return _data ?? (_data = new byte[0]);
            }
            set
            {
                _data = value;
            }
        }

        /// <summary>
        /// Looks the code up by the object's exact runtime type. A subclass that is missing from
        /// GetTypeID(Type) gets 0 even though its base class has a code.
        /// </summary>
        public byte GetTypeID()
        {
            return GetTypeID(GetType());
        }

        /// <summary>
        /// Bit sets and strings have no fixed size, so their length is the size of the bytes
        /// actually held.
        /// </summary>
        public int GetDataLength()
        {
            // The is tests also match any subclass of these two classes. Every other class returns
            // the fixed table length, which is 0 for the remaining variable-size classes.
            if (this is STRING || this is evvofenBitSet)
                return Data.Length;
            return GetDataLength(GetType());
        }

        /// <summary>
        /// Returns 0 for codes without a fixed size and for unknown codes; callers treat 0 as
        /// "length taken from the buffer".
        /// </summary>
        public static int GetI24DataLength(int Type)
        {
            // Case labels must be distinct constants, so two classes declaring the same TypeID
            // would stop this switch from compiling. That keeps the codes unique across the listed
            // classes.
            switch (Type)
            {
                case Types.UBYTE.TypeID:
                    return Types.UBYTE.DataLength;
                case Types.UWORD.TypeID:
                    return Types.UWORD.DataLength;
                case Types.ULWORD.TypeID:
                    return Types.ULWORD.DataLength;
                case Types.UDWORD.TypeID:
                    return Types.UDWORD.DataLength;
                case Types.UQWORD.TypeID:
                    return Types.UQWORD.DataLength;
                case Types.SBYTE.TypeID:
                    return Types.SBYTE.DataLength;
                case Types.SWORD.TypeID:
                    return Types.SWORD.DataLength;
                case Types.SLWORD.TypeID:
                    return Types.SLWORD.DataLength;
                case Types.SDWORD.TypeID:
                    return Types.SDWORD.DataLength;
                case Types.SQWORD.TypeID:
                    return Types.SQWORD.DataLength;
                case Types.FLOAT.TypeID:
                    return Types.FLOAT.DataLength;
                case Types.DOUBLE.TypeID:
                    return Types.DOUBLE.DataLength;
                case Types.BOOLEAN.TypeID:
                    return Types.BOOLEAN.DataLength;
                case Types.STRING.TypeID:
                    return Types.STRING.DataLength;
                case Types.aesDB.TypeID:
                    return Types.aesDB.DataLength;
                case Types.aesHERTZ.TypeID:
                    return Types.aesHERTZ.DataLength;
                case Types.aesSTRING.TypeID:
                    return Types.aesSTRING.DataLength;
                case Types.aesCLASS_ID.TypeID:
                    return Types.aesCLASS_ID.DataLength;
                case Types.aesOBJ_HANDLE.TypeID:
                    return Types.aesOBJ_HANDLE.DataLength;
                case Types.aesDEV_HANDLE.TypeID:
                    return Types.aesDEV_HANDLE.DataLength;
                case Types.aesNET_HANDLE.TypeID:
                    return Types.aesNET_HANDLE.DataLength;
                case Types.aesOBJECT_ADDR.TypeID:
                    return Types.aesOBJECT_ADDR.DataLength;
                case Types.aesDEVICE_ADDR.TypeID:
                    return Types.aesDEVICE_ADDR.DataLength;
                case Types.aesTRANSPORT_ADDR.TypeID:
                    return Types.aesTRANSPORT_ADDR.DataLength;
                case Types.aesMEMBER_ID.TypeID:
                    return Types.aesMEMBER_ID.DataLength;
                case Types.aesMESSAGE_ID.TypeID:
                    return Types.aesMESSAGE_ID.DataLength;
                case Types.aesSTATUS_CODE.TypeID:
                    return Types.aesSTATUS_CODE.DataLength;
                case Types.aesPROPERTY_ID.TypeID:
                    return Types.aesPROPERTY_ID.DataLength;
                case Types.aesMETHOD_ID.TypeID:
                    return Types.aesMETHOD_ID.DataLength;
                case Types.aesEVENT_ID.TypeID:
                    return Types.aesEVENT_ID.DataLength;

                case Types.evvofenDATA_TYPE.TypeID:
                    return Types.evvofenDATA_TYPE.DataLength;
                case Types.evvofenDB1.TypeID:
                    return Types.evvofenDB1.DataLength;
                case Types.evvofenDB2.TypeID:
                    return Types.evvofenDB2.DataLength;
                case Types.evvofenDB_RATE.TypeID:
                    return Types.evvofenDB_RATE.DataLength;
                case Types.evvofenVOLT1.TypeID:
                    return Types.evvofenVOLT1.DataLength;
                case Types.evvofenVOLT2.TypeID:
                    return Types.evvofenVOLT2.DataLength;
                case Types.evvofenHERTZ.TypeID:
                    return Types.evvofenHERTZ.DataLength;
                case Types.evvofenDECADE1.TypeID:
                    return Types.evvofenDECADE1.DataLength;
                case Types.evvofenDECADE2.TypeID:
                    return Types.evvofenDECADE2.DataLength;
                case Types.evvofenBANDWIDTH1.TypeID:
                    return Types.evvofenBANDWIDTH1.DataLength;
                case Types.evvofenBANDWIDTH2.TypeID:
                    return Types.evvofenBANDWIDTH2.DataLength;
                case Types.evvofenRATIO1.TypeID:
                    return Types.evvofenRATIO1.DataLength;
                case Types.evvofenRATIO2.TypeID:
                    return Types.evvofenRATIO2.DataLength;
                case Types.evvofenRATIO3.TypeID:
                    return Types.evvofenRATIO3.DataLength;
                case Types.evvofenCOEFFICIENT.TypeID:
                    return Types.evvofenCOEFFICIENT.DataLength;
                case Types.evvofenSCALER1.TypeID:
                    return Types.evvofenSCALER1.DataLength;
                case Types.evvofenSCALER2.TypeID:
                    return Types.evvofenSCALER2.DataLength;
                case Types.evvofenUSEC1.TypeID:
                    return Types.evvofenUSEC1.DataLength;
                case Types.evvofenUSEC2.TypeID:
                    return Types.evvofenUSEC2.DataLength;
                case Types.evvofenUSEC3.TypeID:
                    return Types.evvofenUSEC3.DataLength;
                case Types.evvofenUSEC4.TypeID:
                    return Types.evvofenUSEC4.DataLength;
                case Types.evvofenFSEC.TypeID:
                    return Types.evvofenFSEC.DataLength;
                case Types.evvofenBISEC.TypeID:
                    return Types.evvofenBISEC.DataLength;
                case Types.evvofenSEC.TypeID:
                    return Types.evvofenSEC.DataLength;
                case Types.evvofenDATE_TIME6.TypeID:
                    return Types.evvofenDATE_TIME6.DataLength;
                case Types.evvofenDATE_TIME.TypeID:
                    return Types.evvofenDATE_TIME.DataLength;
                case Types.evvofenTIME.TypeID:
                    return Types.evvofenTIME.DataLength;
                case Types.evvofenDATE.TypeID:
                    return Types.evvofenDATE.DataLength;
                case Types.evvofenMJDATE.TypeID:
                    return Types.evvofenMJDATE.DataLength;
                case Types.evvofenFDATE.TypeID:
                    return Types.evvofenFDATE.DataLength;
                case Types.evvofenBitSet.TypeID:
                    return Types.evvofenBitSet.DataLength;
                case Types.evvofenNumberList.TypeID:
                    return Types.evvofenNumberList.DataLength;
                case Types.evvofenByteArray.TypeID:
                    return Types.evvofenByteArray.DataLength;
                case Types.evvofenRelPtr.TypeID:
                    return Types.evvofenRelPtr.DataLength;
                case Types.evvofenVH_POINTER.TypeID:
                    return Types.evvofenVH_POINTER.DataLength;
                case Types.evvofenREAL.TypeID:
                    return Types.evvofenREAL.DataLength;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// When no length is given the size comes from the type code, and a type with length 0
        /// takes every byte from offset to the end of the buffer. The bytes are copied, so the
        /// result does not share the caller's array.
        /// </summary>
        public static I24DataType GetI24Data(byte[] data, int offset, int Type, int Length = -1)
        {
            byte[] _data;
            // -1 is the sentinel for "no length given". An explicit 0 gives an empty value rather
            // than the rest of the buffer.
            if (Length == -1)
            {
                Length = GetI24DataLength(Type);
                if (Length == 0)
                {
                    // For a 10-byte buffer and offset 3, a variable-size code takes the 7 bytes
                    // from index 3 to 9. An offset past the end makes the size negative, and the
                    // array creation throws.
                    _data = new byte[data.Length - offset];
                }
                else
                {
                    _data = new byte[Length];
                }
            }
            else
            {
                _data = new byte[Length];
            }
            // Throws if the buffer is shorter than offset plus the chosen length.
            for (int i = 0; i < _data.Length; i++)
            {
                _data[i] = data[i + offset];
            }
            // The chosen constructor copies again through the base constructor, so the temporary
            // array is not shared with the returned object.
            return GetI24Data(_data, Type);
        }

        /// <summary>
        /// Maps a type code to its value class. Any code not listed yields evvofenUNKNOWN rather
        /// than an exception, so an unrecognized code still decodes.
        /// </summary>
        public static I24DataType GetI24Data(byte[] data, int Type)
        {
            // The lookup matches codes only, so the byte count must already fit the class. A
            // fixed-size class given the wrong number of bytes is constructed without any check
            // here.
            switch (Type)
            {
                case Types.UBYTE.TypeID:
                    return new Types.UBYTE(data);
                case Types.UWORD.TypeID:
                    return new Types.UWORD(data);
                case Types.ULWORD.TypeID:
                    return new Types.ULWORD(data);
                case Types.UDWORD.TypeID:
                    return new Types.UDWORD(data);
                case Types.UQWORD.TypeID:
                    return new Types.UQWORD(data);
                case Types.SBYTE.TypeID:
                    return new Types.SBYTE(data);
                case Types.SWORD.TypeID:
                    return new Types.SWORD(data);
                case Types.SLWORD.TypeID:
                    return new Types.SLWORD(data);
                case Types.SDWORD.TypeID:
                    return new Types.SDWORD(data);
                case Types.SQWORD.TypeID:
                    return new Types.SQWORD(data);
                case Types.FLOAT.TypeID:
                    return new Types.FLOAT(data);
                case Types.DOUBLE.TypeID:
                    return new Types.DOUBLE(data);
                case Types.BOOLEAN.TypeID:
                    return new Types.BOOLEAN(data);
                case Types.STRING.TypeID:
                    return new Types.STRING(data);
                case Types.aesDB.TypeID:
                    return new Types.aesDB(data);
                case Types.aesHERTZ.TypeID:
                    return new Types.aesHERTZ(data);
                case Types.aesSTRING.TypeID:
                    return new Types.aesSTRING(data);
                case Types.aesCLASS_ID.TypeID:
                    return new Types.aesCLASS_ID(data);
                case Types.aesOBJ_HANDLE.TypeID:
                    return new Types.aesOBJ_HANDLE(data);
                case Types.aesDEV_HANDLE.TypeID:
                    return new Types.aesDEV_HANDLE(data);
                case Types.aesNET_HANDLE.TypeID:
                    return new Types.aesNET_HANDLE(data);
                case Types.aesOBJECT_ADDR.TypeID:
                    return new Types.aesOBJECT_ADDR(data);
                case Types.aesDEVICE_ADDR.TypeID:
                    return new Types.aesDEVICE_ADDR(data);
                case Types.aesTRANSPORT_ADDR.TypeID:
                    return new Types.aesTRANSPORT_ADDR(data);
                case Types.aesMEMBER_ID.TypeID:
                    return new Types.aesMEMBER_ID(data);
                case Types.aesMESSAGE_ID.TypeID:
                    return new Types.aesMESSAGE_ID(data);
                case Types.aesSTATUS_CODE.TypeID:
                    return new Types.aesSTATUS_CODE(data);
                case Types.aesPROPERTY_ID.TypeID:
                    return new Types.aesPROPERTY_ID(data);
                case Types.aesMETHOD_ID.TypeID:
                    return new Types.aesMETHOD_ID(data);
                case Types.aesEVENT_ID.TypeID:
                    return new Types.aesEVENT_ID(data);

                case Types.evvofenDATA_TYPE.TypeID:
                    return new Types.evvofenDATA_TYPE(data);
                case Types.evvofenDB1.TypeID:
                    return new Types.evvofenDB1(data);
                case Types.evvofenDB2.TypeID:
                    return new Types.evvofenDB2(data);
                case Types.evvofenDB_RATE.TypeID:
                    return new Types.evvofenDB_RATE(data);
                case Types.evvofenVOLT1.TypeID:
                    return new Types.evvofenVOLT1(data);
                case Types.evvofenVOLT2.TypeID:
                    return new Types.evvofenVOLT2(data);
                case Types.evvofenHERTZ.TypeID:
                    return new Types.evvofenHERTZ(data);
                case Types.evvofenDECADE1.TypeID:
                    return new Types.evvofenDECADE1(data);
                case Types.evvofenDECADE2.TypeID:
                    return new Types.evvofenDECADE2(data);
                case Types.evvofenBANDWIDTH1.TypeID:
                    return new Types.evvofenBANDWIDTH1(data);
                case Types.evvofenBANDWIDTH2.TypeID:
                    return new Types.evvofenBANDWIDTH2(data);
                case Types.evvofenRATIO1.TypeID:
                    return new Types.evvofenRATIO1(data);
                case Types.evvofenRATIO2.TypeID:
                    return new Types.evvofenRATIO2(data);
                case Types.evvofenRATIO3.TypeID:
                    return new Types.evvofenRATIO3(data);
                case Types.evvofenCOEFFICIENT.TypeID:
                    return new Types.evvofenCOEFFICIENT(data);
                case Types.evvofenSCALER1.TypeID:
                    return new Types.evvofenSCALER1(data);
                case Types.evvofenSCALER2.TypeID:
                    return new Types.evvofenSCALER2(data);
                case Types.evvofenUSEC1.TypeID:
                    return new Types.evvofenUSEC1(data);
                case Types.evvofenUSEC2.TypeID:
                    return new Types.evvofenUSEC2(data);
                case Types.evvofenUSEC3.TypeID:
                    return new Types.evvofenUSEC3(data);
                case Types.evvofenUSEC4.TypeID:
                    return new Types.evvofenUSEC4(data);
                case Types.evvofenFSEC.TypeID:
                    return new Types.evvofenFSEC(data);
                case Types.evvofenBISEC.TypeID:
                    return new Types.evvofenBISEC(data);
                case Types.evvofenSEC.TypeID:
                    return new Types.evvofenSEC(data);
                case Types.evvofenDATE_TIME6.TypeID:
                    return new Types.evvofenDATE_TIME6(data);
                case Types.evvofenDATE_TIME.TypeID:
                    return new Types.evvofenDATE_TIME(data);
                case Types.evvofenTIME.TypeID:
                    return new Types.evvofenTIME(data);
                case Types.evvofenDATE.TypeID:
                    return new Types.evvofenDATE(data);
                case Types.evvofenMJDATE.TypeID:
                    return new Types.evvofenMJDATE(data);
                case Types.evvofenFDATE.TypeID:
                    return new Types.evvofenFDATE(data);
                case Types.evvofenBitSet.TypeID:
                    return new Types.evvofenBitSet(data);
                case Types.evvofenNumberList.TypeID:
                    return new Types.evvofenNumberList(data);
                case Types.evvofenByteArray.TypeID:
                    return new Types.evvofenByteArray(data);
                case Types.evvofenRelPtr.TypeID:
                    return new Types.evvofenRelPtr(data);
                case Types.evvofenVH_POINTER.TypeID:
                    return new Types.evvofenVH_POINTER(data);
                case Types.evvofenREAL.TypeID:
                    return new Types.evvofenREAL(data);
                default:
                    return new Types.evvofenUNKNOWN(data);
            }
        }

        /// <summary>
        /// Builds a value from text for a given value class. The number and date parsers use the
        /// current culture, and a value class not listed here throws InvalidOperationException.
        /// </summary>
        public static I24DataType GetI24Data(Type dataType, string stringValue)
        {
            // Types are compared for exact equality, so a subclass of a listed class that is not
            // itself listed reaches the throw at the end. Parse calls throw FormatException on
            // malformed text and OverflowException on out-of-range text, for example "300" for
            // UBYTE.
            if (dataType == typeof(UBYTE))
                return new UBYTE(byte.Parse(stringValue));
            if (dataType == typeof(UWORD))
                return new UWORD(ushort.Parse(stringValue));
            // ULWORD and UDWORD both parse as uint, and SLWORD and SDWORD both parse as int
            // further down. The classes share the parse route but keep separate type codes.
            if (dataType == typeof(ULWORD))
                return new ULWORD(uint.Parse(stringValue));
            if (dataType == typeof(UDWORD))
                return new UDWORD(uint.Parse(stringValue));
            if (dataType == typeof(UQWORD))
                return new UQWORD(ulong.Parse(stringValue));
            if (dataType == typeof(SBYTE))
                return new SBYTE(sbyte.Parse(stringValue));
            if (dataType == typeof(SWORD))
                return new SWORD(short.Parse(stringValue));
            if (dataType == typeof(SLWORD))
                return new SLWORD(int.Parse(stringValue));
            if (dataType == typeof(SDWORD))
                return new SDWORD(int.Parse(stringValue));
            if (dataType == typeof(SQWORD))
                return new SQWORD(long.Parse(stringValue));
            if (dataType == typeof(FLOAT))
                return new FLOAT(float.Parse(stringValue));
            if (dataType == typeof(DOUBLE))
                return new DOUBLE(double.Parse(stringValue));
            if (dataType == typeof(BOOLEAN))
                return new BOOLEAN(bool.Parse(stringValue));
            // The text itself is the value, so no parse step can fail here apart from whatever the
            // constructor checks.
            if (dataType == typeof(STRING))
                return new STRING(stringValue);
            if (dataType == typeof(aesDB))
                return new aesDB(float.Parse(stringValue));
            if (dataType == typeof(aesHERTZ))
                return new aesHERTZ(float.Parse(stringValue));
            if (dataType == typeof(aesSTRING))
                return new aesSTRING(stringValue);
            if (dataType == typeof(aesCLASS_ID))
                return new aesCLASS_ID(ushort.Parse(stringValue));
            if (dataType == typeof(aesOBJ_HANDLE))
                return new aesOBJ_HANDLE(ushort.Parse(stringValue));
            if (dataType == typeof(aesDEV_HANDLE))
                return new aesDEV_HANDLE(ushort.Parse(stringValue));
            if (dataType == typeof(aesNET_HANDLE))
                return new aesNET_HANDLE(ushort.Parse(stringValue));
            // aesOBJECT_ADDR and the member, property, method and event identifiers hand the raw
            // text to their own string constructors. The format rules for those values live in
            // those constructors, not here.
            if (dataType == typeof(aesOBJECT_ADDR))
                return new aesOBJECT_ADDR(stringValue);
            if (dataType == typeof(aesDEVICE_ADDR))
                return new aesDEVICE_ADDR(uint.Parse(stringValue));
            if (dataType == typeof(aesTRANSPORT_ADDR))
                return new aesTRANSPORT_ADDR(uint.Parse(stringValue));
            if (dataType == typeof(aesMEMBER_ID))
                return new aesMEMBER_ID(stringValue);
            if (dataType == typeof(aesMESSAGE_ID))
                return new aesMESSAGE_ID(ushort.Parse(stringValue));
            if (dataType == typeof(aesSTATUS_CODE))
                return new aesSTATUS_CODE(ushort.Parse(stringValue));
            if (dataType == typeof(aesPROPERTY_ID))
                return new aesPROPERTY_ID(stringValue);
            if (dataType == typeof(aesMETHOD_ID))
                return new aesMETHOD_ID(stringValue);
            if (dataType == typeof(aesEVENT_ID))
                return new aesEVENT_ID(stringValue);

            // The evvofen scaled types below parse a plain number in user units, such as decades
            // or seconds. Their own setters then convert it to the stored raw count.
            if (dataType == typeof(evvofenDATA_TYPE))
                return new evvofenDATA_TYPE(byte.Parse(stringValue));
            if (dataType == typeof(evvofenDB1))
                return new evvofenDB1(double.Parse(stringValue));
            if (dataType == typeof(evvofenDB2))
                return new evvofenDB2(double.Parse(stringValue));
            if (dataType == typeof(evvofenDB_RATE))
                return new evvofenDB_RATE(double.Parse(stringValue));
            if (dataType == typeof(evvofenVOLT1))
                return new evvofenVOLT1(double.Parse(stringValue));
            if (dataType == typeof(evvofenVOLT2))
                return new evvofenVOLT2(double.Parse(stringValue));
            if (dataType == typeof(evvofenHERTZ))
                return new evvofenHERTZ(double.Parse(stringValue));
            if (dataType == typeof(evvofenDECADE1))
                return new evvofenDECADE1(double.Parse(stringValue));
            if (dataType == typeof(evvofenDECADE2))
                return new evvofenDECADE2(double.Parse(stringValue));
            if (dataType == typeof(evvofenBANDWIDTH1))
                return new evvofenBANDWIDTH1(double.Parse(stringValue));
            if (dataType == typeof(evvofenBANDWIDTH2))
                return new evvofenBANDWIDTH2(double.Parse(stringValue));
            if (dataType == typeof(evvofenRATIO1))
                return new evvofenRATIO1(double.Parse(stringValue));
            if (dataType == typeof(evvofenRATIO2))
                return new evvofenRATIO2(double.Parse(stringValue));
            if (dataType == typeof(evvofenRATIO3))
                return new evvofenRATIO3(double.Parse(stringValue));
            if (dataType == typeof(evvofenCOEFFICIENT))
                return new evvofenCOEFFICIENT(float.Parse(stringValue));
            if (dataType == typeof(evvofenSCALER1))
                return new evvofenSCALER1(double.Parse(stringValue));
            if (dataType == typeof(evvofenSCALER2))
                return new evvofenSCALER2(double.Parse(stringValue));
            if (dataType == typeof(evvofenUSEC1))
                return new evvofenUSEC1(short.Parse(stringValue));
            if (dataType == typeof(evvofenUSEC2))
                return new evvofenUSEC2(int.Parse(stringValue));
            if (dataType == typeof(evvofenUSEC3))
                return new evvofenUSEC3(int.Parse(stringValue));
            if (dataType == typeof(evvofenUSEC4))
                return new evvofenUSEC4(int.Parse(stringValue));
            if (dataType == typeof(evvofenFSEC))
                return new evvofenFSEC(double.Parse(stringValue));
            if (dataType == typeof(evvofenBISEC))
                return new evvofenBISEC(int.Parse(stringValue));
            if (dataType == typeof(evvofenSEC))
                return new evvofenSEC(double.Parse(stringValue));
            // DateTime.Parse and TimeSpan.Parse follow the current culture, so the same text can
            // parse differently or fail on a machine with other regional settings.
            if (dataType == typeof(evvofenDATE_TIME))
                return new evvofenDATE_TIME(DateTime.Parse(stringValue));
            if (dataType == typeof(evvofenDATE_TIME6))
                return new evvofenDATE_TIME6(DateTime.Parse(stringValue));
            if (dataType == typeof(evvofenTIME))
                return new evvofenTIME(TimeSpan.Parse(stringValue));
            if (dataType == typeof(evvofenDATE))
                return new evvofenDATE(DateTime.Parse(stringValue));
            if (dataType == typeof(evvofenMJDATE))
                return new evvofenMJDATE(DateTime.Parse(stringValue));
            if (dataType == typeof(evvofenFDATE))
                return new evvofenFDATE(TimeSpan.Parse(stringValue));
            // The bit-set text is hex, two digits per stored byte, and each byte supplies eight
            // flags with the most significant bit first.
            if (dataType == typeof(evvofenBitSet))
                return new evvofenBitSet(HexadecimalStringToByteArray_Rev4(stringValue));
            // Numbers may be separated by commas, spaces or both; empty entries are dropped, so
            // "1, 2,,3" gives three elements.
            if (dataType == typeof(evvofenNumberList))
                return new evvofenNumberList((from s in stringValue.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries) select new SWORD(short.Parse(s))).ToArray());
            // The hex text must include the two dimension bytes at its start, because the bytes
            // become the stored data directly rather than a matrix.
            if (dataType == typeof(evvofenByteArray))
                return new evvofenByteArray(HexadecimalStringToByteArray_Rev4(stringValue));
            if (dataType == typeof(evvofenRelPtr))
                return new evvofenRelPtr(uint.Parse(stringValue));
            if (dataType == typeof(evvofenVH_POINTER))
                return new evvofenVH_POINTER(uint.Parse(stringValue));
            if (dataType == typeof(evvofenREAL))
                return new evvofenREAL(double.Parse(stringValue));

            // Reached for any class not listed above, including evvofenUNKNOWN and the abstract
            // base itself.
            throw new InvalidOperationException("Could not determine data type");
        }

        /// <summary>
        /// Reads two hex digits per byte from the start of the string. An odd trailing character is
        /// ignored, and a non-hex pair throws FormatException.
        /// </summary>
        public static byte[] HexadecimalStringToByteArray_Rev4(string input)
        {
            // Integer division drops an odd last digit: "A1F" gives one byte, 0xA1. An empty
            // string gives an empty array, and a null string throws at input.Length.
            int numberChars = input.Length / 2;
            byte[] bytes = new byte[numberChars];
            // StringReader hands out characters in sequence. C# evaluates array initializer
            // elements left to right, so each pair of Read calls takes the high digit and then the
            // low digit.
            using (var sr = new System.IO.StringReader(input))
                for (int i = 0; i < numberChars; i++)
                    bytes[i] = Convert.ToByte(new string(new char[2] { (char)sr.Read(), (char)sr.Read() }), 16);
            return bytes;
        }

        /// <summary>
        /// Returns 0 for value classes with no fixed size and for any class not listed.
        /// </summary>
        public static int GetDataLength(Type T)
        {
            // Matches exact types only. A class that declares no DataLength of its own resolves to
            // its nearest base's constant, so evvofenBANDWIDTH1 reports UBYTE's length through
            // UBYTE.DataLength.
            if (T == typeof(UBYTE)) return UBYTE.DataLength;
            if (T == typeof(UWORD)) return UWORD.DataLength;
            if (T == typeof(ULWORD)) return ULWORD.DataLength;
            if (T == typeof(UDWORD)) return UDWORD.DataLength;
            if (T == typeof(UQWORD)) return UQWORD.DataLength;
            if (T == typeof(SBYTE)) return SBYTE.DataLength;
            if (T == typeof(SWORD)) return SWORD.DataLength;
            if (T == typeof(SLWORD)) return SLWORD.DataLength;
            if (T == typeof(SDWORD)) return SDWORD.DataLength;
            if (T == typeof(SQWORD)) return SQWORD.DataLength;
            if (T == typeof(FLOAT)) return FLOAT.DataLength;
            if (T == typeof(DOUBLE)) return DOUBLE.DataLength;
            if (T == typeof(BOOLEAN)) return BOOLEAN.DataLength;
            if (T == typeof(STRING)) return STRING.DataLength;
            if (T == typeof(aesDB)) return aesDB.DataLength;
            if (T == typeof(aesHERTZ)) return aesHERTZ.DataLength;
            if (T == typeof(aesSTRING)) return aesSTRING.DataLength;
            if (T == typeof(aesCLASS_ID)) return aesCLASS_ID.DataLength;
            if (T == typeof(aesOBJ_HANDLE)) return aesOBJ_HANDLE.DataLength;
            if (T == typeof(aesDEV_HANDLE)) return aesDEV_HANDLE.DataLength;
            if (T == typeof(aesNET_HANDLE)) return aesNET_HANDLE.DataLength;
            if (T == typeof(aesOBJECT_ADDR)) return aesOBJECT_ADDR.DataLength;
            if (T == typeof(aesDEVICE_ADDR)) return aesDEVICE_ADDR.DataLength;
            if (T == typeof(aesTRANSPORT_ADDR)) return aesTRANSPORT_ADDR.DataLength;
            if (T == typeof(aesMEMBER_ID)) return aesMEMBER_ID.DataLength;
            if (T == typeof(aesMESSAGE_ID)) return aesMESSAGE_ID.DataLength;
            if (T == typeof(aesSTATUS_CODE)) return aesSTATUS_CODE.DataLength;
            if (T == typeof(aesPROPERTY_ID)) return aesPROPERTY_ID.DataLength;
            if (T == typeof(aesMETHOD_ID)) return aesMETHOD_ID.DataLength;
            if (T == typeof(aesEVENT_ID)) return aesEVENT_ID.DataLength;

            if (T == typeof(evvofenDATA_TYPE)) return evvofenDATA_TYPE.DataLength;
            if (T == typeof(evvofenDB1)) return evvofenDB1.DataLength;
            if (T == typeof(evvofenDB2)) return evvofenDB2.DataLength;
            if (T == typeof(evvofenDB_RATE)) return evvofenDB_RATE.DataLength;
            if (T == typeof(evvofenVOLT1)) return evvofenVOLT1.DataLength;
            if (T == typeof(evvofenVOLT2)) return evvofenVOLT2.DataLength;
            if (T == typeof(evvofenHERTZ)) return evvofenHERTZ.DataLength;
            if (T == typeof(evvofenDECADE1)) return evvofenDECADE1.DataLength;
            if (T == typeof(evvofenDECADE2)) return evvofenDECADE2.DataLength;
            if (T == typeof(evvofenBANDWIDTH1)) return evvofenBANDWIDTH1.DataLength;
            if (T == typeof(evvofenBANDWIDTH2)) return evvofenBANDWIDTH2.DataLength;
            if (T == typeof(evvofenRATIO1)) return evvofenRATIO1.DataLength;
            if (T == typeof(evvofenRATIO2)) return evvofenRATIO2.DataLength;
            if (T == typeof(evvofenRATIO3)) return evvofenRATIO3.DataLength;
            if (T == typeof(evvofenCOEFFICIENT)) return evvofenCOEFFICIENT.DataLength;
            if (T == typeof(evvofenSCALER1)) return evvofenSCALER1.DataLength;
            if (T == typeof(evvofenSCALER2)) return evvofenSCALER2.DataLength;
            if (T == typeof(evvofenUSEC1)) return evvofenUSEC1.DataLength;
            if (T == typeof(evvofenUSEC2)) return evvofenUSEC2.DataLength;
            if (T == typeof(evvofenUSEC3)) return evvofenUSEC3.DataLength;
            if (T == typeof(evvofenUSEC4)) return evvofenUSEC4.DataLength;
            if (T == typeof(evvofenFSEC)) return evvofenFSEC.DataLength;
            if (T == typeof(evvofenBISEC)) return evvofenBISEC.DataLength;
            if (T == typeof(evvofenSEC)) return evvofenSEC.DataLength;
            if (T == typeof(evvofenDATE_TIME)) return evvofenDATE_TIME.DataLength;
            if (T == typeof(evvofenDATE_TIME6)) return evvofenDATE_TIME6.DataLength;
            if (T == typeof(evvofenTIME)) return evvofenTIME.DataLength;
            if (T == typeof(evvofenDATE)) return evvofenDATE.DataLength;
            if (T == typeof(evvofenMJDATE)) return evvofenMJDATE.DataLength;
            if (T == typeof(evvofenFDATE)) return evvofenFDATE.DataLength;
            if (T == typeof(evvofenBitSet)) return evvofenBitSet.DataLength;
            if (T == typeof(evvofenNumberList)) return evvofenNumberList.DataLength;
            if (T == typeof(evvofenByteArray)) return evvofenByteArray.DataLength;
            if (T == typeof(evvofenRelPtr)) return evvofenRelPtr.DataLength;
            if (T == typeof(evvofenVH_POINTER)) return evvofenVH_POINTER.DataLength;
            if (T == typeof(evvofenREAL)) return evvofenREAL.DataLength;

            return 0;
        }
        /// <summary>
        /// A generic form for callers that know the class at compile time. It does the same table
        /// lookup and has the same 0 result for unlisted classes.
        /// </summary>
        public static int GetDataLength<T>() where T : I24DataType
        {
            return GetDataLength(typeof(T));
        }
        /// <summary>
        /// Like GetDataLength&lt;T&gt;, this forwards to the Type-based table, so the result
        /// depends on T being listed there.
        /// </summary>
        public static byte GetTypeID<T>() where T : I24DataType
        {
            return GetTypeID(typeof(T));
        }
        /// <summary>
        /// Returns 0 for any class not listed, which is also the base type code.
        /// </summary>
        public static byte GetTypeID(Type T)
        {
            // Each derived class declares its own TypeID with new const. Because the match is
            // exact, evvofenBANDWIDTH1 yields 0x8F and not the code of UBYTE, which it inherits
            // from.
            if (T == typeof(UBYTE)) return UBYTE.TypeID;
            if (T == typeof(UWORD)) return UWORD.TypeID;
            if (T == typeof(ULWORD)) return ULWORD.TypeID;
            if (T == typeof(UDWORD)) return UDWORD.TypeID;
            if (T == typeof(UQWORD)) return UQWORD.TypeID;
            if (T == typeof(SBYTE)) return SBYTE.TypeID;
            if (T == typeof(SWORD)) return SWORD.TypeID;
            if (T == typeof(SLWORD)) return SLWORD.TypeID;
            if (T == typeof(SDWORD)) return SDWORD.TypeID;
            if (T == typeof(SQWORD)) return SQWORD.TypeID;
            if (T == typeof(FLOAT)) return FLOAT.TypeID;
            if (T == typeof(DOUBLE)) return DOUBLE.TypeID;
            if (T == typeof(BOOLEAN)) return BOOLEAN.TypeID;
            if (T == typeof(STRING)) return STRING.TypeID;
            if (T == typeof(aesDB)) return aesDB.TypeID;
            if (T == typeof(aesHERTZ)) return aesHERTZ.TypeID;
            if (T == typeof(aesSTRING)) return aesSTRING.TypeID;
            if (T == typeof(aesCLASS_ID)) return aesCLASS_ID.TypeID;
            if (T == typeof(aesOBJ_HANDLE)) return aesOBJ_HANDLE.TypeID;
            if (T == typeof(aesDEV_HANDLE)) return aesDEV_HANDLE.TypeID;
            if (T == typeof(aesNET_HANDLE)) return aesNET_HANDLE.TypeID;
            if (T == typeof(aesOBJECT_ADDR)) return aesOBJECT_ADDR.TypeID;
            if (T == typeof(aesDEVICE_ADDR)) return aesDEVICE_ADDR.TypeID;
            if (T == typeof(aesTRANSPORT_ADDR)) return aesTRANSPORT_ADDR.TypeID;
            if (T == typeof(aesMEMBER_ID)) return aesMEMBER_ID.TypeID;
            if (T == typeof(aesMESSAGE_ID)) return aesMESSAGE_ID.TypeID;
            if (T == typeof(aesSTATUS_CODE)) return aesSTATUS_CODE.TypeID;
            if (T == typeof(aesPROPERTY_ID)) return aesPROPERTY_ID.TypeID;
            if (T == typeof(aesMETHOD_ID)) return aesMETHOD_ID.TypeID;
            if (T == typeof(aesEVENT_ID)) return aesEVENT_ID.TypeID;

            if (T == typeof(evvofenDATA_TYPE)) return evvofenDATA_TYPE.TypeID;
            if (T == typeof(evvofenDB1)) return evvofenDB1.TypeID;
            if (T == typeof(evvofenDB2)) return evvofenDB2.TypeID;
            if (T == typeof(evvofenDB_RATE)) return evvofenDB_RATE.TypeID;
            if (T == typeof(evvofenVOLT1)) return evvofenVOLT1.TypeID;
            if (T == typeof(evvofenVOLT2)) return evvofenVOLT2.TypeID;
            if (T == typeof(evvofenHERTZ)) return evvofenHERTZ.TypeID;
            if (T == typeof(evvofenDECADE1)) return evvofenDECADE1.TypeID;
            if (T == typeof(evvofenDECADE2)) return evvofenDECADE2.TypeID;
            if (T == typeof(evvofenBANDWIDTH1)) return evvofenBANDWIDTH1.TypeID;
            if (T == typeof(evvofenBANDWIDTH2)) return evvofenBANDWIDTH2.TypeID;
            if (T == typeof(evvofenRATIO1)) return evvofenRATIO1.TypeID;
            if (T == typeof(evvofenRATIO2)) return evvofenRATIO2.TypeID;
            if (T == typeof(evvofenRATIO3)) return evvofenRATIO3.TypeID;
            if (T == typeof(evvofenCOEFFICIENT)) return evvofenCOEFFICIENT.TypeID;
            if (T == typeof(evvofenSCALER1)) return evvofenSCALER1.TypeID;
            if (T == typeof(evvofenSCALER2)) return evvofenSCALER2.TypeID;
            if (T == typeof(evvofenUSEC1)) return evvofenUSEC1.TypeID;
            if (T == typeof(evvofenUSEC2)) return evvofenUSEC2.TypeID;
            if (T == typeof(evvofenUSEC3)) return evvofenUSEC3.TypeID;
            if (T == typeof(evvofenUSEC4)) return evvofenUSEC4.TypeID;
            if (T == typeof(evvofenFSEC)) return evvofenFSEC.TypeID;
            if (T == typeof(evvofenBISEC)) return evvofenBISEC.TypeID;
            if (T == typeof(evvofenSEC)) return evvofenSEC.TypeID;
            if (T == typeof(evvofenDATE_TIME)) return evvofenDATE_TIME.TypeID;
            if (T == typeof(evvofenDATE_TIME6)) return evvofenDATE_TIME6.TypeID;
            if (T == typeof(evvofenTIME)) return evvofenTIME.TypeID;
            if (T == typeof(evvofenDATE)) return evvofenDATE.TypeID;
            if (T == typeof(evvofenMJDATE)) return evvofenMJDATE.TypeID;
            if (T == typeof(evvofenFDATE)) return evvofenFDATE.TypeID;
            if (T == typeof(evvofenBitSet)) return evvofenBitSet.TypeID;
            if (T == typeof(evvofenNumberList)) return evvofenNumberList.TypeID;
            if (T == typeof(evvofenByteArray)) return evvofenByteArray.TypeID;
            if (T == typeof(evvofenRelPtr)) return evvofenRelPtr.TypeID;
            if (T == typeof(evvofenVH_POINTER)) return evvofenVH_POINTER.TypeID;
            if (T == typeof(evvofenREAL)) return evvofenREAL.TypeID;

            if (T == typeof(STRING)) return STRING.TypeID;

            return 0;
        }
    }

    /// <summary>
    /// Adds a typed Value on top of the raw bytes. Each concrete class decides how T is read from
    /// and written to Data, and CastedValue forwards to that typed property.
    /// </summary>
    public abstract class I24DataType<T> : I24DataType
    {
        /// <summary>
        /// Assigning an object of another type throws InvalidCastException.
        /// </summary>
        public override object CastedValue { get { return Value; } set { Value = (T)value; } }

        /// <summary>
        /// Concrete classes implement this by converting to and from Data on every access. No
        /// decoded copy is cached, so a change to Data shows up on the next read.
        /// </summary>
        public abstract T Value { get; set; }

        /// <summary>
        /// The three constructors pass straight through to the matching base constructors, so the
        /// copy and bounds rules above apply unchanged.
        /// </summary>
        protected I24DataType() : base() { }
        protected I24DataType(byte[] data) : base(data) { }
        protected I24DataType(byte[] data, int offset, int length) : base(data, offset, length) { }
    }
    /// <summary>
    /// Holds the same single byte as UBYTE under its own type code; only the reading of Value
    /// differs.
    /// </summary>
    public class evvofenBANDWIDTH1 : UBYTE
    {
        public new const byte TypeID = 0x8F;
        public const string Units = "Bandwidth (in Decades)";
        /// <summary>
        /// Hides the byte value with a scaled double; the raw count remains reachable through the
        /// base class.
        /// </summary>
        public new double Value
        {
            // The new property is not an override. CastedValue, and any access through a UBYTE
            // reference, reach the inherited byte property and see the raw count, for example 40
            // instead of 0.5.
            get
            {
                // Stored as 1/80 decade per count; raw 40 reads as 0.5 decades. The cast in the
                // setter truncates toward zero, so 0.51 decades stores 40, and values above 255/80
                // (about 3.19) do not fit in the byte.
                return base.Value / 80.0;
            }
            set
            {
                base.Value = (byte)(value * 80.0);
            }
        }
        /// <summary>
        /// Lets a plain double be assigned where this type is expected: assigning 0.5 produces a
        /// value whose stored byte is 40.
        /// </summary>
        public static implicit operator evvofenBANDWIDTH1(double d)
        {
            return new evvofenBANDWIDTH1(d);
        }
        /// <summary>
        /// Runs the parameterless base constructor and then writes through the scaled setter, so
        /// the stored byte is d times 80 truncated.
        /// </summary>
        public evvofenBANDWIDTH1(double d)
            : base()
        {
            Value = d;
        }
        /// <summary>
        /// Raw bytes are kept as given, with no scaling. Scaling happens only when Value is read.
        /// </summary>
        public evvofenBANDWIDTH1(byte[] data)
            : base(data)
        { }
    }
    /// <summary>
    /// Stores the same two-byte unsigned value as UWORD under its own code, with Value hidden by a
    /// scaled double.
    /// </summary>
    public class evvofenBANDWIDTH2 : UWORD
    {
        public new const byte TypeID = 0x90;

        public const string Units = "Bandwidth (in Decades).";
        public new double Value
        {
            get
            {
                // Stored as 1/10000 decade per count; raw 12345 reads as 1.2345 decades. Values
                // above 6.5535 decades do not fit in the ushort.
                return base.Value / 10000.0;
            }
            set
            {
                // The product is truncated, not rounded, so 1.23456 decades stores 12345 and reads
                // back as 1.2345.
                base.Value = (ushort)(value * 10000.0);
            }
        }
        public static implicit operator evvofenBANDWIDTH2(double d)
        {
            return new evvofenBANDWIDTH2(d);
        }
        /// <summary>
        /// Writes through the scaled setter after base construction, so the stored count is d times
        /// 10000 truncated.
        /// </summary>
        public evvofenBANDWIDTH2(double d)
            : base()
        {
            Value = d;
        }
        public evvofenBANDWIDTH2(byte[] data)
            : base(data)
        { }
    }
    /// <summary>
    /// Reuses the UWORD two-byte storage, and its hidden Value counts whole seconds at a 2-second
    /// resolution.
    /// </summary>
    public class evvofenBISEC : UWORD
    {
        public new const byte TypeID = 0xA6;

        public const string Units = "secs";

        public new int Value
        {
            // A stored count from 0 to 65535 gives readings from 0 to 131070 seconds in steps of
            // 2.
            get
            {
                // Stored in 2-second units, so raw 30 reads as 60 seconds. An odd value written is
                // rounded down by the integer division, so 61 reads back as 60.
                return base.Value * 2;
            }
            set
            {
                base.Value = (ushort)(value / 2);
            }
        }

        /// <summary>
        /// Allows assignment from an int number of seconds: assigning 61 stores raw 30.
        /// </summary>
        public static implicit operator evvofenBISEC(int i)
        {
            return new evvofenBISEC(i);
        }

        public evvofenBISEC(int i)
            : base()
        {
            Value = i;
        }

        public evvofenBISEC(byte[] data)
            : base(data)
        { }
    }

    /// <summary>
    /// Variable-size flag list packed eight flags per byte. GetDataLength reports the bytes
    /// actually held, and a byte-buffer decode with no length given takes every remaining byte.
    /// </summary>
    public class evvofenBitSet : I24DataType<bool[]>
    {
        public new const byte TypeID = 0xAE;

        public new const int DataLength = 0;

        public override sealed bool[] Value
        {
            // An empty Data gives an empty array. Storing 10 flags and reading them back gives 16,
            // with the last 6 false, because the byte count is all that is kept.
            get
            {
                // Bits are read most significant first, so byte 0xA0 gives
                // true,false,true,false,false,false,false,false; the result length is always a
                // multiple of 8.
                bool[] _Value = new bool[Data.Length * 8];
                for (int i = 0; i < Data.Length; i++)
                    for (int j = 0; j < 8; j++)
                        _Value[(i * 8) + j] = ((Data[i] & (0x80 >> j)) != 0);
                return _Value;
            }
            // A null array throws at value.Length. Every assignment replaces Data with a new array
            // sized from the flag count.
            set
            {
                // Rounds up to whole bytes, so 10 flags take 2 bytes and the 6 unused low bits of
                // the last byte stay zero.
                int _Length = value.Length / 8;
                if ((value.Length % 8) != 0)
                    _Length++;
                Data = new byte[_Length];
                for (int i = 0; i < value.Length; i++)
                {
                    int a = i / 8;
                    int b = i % 8;
                    // Each byte is cleared when its first bit is reached, before any bit in it is
                    // set.
                    if (b == 0) // clear the byte
                        Data[a] = 0;
                    if (value[i]) // set the desired bit
                        Data[a] |= (byte)(0x80 >> b);
                }
            }
        }

        /// <summary>
        /// Gives the array's type name, not the individual bits.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }

        public static implicit operator evvofenBitSet(bool[] b)
        {
            return new evvofenBitSet(b);
        }

        /// <summary>
        /// Runs the packing setter, so Data holds the rounded-up byte count for b.
        /// </summary>
        public evvofenBitSet(bool[] b) : base() { Value = b; }
        /// <summary>
        /// Raw bytes are taken as packed flags, with the most significant bit first in each byte.
        /// </summary>
        public evvofenBitSet(byte[] data) : base(data) { }
    }
    /// <summary>
    /// Two-dimensional byte matrix behind a two-byte size header. GetI24Data with a buffer takes
    /// all remaining bytes for it, because its length is not fixed.
    /// </summary>
    public class evvofenByteArray : I24DataType<byte[,]>
    {
        public new const byte TypeID = 0xB0;

        public new const int DataLength = 0;

        public override sealed byte[,] Value
        {
            get
            {
                // Bytes 0 and 1 hold the row and column counts, and the matrix follows row by row
                // from byte 2; a 2x3 matrix is 8 bytes. Data must hold at least two bytes or this
                // indexing throws.
                int major = Data[0], minor = Data[1];
                // The allocation uses the header counts, so a header asking for more cells than
                // the bytes after it throws IndexOutOfRangeException in the copy loop. For Data
                // {2,3,1,2,3,4,5,6} the result rows are (1,2,3) and (4,5,6).
                byte[,] _Value = new byte[Data[0], Data[1]];
                for (int i = 0; i < major; i++)
                    for (int j = 0; j < minor; j++)
                        _Value[i, j] = Data[(i * minor) + j + 2];
                return _Value;
            }
            set
            {
                // Each dimension is stored in one byte, so counts above 255 are truncated in the
                // header while all elements are still written.
                int major = value.GetUpperBound(0) + 1;
                int minor = value.GetUpperBound(1) + 1;
                Data = new byte[(major * minor) + 2];
                // With 300 columns the header stores 300 mod 256 = 44, while 300 values per row
                // are still written after it.
                Data[0] = (byte)major;
                Data[1] = (byte)minor;
                for (int i = 0; i < major; i++)
                    for (int j = 0; j < minor; j++)
                        Data[(i * minor) + j + 2] = value[i, j];
            }
        }

        public override string ToString()
        {
            string outS = "{";
            // Value decodes from Data on each access, so it is read once here and the loops index
            // the local copy.
            byte[,] _Value = Value;
            for (int i = 0; i <= _Value.GetUpperBound(0); i++)
            {
                outS += "(";
                for (int j = 0; j <= _Value.GetUpperBound(1); j++)
                    outS += _Value[i, j].ToString() + ",";
                // Drops the trailing comma from each row and, below, from the list of rows, so a
                // 2x2 matrix prints as {(1,2),(3,4)}.
                outS = outS.Substring(0, outS.Length - 1);
                outS += "),";
            }
            outS = outS.Substring(0, outS.Length - 1);
            outS += "}";
            return outS;
        }

        public static implicit operator evvofenByteArray(byte[,] b)
        {
            return new evvofenByteArray(b);
        }

        public evvofenByteArray(byte[,] b) : base() { Value = b; }
        public evvofenByteArray(byte[] data) : base(data) { }
    }
    /// <summary>
    /// Keeps FLOAT's storage and Value unchanged; only the type code differs. It also inherits
    /// FLOAT's DataLength, as it declares none.
    /// </summary>
    public class evvofenCOEFFICIENT : FLOAT
    {
        public new const byte TypeID = 0x9B;
        /// <summary>
        /// Lets a float be assigned directly; the value is stored as given, with no scaling.
        /// </summary>
        public static implicit operator evvofenCOEFFICIENT(float f)
        {
            return new evvofenCOEFFICIENT(f);
        }

        public evvofenCOEFFICIENT(float f)
            : base()
        {
            Value = f;
        }

        public evvofenCOEFFICIENT(byte[] data)
            : base(data)
        { }
    }
    /// <summary>
    /// Stores one byte exactly like UBYTE, under a separate type code.
    /// </summary>
    public class evvofenDATA_TYPE : UBYTE
    {
        public new const byte TypeID = 0x80;

        public static implicit operator evvofenDATA_TYPE(byte b)
        {
            return new evvofenDATA_TYPE(b);
        }

        /// <summary>
        /// Writes b through the inherited byte Value after the parameterless base construction.
        /// </summary>
        public evvofenDATA_TYPE(byte b)
            : base()
        {
            Value = b;
        }

        public evvofenDATA_TYPE(byte[] data)
            : base(data)
        { }
    }
    /// <summary>
    /// Packs a calendar date into the two bytes of UWORD and hides Value with a DateTime view of
    /// them.
    /// </summary>
    public class evvofenDATE : UWORD
    {
        public new const byte TypeID = 0xAB;
        /// <summary>
        /// Packs the date into 16 bits as year-since-1980 (7 bits), month (4 bits) and day (5
        /// bits); 15 March 2024 is ((44*16)+3)*32+15 = 22639. Years before 1980 or after 2107 do
        /// not fit and are truncated by the ushort cast.
        /// </summary>
        public new DateTime Value { get { ushort val = base.Value; int i = val % 32; int j = val / 32; int k = j % 16; return new DateTime(j / 16 + 1980, k, i); } set { int Value = value.Year - 1980; Value = Value * 16 + value.Month; Value = Value * 32 + value.Day; base.Value = (ushort)Value; } }

        /// <summary>
        /// Parses with DateTime.Parse under the current culture, so malformed text throws
        /// FormatException during the conversion itself.
        /// </summary>
        public static implicit operator evvofenDATE(string s)
        {
            return new evvofenDATE(DateTime.Parse(s));
        }

        public static implicit operator evvofenDATE(DateTime d)
        {
            return new evvofenDATE(d);
        }

        /// <summary>
        /// Packs d through the Value setter after base construction, so only the year, month and
        /// day are stored.
        /// </summary>
        public evvofenDATE(DateTime d) : base() { Value = d; }
        public evvofenDATE(byte[] data) : base(data) { }
    }
}
