using System;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>This type refers to a network instance of a device and the network address of a specific object (a sensor for instance) on that device.</summary>
    public class aesOBJECT_ADDR : I24DataType<aesOBJECT_ADDR.s_aesOBJECT_ADDR>
    {
        /// <summary>A struct fully defining the object address.</summary>
        public struct s_aesOBJECT_ADDR
        {
            /// <summary>A base value of a network.</summary>
            public aesNET_HANDLE NetHandle;

            /// <summary>A base value of a device.</summary>
            public aesDEV_HANDLE DevHandle;

            /// <summary>A base value of an object.</summary>
            public aesOBJ_HANDLE ObjHandle;

            /// <summary>
            /// Gets the string value of this structure.
            /// </summary>
            /// <returns>A string representation of this structure.</returns>
            public override string ToString()
            {
                // This prints the three handles as decimal numbers joined by ':', for example
                // "1:2:3". The StringValue setter and the string constructor parse back this same
                // form.
                return this.NetHandle.Value.ToString() + ":" + this.DevHandle.Value.ToString() + ":" + this.ObjHandle.Value.ToString();
            }
        }

        /// <summary>Integer type identifier to indicate this property is an aesOBJECT_ADDR.</summary>
        public new const byte TypeID = 0x48;

        /// <summary>The length of an aesOBJECT_ADDR object's byte array.</summary>
        public new const int DataLength = 6;

        /// <summary>
        /// Gets or sets the value of this aesOBJECT_ADDR.
        /// </summary>
        public sealed override s_aesOBJECT_ADDR Value
        {
            // Every read builds three new handle objects from copies of the bytes, so changing a
            // field of the result does not change this object until it is assigned back.
            get
            {
                s_aesOBJECT_ADDR result = new s_aesOBJECT_ADDR();

                // Bytes 0–1 hold the net handle, bytes 2–3 the device handle and bytes 4–5 the
                // object handle. Each keeps its own two-byte layout.
                Byte[] bytes = {Data[0], Data[1]};
                result.NetHandle = new aesNET_HANDLE(bytes);

                bytes = new Byte[] {Data[2], Data[3]}; 
                result.DevHandle = new aesDEV_HANDLE(bytes);
                
                bytes = new Byte[] {Data[4], Data[5]}; 
                result.ObjHandle = new aesOBJ_HANDLE(bytes);
                return result;
            }
            set
            {
                // A new six-byte array replaces the old one, so any extra length the object had
                // before is lost. A null handle in the struct throws NullReferenceException here.
                Data = new byte[6];
                this.Data[0] = value.NetHandle.Data[0];
                this.Data[1] = value.NetHandle.Data[1];
                this.Data[2] = value.DevHandle.Data[0];
                this.Data[3] = value.DevHandle.Data[1];
                this.Data[4] = value.ObjHandle.Data[0];
                this.Data[5] = value.ObjHandle.Data[1];
            }
        }

        /// <summary>
        /// Gets or sets the String value of this aesOBJECT_ADDR.
        /// </summary>
        public string StringValue
        {
            get { return this.ToString(); }
            set
            {
                // Null is treated as empty. Input that is not exactly three parts is ignored
                // silently, but a part that is not a number, or is above 65535, still throws.
                string[] parts = (value ?? string.Empty).Split(':');
                if (parts.Length == 3)
                {
                    // The struct is a copy. Its handle objects are rebuilt from the bytes, so
                    // changes only take effect through the Value assignment below.
                    s_aesOBJECT_ADDR address = Value;
                    address.NetHandle.Value = UInt16.Parse(parts[0]);
                    address.DevHandle.Value = UInt16.Parse(parts[1]);
                    address.ObjHandle.Value = UInt16.Parse(parts[2]);
                    Value = address;
               }
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// Implicit cast to an object.
        /// </summary>
        /// <param name="s">The <see cref="aesOBJECT_ADDR"/> object.</param>
        /// <returns>A new, initialized aesOBJECT_ADDR.</returns>
        public static implicit operator aesOBJECT_ADDR(aesOBJECT_ADDR.s_aesOBJECT_ADDR s)
        {
            return new aesOBJECT_ADDR(s);
        }

        /// <summary>
        /// Explicit cast to an object
        /// </summary>
        /// <param name="b">The <see cref="evvofenByteArray"/> to use to create and initialize the result.</param>
        /// <returns>A new ,initialized aesOBJECT_ADDR.</returns>
        public static explicit operator aesOBJECT_ADDR(evvofenByteArray b)
        {
            // This uses the wrapped array as it is; the six-byte length is not checked.
            return new aesOBJECT_ADDR(b.Data);
        }

        /// <summary>
        /// Implicit cast to an object.
        /// </summary>
        /// <param name="s">the string to use to create and initialize the result.</param>
        /// <returns>A new, initialized aesOBJECT_ADDR.</returns>
        public static implicit operator aesOBJECT_ADDR(string s)
        {
            return new aesOBJECT_ADDR(s);
        }

        /// <summary>
        /// Initializes a new aesOBJECT_ADDR using a string.
        /// </summary>
        /// <param name="s">The string to initialize the value of this object, must be of form &lt;net handle value&gt;:&lt;dev handle value&gt;:&lt;obj value&gt;.</param>
        public aesOBJECT_ADDR(string s)
        {
            // A null string throws NullReferenceException. Fewer than three parts throws
            // IndexOutOfRangeException. Parts after the third are ignored.
            string[] parts = s.Split(':');
            s_aesOBJECT_ADDR value = new s_aesOBJECT_ADDR()
            {
                NetHandle = (aesNET_HANDLE)UInt16.Parse(parts[0]),
                DevHandle = (aesDEV_HANDLE)UInt16.Parse(parts[1]),
                ObjHandle = (aesOBJ_HANDLE)UInt16.Parse(parts[2])
            };
            Value = value;
        }

        /// <summary>
        /// This builds the address from three raw 16-bit handles, in the order network, device,
        /// object.
        /// </summary>
        public aesOBJECT_ADDR(UInt16 net, UInt16 dev, UInt16 obj)
        {
            s_aesOBJECT_ADDR value = new s_aesOBJECT_ADDR()
            {
                NetHandle = (aesNET_HANDLE)net,
                DevHandle = (aesDEV_HANDLE)dev,
                ObjHandle = (aesOBJ_HANDLE)obj
            };
            this.Value = value;
        }

        /// <summary>
        /// Initializes a new aesOBJECT_ADDR with the value of the specified aesOBJECT_ADDR.
        /// </summary>
        /// <param name="s">The aesOBJECT_ADDR.s_aesOBJECT_ADDR value used to initialize the value of this object.</param>
        public aesOBJECT_ADDR(s_aesOBJECT_ADDR s)
        {
            Value = s;
        }

        /// <summary>
        /// Initializes a new aesOBJECT_ADDR with the value represented by the first six bytes of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this object.</param>
        public aesOBJECT_ADDR(Byte[] data) : base(data) { }

        /// <summary>
        /// Initializes a new aesOBJECT_ADDR with the value represented by the first six bytes (starting at the index specified by offset) of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this property.</param>
        /// <param name="offset">The index at which to start (inclusively) taking the first six bytes to use as the value of this object.</param>
        public aesOBJECT_ADDR(Byte[] data, int offset) : base(data, offset, 6) { }
    }
}
