using System;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.ObvoRa.Logging;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    /// <summary>
    /// Methods share member indices with properties at level 3; the member type in the attribute
    /// tells them apart.
    /// </summary>
    public class MatrixRouter : I24Object
    {
        public MatrixRouter(ushort handle) : base(handle)
        {
        }

        //Properties

        /// <summary>
        /// Returns/Sets if the inputs are Muted.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> MuteAll => InstantiateProperty<BOOLEAN>();
        /// <summary>
        /// Returns/Sets if the ouputs are force one selected.
        /// </summary>
        [MemberID(3, 1, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> ForceOneSelection => InstantiateProperty<BOOLEAN>();

        //Methods

        [MemberID(3, 0, MemberID.MemberTypes.Method)]
        public Methods.SetConnection SetConnectionMethod => InstantiateMethod<Methods.SetConnection>();
        [MemberID(3, 1, MemberID.MemberTypes.Method)]
        public Methods.ConnectMultiple ConnectMultipleMethod => InstantiateMethod<Methods.ConnectMultiple>();
        [MemberID(3, 2, MemberID.MemberTypes.Method)]
        public Methods.GetConnectionArray GetConnectionMethod => InstantiateMethod<Methods.GetConnectionArray>();

        public override ClassIDs ID => ClassIDs.MatrixRouter;

        /// <summary>
        /// returns the Input connected to a particular output.
        /// Note that you are passed an enumarable arary and decode that where where index
        /// represents the associated output number that was sent and the value at that index
        /// represents the input number connected to that output. A value of 0 indicates no input is connected to that output.
        /// Reads the connections from the first up to the output count.
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<int> GetInputAsync(int output)
        {
            // Each call fetches every row from the device, even when only one output is wanted.
            Logger.Verbose("Getting Input Connections");
            byte[][] GetConnectionArray;
            try
            {
                GetConnectionArray = await GetConnectionMethod.GetAllRowsAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                throw new Exception($"Error getting Input Router's connection array: {e.Message}", e);
            }

            try
            {
                // Output is one based, so output 1 reads row 0; zero, a negative output or one
                // past the row count throws, and the error is wrapped below. Reversing the bytes
                // treats the row as little endian, so the first byte holds the lowest bits, and a
                // row longer than eight bytes overflows a ulong.
                ulong decoded = ulong.Parse(BitConverter.ToString(GetConnectionArray[output - 1].Reverse().ToArray()).Replace("-", string.Empty), System.Globalization.NumberStyles.HexNumber);
                if (decoded == 0)
                {
                    // A zero row means no input is connected to this output.
                    return 0;
                }
                // The highest set bit gives the input number: a row of bytes 04 00 decodes to 4,
                // log2 is 2, so input 3. With more than one bit set only the highest counts, and
                // the byte cast wraps inputs above 255.
                return (byte)((int)Math.Log(decoded, 2) + 1);
            }
            catch (Exception e)
            {
                throw new Exception($"Error decoding input from Input Router's connection array: {e.Message}", e);
            }

        }
        /// <summary>
        /// returns all Inputs connected to the Outputs.
        /// Note that you are passed an enumarable array and decode that where the index
        /// represents the associated output number that was sent and the value at that index
        /// represents the input number connected to that output. A value of 0 indicates no input is connected to that output.
        /// Reads the connections from the first up to the output count.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<int[]> GetAllInputsAsync()
        {
            Logger.Verbose("Getting all Input Connections");
            byte[][] GetConnectionArray;
            int[] results;
            try
            {
                GetConnectionArray = await GetConnectionMethod.GetAllRowsAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                throw new Exception($"Error getting Input Router's connection array: {e.Message}", e);
            }

            // One result per row, so the result index is the output number minus one.
            results = new int[GetConnectionArray.Length];
            try
            {
                for (int i = 0; i < GetConnectionArray.Length; i++)
                {
                    // Same little endian decoding as GetInputAsync; an empty row parses an empty
                    // string and throws.
                    ulong decoded = ulong.Parse(BitConverter.ToString(GetConnectionArray[i].Reverse().ToArray()).Replace("-", string.Empty), System.Globalization.NumberStyles.HexNumber);
                    if (decoded == 0)
                    {
                        results[i] = 0;
                    }
                    else
                    {
                        // Without the byte cast used in GetInputAsync, input numbers here are not
                        // limited to 255.
                        results[i] = (int)Math.Log(decoded, 2) + 1;
                    }

                }
                return results;
            }
            catch (Exception e)
            {
                throw new Exception($"Error decoding input from Input Router's connection array: {e.Message}", e);
            }

        }
    }

    /// <summary>
    /// Output gain members at level 4 mirror InputGainControl, but the gain property is named
    /// EQGain.
    /// </summary>
    public class OutputGainControl : AudioObjectOutput
    {
        public OutputGainControl(ushort handle) : base(handle)
        {
        }

        [MemberID(4, 0, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> EQGain => InstantiateProperty<evvofenDB1>();

        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> Polarity => InstantiateProperty<BOOLEAN>();
        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<evvofenCOEFFICIENT> GainCoefficient => InstantiateProperty<evvofenCOEFFICIENT>();


        public override ClassIDs ID => ClassIDs.OutputGainControl;
    }
}
