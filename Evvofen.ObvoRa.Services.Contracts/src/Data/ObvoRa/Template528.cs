/*
 * Adds nothing to Template; it is the type of MicStation528.Template.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Template528 : Template
    {
    }
}
