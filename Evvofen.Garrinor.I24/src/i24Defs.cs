/*
 * Turns the bytes of an I24 message into a list of typed values by walking an ordered parameter
 * schema, and fills such schemas from XML. interpretResponse starts after the fixed header that
 * i24Message parses, reads each schema entry's value with I24DataType.GetI24Data, and moves a
 * cursor by that value's size. Flags on earlier entries steer later ones: one value can set the
 * byte length, the type or the repeat count of what follows, and a property ID can set the size of
 * the value after it. Load builds one GenericI24MethodInterpreter per XML method, and matchMethod
 * finds it again by method ID.
 */
using Evvofen.Garrinor.I24.Methods;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Evvofen.Garrinor.I24
{
    /// <summary>
    /// Base for decoders that share one reply schema. Entries refer to each other by position, so
    /// the order of the list is part of the format.
    /// </summary>
    public abstract class i24Interpreter
    {
        /// <summary>
        /// Display name; Load fills it from the method element's name attribute.
        /// </summary>
        public string Name;
        /// <summary>
        /// Reply schema in wire order. The indexes stored in repeatController and typeController
        /// point into this list, so inserting or removing an entry shifts what those numbers mean.
        /// </summary>
        protected List<i24Parameter> replyTypeList = new List<i24Parameter>();
        public List<i24Parameter> ReplyTypeList { get { return replyTypeList; } }

        /// <summary>
        /// One schema entry: how to read one value, and how that value affects the entries after
        /// it.
        /// </summary>
        public struct i24Parameter
        {
            public string name;
            /// <summary>
            /// Schema index of the entry whose decoded value gives this entry's repeat count; -1
            /// means not repeated. Consecutive entries with the same number form one repeated
            /// group.
            /// </summary>
            public int repeatController;
            /// <summary>
            /// When set, this entry's decoded number becomes the byte length used by later
            /// length-controlled entries.
            /// </summary>
            public bool isLengthController;
            /// <summary>
            /// When set, the value is read with the latest length controller's number, and the
            /// cursor moves by that number instead of by the value's own size.
            /// </summary>
            public bool isLengthControlled;
            /// <summary>
            /// Type ID handed to GetI24Data. Zero with no type controller ends decoding; zero after
            /// a property entry means the property decides the size.
            /// </summary>
            public byte i24Type;
            /// <summary>
            /// Marks an entry expected to decode as aesPROPERTY_ID; the next schema entry is then
            /// consumed as that property's value.
            /// </summary>
            public bool propFollows;
            public bool optional;
            /// <summary>
            /// Schema index of an earlier entry whose decoded evvofenDATA_TYPE supplies this
            /// entry's type ID; -1 means use i24Type.
            /// </summary>
            public int typeController;
        }

        /// <summary>
        /// Appends one entry at the next index of the reply schema. The defaults give an
        /// unrepeated, fixed-size entry with no type controller.
        /// </summary>
        public void addReplyParameter(string name, byte Type, bool propFollows = false, bool optional = false, int repeatController = -1, bool lengthController = false, bool isLengthControlled = false, int typeController = -1)
        {
            i24Interpreter.i24Parameter param = new i24Interpreter.i24Parameter
            {
                name = name,
                i24Type = Type,
                optional = optional,
                repeatController = repeatController,
                isLengthController = lengthController,
                isLengthControlled = isLengthControlled,
                propFollows = propFollows,
                typeController = typeController
            };
            // interpretResponse takes the same lock, so an add made through this method cannot
            // land in the middle of a decode.
            lock (this)
            {
                replyTypeList.Add(param);
            }
        }

        // A repeat controller holds its count in one byte or in a two-byte word.
        protected static int RepeatCount(Types.I24DataType controller)
        {
            if (controller.Data.Length == 1)
                return controller.Data[0];
            // Two bytes are read with BitConverter in the host's byte order, so a little-endian
            // host reads 0x02 0x00 as 2.
            if (controller.Data.Length == 2)
                return BitConverter.ToUInt16(controller.Data, 0);
            // Any other width returns 0. The decode loops still read the group once, because they
            // check the count only after a pass.
            return 0;
        }

        /// <summary>
        /// Decodes a full message buffer: the header through i24Message's constructor, then the
        /// parameters from byte 23 by walking replyTypeList. The walk ends at a type-0 terminator,
        /// at the end of the schema, or once the cursor reaches the end of the buffer. Whatever
        /// values were read by then become msg.Parameters.
        /// </summary>
        public i24Message interpretResponse(byte[] response)
        {
            // Throws for buffers shorter than 23 bytes, before any parameter is read.
            i24Message msg = new i24Message(response);

            lock (this)
            {
                // Decoded values in read order. Controllers are looked up here by schema index,
                // which matches only while each earlier entry has produced exactly one value.
                List<Types.I24DataType> ret = new List<Types.I24DataType>();
                int i = 0;
                int last = 0;
                // Byte length from the most recent length-controller entry; -1 until one has been
                // read.
                int lengthController = -1;
                // Cursor into the buffer; parameters start right after the 23-byte header.
                int index = 23;
                // Number of completed passes through the repeat group currently being read.
                int reps = 0;
                while (i < (replyTypeList.Count))
                {
                    // A type-0 entry without a type controller ends the schema, even if more
                    // entries follow it.
                    if (replyTypeList[i].i24Type == 0 && replyTypeList[i].typeController == -1)
                    {
                        break;
                    }

                    Types.I24DataType data = null;

                    bool tmpIsLengthController = replyTypeList[i].isLengthController;
                    bool tmpIsLengthControlled = replyTypeList[i].isLengthControlled;

                    if (replyTypeList[i].typeController >= 0)
                    {
                        // Turns the stored index into a distance back from the newest value, so
                        // inside a repeated group it reaches the type value of the current pass
                        // rather than the first one. Example: entry 4 with typeController 3, with
                        // 7 values already read, picks ret[6].
                        int typeController = i - replyTypeList[i].typeController;
                        // The explicit cast throws InvalidCastException if that value is not an
                        // evvofenDATA_TYPE.
                        Types.evvofenDATA_TYPE tmpType = (Types.evvofenDATA_TYPE)ret[ret.Count - typeController];
                        // If the value just read is a property ID whose size is length-follows,
                        // one length byte comes before the data. That byte is taken as the length
                        // and skipped, and the entry is treated as length-controlled so the cursor
                        // later moves by that length. For values that are not property IDs, the ?.
                        // comparison is false.
                        if ((ret[ret.Count - 1] as Types.aesPROPERTY_ID)?.PropertySize == Types.aesPROPERTY_ID.PropertySizes.psLengthFollows)
                        {
                            lengthController = response[index];
                            index++;
                            tmpIsLengthControlled = true;
                        }

                        data = Types.I24DataType.GetI24Data(response, index, tmpType.Value, tmpIsLengthControlled ? lengthController : -1);
                    }
                    else
                    {
                        if (last > 0)
                        {
                            data = Types.I24DataType.GetI24Data(response, index, replyTypeList[last].i24Type, tmpIsLengthControlled ? lengthController : -1);
                        }
                        else
                        {
                            // Reads the entry's own type. Only length-controlled entries pass a
                            // length; all others pass -1 and let the type decide its size.
                            data = Types.I24DataType.GetI24Data(response, index, replyTypeList[i].i24Type, tmpIsLengthControlled ? lengthController : -1);
                        }
                        if (tmpIsLengthController)
                        {
                            // The controller value is parsed from its text form, so a UBYTE
                            // holding 12 sets a length of 12. A value that does not print as an
                            // integer makes int.Parse throw.
                            lengthController = int.Parse(data.CastedValue.ToString());
                        }
                    }

                    if (data != null)
                    {
                        ret.Add(data);
                    }

                    // Length-controlled entries advance by the declared length, not by the number
                    // of bytes the value holds, which keeps the cursor in step with the wire
                    // layout.
                    if (tmpIsLengthControlled)
                    {
                        index += lengthController;
                    }
                    else if (data != null)
                    {
                        index += data.Data.Length;
                    }

                    // A property entry takes the next schema entry as its value. That value's size
                    // comes from the entry's type, from a type controller, or, for type 0, from
                    // the property's size code.
                    if (replyTypeList[i].propFollows)
                    {
                        Types.aesPROPERTY_ID prop = data as Types.aesPROPERTY_ID;
                        if (prop != null)
                        {
                            // Consumes the value entry here, so a propFollows entry must not be
                            // the last in the schema or the lookup below throws
                            // ArgumentOutOfRangeException.
                            i++;
                            if (replyTypeList[i].i24Type != 0)
                            {
                                // Length-follows: one length byte, then that many bytes read as
                                // the entry's type. Example: the bytes 04 AA BB CC DD read a
                                // 4-byte value and move the cursor 5.
                                if (prop.PropertySize == Types.aesPROPERTY_ID.PropertySizes.psLengthFollows)
                                {
                                    Types.UBYTE l = Types.I24DataType.GetI24Data(response, index, Types.UBYTE.TypeID) as Types.UBYTE;
                                    index += 1;
                                    if (l != null)
                                    {
                                        ret.Add(Types.I24DataType.GetI24Data(response, index, replyTypeList[i].i24Type, l.Value));
                                        index += l.Value;
                                    }
                                }
                                else
                                {
                                    // Fixed-size property: the value's own data length decides how
                                    // far the cursor moves.
                                    Types.I24DataType d = Types.I24DataType.GetI24Data(response, index, replyTypeList[i].i24Type, tmpIsLengthControlled ? lengthController : -1);
                                    ret.Add(d);
                                    index += d.GetDataLength();
                                }
                            }
                            else if (replyTypeList[i].typeController >= 0)
                            {
                                // The type comes from an earlier evvofenDATA_TYPE value, found by
                                // the same distance-back rule as above.
                                int typeController = i - replyTypeList[i].typeController;
                                if (prop.PropertySize == Types.aesPROPERTY_ID.PropertySizes.psLengthFollows)
                                {
                                    Types.UBYTE l = Types.I24DataType.GetI24Data(response, index, Types.UBYTE.TypeID) as Types.UBYTE;
                                    index += 1;
                                    if (l != null)
                                    {
                                        ret.Add(Types.I24DataType.GetI24Data(response, index, ((Types.evvofenDATA_TYPE)ret[ret.Count - typeController]).Value, l.Value));
                                        index = index + l.Value;
                                    }
                                }
                                else
                                {
                                    Types.I24DataType d = Types.I24DataType.GetI24Data(response, index, ((Types.evvofenDATA_TYPE)ret[ret.Count - typeController]).Value, tmpIsLengthControlled ? lengthController : -1);
                                    ret.Add(d);
                                    index += d.GetDataLength();
                                }
                            }
                            else
                            {
                                // With no type given, the property's size code alone picks the
                                // value: one byte as UBYTE, two as UWORD, four as UDWORD, and
                                // length-follows as a byte array after a one-byte length.
                                switch (prop.PropertySize)
                                {
                                    case Types.aesPROPERTY_ID.PropertySizes.psOneByte:
                                        Types.UBYTE b = Types.I24DataType.GetI24Data(response, index, Types.UBYTE.TypeID) as Types.UBYTE;
                                        index += 1;
                                        ret.Add(b);
                                        break;

                                    case Types.aesPROPERTY_ID.PropertySizes.psTwoBytes:
                                        Types.UWORD w = Types.I24DataType.GetI24Data(response, index, Types.UWORD.TypeID) as Types.UWORD;
                                        index += 2;
                                        ret.Add(w);
                                        break;

                                    case Types.aesPROPERTY_ID.PropertySizes.psFourBytes:
                                        Types.UDWORD dw = Types.I24DataType.GetI24Data(response, index, Types.UDWORD.TypeID) as Types.UDWORD;
                                        index += 4;
                                        ret.Add(dw);
                                        break;

                                    case Types.aesPROPERTY_ID.PropertySizes.psLengthFollows:
                                        Types.UBYTE len = Types.I24DataType.GetI24Data(response, index, Types.UBYTE.TypeID) as Types.UBYTE;
                                        index += 1;
                                        if (len != null)
                                        {
                                            Types.evvofenByteArray check = Types.I24DataType.GetI24Data(response, index, Types.evvofenByteArray.TypeID, len.Value) as Types.evvofenByteArray;
                                            index += len.Value;
                                            ret.Add(check);
                                        }
                                        break;

                                    // Other size codes add no value and leave the cursor where it
                                    // is.
                                    default:
                                        break;
                                }
                            }
                        }
                    }

                    // Picks the next schema index. Example: entries 0 count, 1 a and 2 b (both
                    // controlled by 0), and 3 c, with a count of 2. The walk reads count, a, b,
                    // jumps back to 1, reads a and b again, and then moves on to c. A count of 0
                    // or 1 still reads the group once.
                    if (replyTypeList[i].repeatController >= 0)
                    {
                        int nextRepeatController = replyTypeList[i].repeatController;
                        // Finds the first entry after the controller that belongs to its group.
                        // offset is how far the group's start sits after the controller, so other
                        // entries may sit between them.
                        int j = nextRepeatController + 1;
                        while (replyTypeList[j].repeatController != nextRepeatController) { j++; }
                        int offset = j - nextRepeatController;

                        // When the group ends the schema, the walk jumps back to the group's start
                        // with no count check, so a trailing group repeats until the cursor passes
                        // the end of the buffer.
                        if ((i + 1) >= replyTypeList.Count)
                        {
                            i = replyTypeList[i].repeatController + offset;
                        }
                        else if (replyTypeList[i + 1].repeatController == replyTypeList[i].repeatController)
                        {
                            // Still inside the group: go to its next member.
                            i++;
                        }
                        else
                        {
                            reps++;
                            // The group is done. It repeats until reps reaches the count, then
                            // reps resets for any later group.
                            if (reps < RepeatCount(ret[replyTypeList[i].repeatController]))
                            {
                                i = replyTypeList[i].repeatController + offset;
                            }
                            else
                            {
                                reps = 0;
                                i++;
                            }
                        }
                    }
                    else
                    {
                        i++;
                    }

                    // Entries left after the data runs out are not read, so a short buffer gives
                    // fewer values rather than an error.
                    if (index >= response.Length)
                    {
                        break;
                    }
                }
                msg.Parameters = ret;
            }
            return msg;
        }
    }

    /// <summary>
    /// Registry of method interpreters built from an XML definition; matchMethod returns the stored
    /// interpreter itself.
    /// </summary>
    public class i24Defs
    {
        /// <summary>
        /// Filled only by Load, in document order. matchMethod returns the first match, so a later
        /// method with a duplicate id loads but is never returned.
        /// </summary>
        private readonly List<i24MethodInterpreter> methods = new List<i24MethodInterpreter>();

        public void Load(string XMLString)
        {
            // XElement.Parse throws XmlException on malformed text, before any existing
            // definitions are cleared.
            XElement document = XElement.Parse(XMLString);
            XElement eMethods = document.Element("methods");
            if (eMethods != null)
            {
                XElement method = eMethods.Element("method");
                // Old definitions are dropped only once a <methods> element is found; without one,
                // the previous set stays.
                methods.Clear();
                while (method != null)
                {
                    XAttribute id = method.Attribute("id");
                    // Methods missing an id or a name are skipped silently.
                    if (id != null)
                    {
                        XAttribute name = method.Attribute("name");
                        if (name != null)
                        {
                            // The id text becomes an aesMETHOD_ID through that type's conversion
                            // from string.
                            GenericI24MethodInterpreter methodInterpreter = new GenericI24MethodInterpreter(id.Value)
                            {
                                Name = name.Value
                            };

                            XElement eSendParameters = method.Element("sendparameters");
                            if (eSendParameters != null)
                            {
                                XElement parameter = eSendParameters.Element("parameter");
                                while (parameter != null)
                                {
                                    name = parameter.Attribute("name");
                                    // Entries missing a name or a type are skipped, which shifts
                                    // the schema index of every later entry, so repeatcontroller
                                    // numbers must count only the kept entries.
                                    if (name != null)
                                    {
                                        XAttribute type = parameter.Attribute("type");
                                        if (type != null)
                                        {
                                            // type is read as a decimal byte: "12" parses, while
                                            // "0x0C" throws FormatException.
                                            i24Interpreter.i24Parameter param = new i24Interpreter.i24Parameter
                                            {
                                                name = name.Value,
                                                i24Type = byte.Parse(type.Value),
                                                optional = false,
                                                typeController = -1
                                            };

                                            XAttribute optional = parameter.Attribute("optional");
                                            if (optional != null)
                                            {
                                                // bool.Parse accepts only true or false, in any case
                                                // and with surrounding whitespace; anything else
                                                // throws.
                                                param.optional = bool.Parse(optional.Value);
                                            }

                                            param.propFollows = false;
                                            XAttribute propFollows = parameter.Attribute("propfollows");
                                            if (propFollows != null)
                                            {
                                                param.propFollows = bool.Parse(propFollows.Value);
                                            }

                                            param.repeatController = -1;
                                            XAttribute repeatController = parameter.Attribute("repeatcontroller");
                                            if (repeatController != null)
                                            {
                                                // The schema index of the count entry within this
                                                // same list.
                                                param.repeatController = int.Parse(repeatController.Value);
                                            }

                                            param.isLengthController = false;
                                            XAttribute isLengthController = parameter.Attribute("islengthcontroller");
                                            if (isLengthController != null)
                                            {
                                                param.isLengthController = bool.Parse(isLengthController.Value);
                                            }

                                            param.isLengthControlled = false;
                                            XAttribute isLengthControlled = parameter.Attribute("islengthcontrolled");
                                            if (isLengthControlled != null)
                                            {
                                                param.isLengthControlled = bool.Parse(isLengthControlled.Value);
                                            }

                                            // Added in document order, which fixes each entry's
                                            // index.
                                            methodInterpreter.SendTypeList.Add(param);
                                        }
                                    }
                                    // Moves to the next sibling element of any name, so any
                                    // sibling that carries name and type attributes is read as a
                                    // parameter.
                                    parameter = parameter.ElementsAfterSelf().FirstOrDefault();
                                }
                            }

                            // Reply entries are parsed exactly like send entries but go to
                            // ReplyTypeList, which interpretResponse walks.
                            XElement eReplyParameters = method.Element("replyparameters");
                            if (eReplyParameters != null)
                            {
                                XElement parameter = eReplyParameters.Element("parameter");
                                while (parameter != null)
                                {
                                    name = parameter.Attribute("name");
                                    if (name != null)
                                    {
                                        XAttribute type = parameter.Attribute("type");
                                        if (type != null)
                                        {
                                            i24Interpreter.i24Parameter param = new i24Interpreter.i24Parameter
                                            {
                                                name = name.Value,
                                                i24Type = byte.Parse(type.Value),
                                                optional = false,
                                                typeController = -1
                                            };

                                            XAttribute optional = parameter.Attribute("optional");
                                            if (optional != null)
                                            {
                                                param.optional = bool.Parse(optional.Value);
                                            }

                                            param.propFollows = false;
                                            XAttribute propFollows = parameter.Attribute("propfollows");
                                            if (propFollows != null)
                                            {
                                                param.propFollows = bool.Parse(propFollows.Value);
                                            }

                                            param.repeatController = -1;
                                            XAttribute repeatController = parameter.Attribute("repeatcontroller");
                                            if (repeatController != null)
                                            {
                                                param.repeatController = int.Parse(repeatController.Value);
                                            }

                                            param.isLengthController = false;
                                            XAttribute isLengthController = parameter.Attribute("islengthcontroller");
                                            if (isLengthController != null)
                                            {
                                                param.isLengthController = bool.Parse(isLengthController.Value);
                                            }

                                            param.isLengthControlled = false;
                                            XAttribute isLengthControlled = parameter.Attribute("islengthcontrolled");
                                            if (isLengthControlled != null)
                                            {
                                                param.isLengthControlled = bool.Parse(isLengthControlled.Value);
                                            }

                                            methodInterpreter.ReplyTypeList.Add(param);
                                        }
                                    }
                                    parameter = parameter.ElementsAfterSelf().FirstOrDefault();
                                }
                            }
                            methods.Add(methodInterpreter);
                        }
                    }
                    // Moves to the next sibling of any name; siblings without id and name
                    // attributes are skipped by the checks above.
                    method = method.ElementsAfterSelf().FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Returns the first loaded interpreter whose method ID value equals mID's, or null when
        /// none matches; mID is dereferenced for each candidate.
        /// </summary>
        public i24MethodInterpreter matchMethod(Types.aesMETHOD_ID mID)
        {
            return methods.FirstOrDefault(t => t.MethodID.Value == mID.Value);
        }
    }
}
