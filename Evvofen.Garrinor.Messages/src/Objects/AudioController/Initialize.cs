/*
 * Defines an empty request for object 0x1100, message 0x0001, answered by a GenericResponse.
 */
namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    public sealed class Initialize : EmptyGarrinorMessageBase<GenericResponse>
    {
        public override ushort ObjectID
        {
            get { return 0x1100; }
        }

        public override ushort MessageID
        {
            get { return 0x0001; }
        }
    }
}
