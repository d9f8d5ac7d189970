/*
 * Defines an empty request for object 0x4100, message 1, answered by a GenericResponse.
 */
namespace Evvofen.Garrinor.Messages.Objects.Reporter
{
    public class InitializeReports : EmptyGarrinorMessageBase<GenericResponse>
    {
        public override ushort ObjectID
        {
            get  { return 0x4100; }
        }

        public override ushort MessageID
        {
            get { return 1; }
        }
    }
}
