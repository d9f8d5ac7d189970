/*
 * Has no members; it is the type of MicStation528.Company.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Company
    {
    }
}
