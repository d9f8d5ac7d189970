/*
 * A covariant clone contract whose result is marked never null.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces
{
    using JetBrains.Annotations;

    public interface ICloneable<out T>
    {
        [NotNull]
        T Clone();
    }
}
