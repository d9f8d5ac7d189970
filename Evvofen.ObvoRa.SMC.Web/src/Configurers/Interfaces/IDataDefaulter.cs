/*
 * Declares one operation that places default telephone prompts and returns a GenericResponse.
 */
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces
{
    public interface IDataDefaulter
    {
        GenericResponse PlaceDefaultTelephonePrompts();
    }
}
