/*
 * Has no members and no access modifier, so it is internal; MicStation528 holds one.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    class EmergencyPaging
    {
    }
}
