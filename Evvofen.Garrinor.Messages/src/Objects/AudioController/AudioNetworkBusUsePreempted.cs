/*
 * Carries a single audio network bus number byte for object 0x1100, message 6, answered by a
 * GenericResponse. GetFields writes that byte and SetFields reads it back.
 */
namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    /// <summary>
    /// Audio Network Bus has been preemted.  
    /// </summary>
    public sealed class AudioNetworkBusUsePreempted : GarrinorMessageBase<GenericResponse>
    {
        public byte AudioNetworkBusNumber { get; set; }

        public override byte[] GetFields()
        {
            return new byte[] {AudioNetworkBusNumber};
        }

        public override void SetFields(byte[] fields)
        {
            // A null or empty payload gives bus 0 rather than throwing; any bytes after the first
            // are ignored.
            AudioNetworkBusNumber = (fields == null || fields.Length == 0)  ? (byte) 0 : fields[0];
        }

        public override ushort ObjectID
        {
            get { return 0x1100; } // 4352
        }

        public override ushort MessageID
        {
            get { return 6; }
        }
    }
}
