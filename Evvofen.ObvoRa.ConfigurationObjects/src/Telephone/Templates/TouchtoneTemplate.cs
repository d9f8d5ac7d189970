using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates
{
    /// <summary>
    /// A telephone template answered by touch-tone (keypad) entry. The model holds no kind of template, so
    /// parsing makes plain <see cref="TelephoneTemplate"/>s and none of this kind.
    /// </summary>
    public class TouchtoneTemplate : TelephoneTemplate
    {
        public TouchtoneTemplate(IVacs parent)
            : base(parent)
        {
        }
    }
}
