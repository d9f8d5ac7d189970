/*
 * Adds a send-side schema to the shared interpreter. interpretSend decodes request buffers with
 * the same schema walk used for replies. buildMessage works the other way: it checks each
 * parameter's type ID against sendTypeList and appends its bytes after the 23-byte header.
 * GenericI24MethodInterpreter fixes the method ID at construction and is what i24Defs.Load
 * creates.
 */
using Evvofen.Garrinor.I24.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Garrinor.I24
{
    /// <summary>
    /// Pairs a send schema with the inherited reply schema and reports a method ID.
    /// </summary>
    public abstract class i24MethodInterpreter : i24Interpreter
    {
        public virtual aesMETHOD_ID MethodID { get; protected set; }
        /// <summary>
        /// Send schema in wire order; the index-based controllers refer to positions in this list.
        /// </summary>
        protected readonly List<i24Parameter> sendTypeList = new List<i24Parameter>();

        protected i24MethodInterpreter()
        {
        }

        public List<i24Parameter> SendTypeList { get { return sendTypeList; } }

        /// <summary>
        /// Appends one entry at the next index of the send schema. The parameters mean the same as
        /// in addReplyParameter.
        /// </summary>
        public void addSendParameter(string name, byte Type, bool propFollows = false, bool optional = false, int repeatController = -1, bool lengthController = false, bool isLengthControlled = false, int typeController = -1)
        {
            i24Parameter param = new i24Parameter
            {
                name = name,
                i24Type = Type,
                repeatController = repeatController,
                isLengthController = lengthController,
                isLengthControlled = isLengthControlled,
                propFollows = propFollows,
                optional = optional,
                typeController = typeController
            };
            sendTypeList.Add(param);
        }

        /// <summary>
        /// Mirrors interpretResponse for a request buffer, with two differences: a type-controlled
        /// entry never reads a length-follows prefix, and repeat groups are navigated differently,
        /// as described below. The decoded values become msg.Parameters.
        /// </summary>
        public i24Message interpretSend(byte[] send)
        {
            i24Message msg = new i24Message(send);

            lock (this)
            {
                List<I24DataType> ret = new List<I24DataType>();
                int i = 0;
                int last = 0;
                int lengthController = -1;
                int index = 23;
                int reps = 0;
                while (i < (sendTypeList.Count))
                {
                    if (sendTypeList[i].i24Type == 0 && sendTypeList[i].typeController == -1)
                    {
                        break;
                    }

                    I24DataType data;

                    bool tmpIsLengthController = sendTypeList[i].isLengthController;
                    bool tmpIsLengthControlled = sendTypeList[i].isLengthControlled;

                    if (sendTypeList[i].typeController >= 0)
                    {
                        // A distance back from the newest value, as in interpretResponse, so
                        // inside a repeat it finds the current pass's type value.
                        int typeController = i - sendTypeList[i].typeController;
                        evvofenDATA_TYPE tmpType = (evvofenDATA_TYPE)ret[ret.Count - typeController];
                        data = I24DataType.GetI24Data(send, index, tmpType.Value, tmpIsLengthControlled ? lengthController : -1);
                    }
                    else
                    {
                        // last is nonzero only while a trailing repeat group is cycling. It then
                        // supplies the type to read, while every other flag still comes from entry
                        // i.
                        if (last > 0)
                        {
                            data = I24DataType.GetI24Data(send, index, sendTypeList[last].i24Type, tmpIsLengthControlled ? lengthController : -1);
                        }
                        else
                        {
                            data = I24DataType.GetI24Data(send, index, sendTypeList[i].i24Type, tmpIsLengthControlled ? lengthController : -1);
                        }
                        if (tmpIsLengthController)
                        {
                            // Parsed through its text form; for example, a UBYTE of 6 gives a
                            // length of 6.
                            lengthController = int.Parse(data.CastedValue.ToString());
                        }
                    }

                    if (data != null)
                    {
                        ret.Add(data);
                    }

                    if (tmpIsLengthControlled)
                    {
                        index += lengthController;
                    }
                    else if (data != null)
                    {
                        index += data.Data.Length;
                    }

                    // Property values are handled as in interpretResponse: the next entry is
                    // consumed, and its value is sized by its type, by a type controller or by the
                    // property's size code.
                    if (sendTypeList[i].propFollows)
                    {
                        aesPROPERTY_ID prop = data as aesPROPERTY_ID;
                        if (prop != null)
                        {
                            // Requires a following schema entry, or the lookup below throws.
                            i++;
                            if (sendTypeList[i].i24Type != 0)
                            {
                                if (prop.PropertySize == aesPROPERTY_ID.PropertySizes.psLengthFollows)
                                {
                                    UBYTE len = I24DataType.GetI24Data(send, index, UBYTE.TypeID) as UBYTE;
                                    index ++;
                                    if (len != null)
                                    {
                                        ret.Add(I24DataType.GetI24Data(send, index, sendTypeList[i].i24Type, len.Value));
                                        index += len.Value;
                                    }
                                }
                                else
                                {
                                    I24DataType d = I24DataType.GetI24Data(send, index, sendTypeList[i].i24Type, tmpIsLengthControlled ? lengthController : -1);
                                    ret.Add(d);
                                    index += d.GetDataLength();
                                }
                            }
                            else if (sendTypeList[i].typeController >= 0)
                            {
                                int typeController = i - sendTypeList[i].typeController;
                                if (prop.PropertySize == aesPROPERTY_ID.PropertySizes.psLengthFollows)
                                {
                                    UBYTE l = I24DataType.GetI24Data(send, index, UBYTE.TypeID) as UBYTE;
                                    index += 1;
                                    if (l != null)
                                    {
                                        ret.Add(I24DataType.GetI24Data(send, index, ((evvofenDATA_TYPE)ret[ret.Count - typeController]).Value, l.Value));
                                        index = index + l.Value;
                                    }
                                }
                                else
                                {
                                    I24DataType d = I24DataType.GetI24Data(send, index, ((evvofenDATA_TYPE)ret[ret.Count - typeController]).Value, tmpIsLengthControlled ? lengthController : -1);
                                    ret.Add(d);
                                    index += d.GetDataLength();
                                }
                            }
                            else
                            {
                                switch (prop.PropertySize)
                                {
                                    case aesPROPERTY_ID.PropertySizes.psOneByte:
                                        UBYTE b = I24DataType.GetI24Data(send, index, UBYTE.TypeID) as UBYTE;
                                        index += 1;
                                        ret.Add(b);
                                        break;

                                    case aesPROPERTY_ID.PropertySizes.psTwoBytes:
                                        UWORD w = I24DataType.GetI24Data(send, index, UWORD.TypeID) as UWORD;
                                        index += 2;
                                        ret.Add(w);
                                        break;

                                    case aesPROPERTY_ID.PropertySizes.psFourBytes:
                                        UDWORD dw = I24DataType.GetI24Data(send, index, UDWORD.TypeID) as UDWORD;
                                        index += 4;
                                        ret.Add(dw);
                                        break;

                                    case aesPROPERTY_ID.PropertySizes.psLengthFollows:
                                        UBYTE len = I24DataType.GetI24Data(send, index, UBYTE.TypeID) as UBYTE;
                                        index += 1;
                                        if (len != null)
                                        {
                                            evvofenByteArray check = I24DataType.GetI24Data(send, index, evvofenByteArray.TypeID, len.Value) as evvofenByteArray;
                                            index = index + len.Value;
                                            ret.Add(check);
                                        }
                                        break;
                                }
                            }
                        }
                    }

                    if (sendTypeList[i].repeatController >= 0)
                    {
                        // Trailing group: i stays on the schema's last entry, and last steps
                        // through the group's entries to choose each value's type. Example:
                        // entries 0 count, 1 a and 2 b (both repeated). After b, last becomes 1
                        // (a's type), then 2 (b's type), then 1 again, and this repeats until the
                        // buffer ends.
                        if ((i + 1) >= sendTypeList.Count)
                        {
                            if (last == i || last==0)
                            {
                                // The scan returns the first entry in the schema with any repeat
                                // controller, which is the start of this group only if no earlier
                                // repeated group exists.
                                for (int j = 0; j <= i; j++)
                                {
                                    if (sendTypeList[j].repeatController > -1)
                                    {
                                        last = j;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                last++;
                            }
                        }
                        else if (sendTypeList[i + 1].repeatController == sendTypeList[i].repeatController)
                        {
                            // Next member of the same group.
                            i++;
                        }
                        else
                        {
                            // End of a group that is not last. The walk repeats from the entry
                            // right after the controller, so here the group must start directly
                            // after its count entry. A count of 0 or 1 still reads the group once.
                            reps++;
                            if (reps < RepeatCount(ret[sendTypeList[i].repeatController]))
                            {
                                i = sendTypeList[i].repeatController + 1;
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

                    // Stops once the buffer is used up; this is the only way a trailing group
                    // ends.
                    if (index >= send.Length)
                    {
                        break;
                    }
                }

                msg.Parameters = ret;
            }

            return msg;
        }

        /// <summary>
        /// Serializes msg: the header is copied from the first 23 bytes of msg.Message, and each
        /// parameter is appended in order after a check against the send schema position it lands
        /// on. index is the schema position, val the parameter position, and mv the passes finished
        /// through the current repeat group. Example: the schema 0 count, 1 a and 2 b (repeated by
        /// 0), 3 c, with a count of 2, accepts count, a, b, a, b, c.
        /// </summary>
        public byte[] buildMessage(i24Message msg)
        {
            List<byte> ret = new List<byte>();
            // msg.Message is built in full first, so a header object left null throws here.
            byte[] full = msg.Message;
            for (int i = 0; i < 23; i++)
            {
                ret.Add(full[i]);
            }

            int val = 0;
            int index = 0;
            int mv = 0;

            while (val < msg.Parameters.Count)
            {
                // More parameters than the schema can place throws.
                if (sendTypeList.Count <= index)
                {
                    throw new Exception("Incorrect parameters.");
                }

                
                // Type IDs must match exactly; the members of a repeated group are checked again
                // on every pass.
                if (msg.Parameters[val].GetTypeID() == sendTypeList[index].i24Type)
                {
                    ret.AddRange(msg.Parameters[val].Data);
                    
                }
                else
                {
                    throw new Exception("Incorrect parameters.");
                }

                val++;

                if (sendTypeList[index].repeatController >= 0)
                {
                    // The count is read from msg.Parameters at the controller's schema index,
                    // which matches only if no repeats come before the controller.
                    int repetitions = RepeatCount(msg.Parameters[sendTypeList[index].repeatController]);

                    // Trailing group: rewind index to the group's first member and count the pass.
                    if (index == (sendTypeList.Count - 1))
                    {
                        while ((index != 0) && (sendTypeList[index - 1].repeatController == sendTypeList[index].repeatController))
                        {
                            index--;
                        }
                        mv++;
                    }
                    else if (sendTypeList[index + 1].repeatController == sendTypeList[index].repeatController)
                    {
                        // Still inside the group: next member.
                        index++;
                    }
                    else
                    {
                        // The group ends here, so j stops one past this entry.
                        int j = index;
                        while (j < sendTypeList.Count)
                        {
                            if (sendTypeList[j + 1].repeatController == sendTypeList[j].repeatController)
                            {
                                j++;
                            }
                            else
                            {
                                j++;
                                break;
                            }
                        }
                        mv++;

                        // After the last pass, index points at the group's final member so the
                        // increment below moves past it; otherwise it rewinds to the group's first
                        // member.
                        if (mv >= repetitions)
                        {
                            index = j - 1;
                        }
                        else
                        {
                            while ((index != 0) && (sendTypeList[index - 1].repeatController == sendTypeList[index].repeatController))
                            {
                                index--;
                            }
                        }
                    }

                    // Once the passes reach the count, step forward and reset the pass counter for
                    // the next group.
                    if (mv >= repetitions)
                    {
                        index ++;
                        mv = 0;
                    }
                }
                else
                {
                    index ++;
                    mv = 0;
                }
            }

            // The loop stops when the parameters run out, so schema entries past the last
            // parameter need no value.
            return ret.ToArray();
        }
    }

    /// <summary>
    /// Method interpreter whose ID is fixed at construction; i24Defs.Load creates one per XML
    /// method.
    /// </summary>
    public class GenericI24MethodInterpreter : i24MethodInterpreter
    {
        protected aesMETHOD_ID methodID;

        public GenericI24MethodInterpreter(aesMETHOD_ID method_id)
        {
            methodID = method_id;
        }

        public override aesMETHOD_ID MethodID => methodID;
    }
}
