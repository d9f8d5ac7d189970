/*
 * Reset message, object 0x1200, ID 0x000A, that adds no fields to EmptyGarrinorMessageBase and
 * expects a GenericResponse.
 */
namespace Evvofen.Garrinor.Messages.Objects.VisualController
{
    public class ResetVisualDisplay : EmptyGarrinorMessageBase<GenericResponse>
    {
        public override ushort ObjectID => 0x1200;

        public override ushort MessageID => 0xA; //10; 0x800A for response.
    }
}
