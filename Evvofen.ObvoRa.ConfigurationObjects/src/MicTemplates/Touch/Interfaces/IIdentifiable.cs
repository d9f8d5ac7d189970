/*
 * Gives an object a settable ID of any key type.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces
{
    public interface IIdentifiable<T>
    {
        T ID { get; set; }
    }
}
