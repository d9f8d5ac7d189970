using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates
{
    /// <summary>
    /// A telephone template answered by talk-off (spoken) entry. The model holds no kind of template, so
    /// parsing makes plain <see cref="TelephoneTemplate"/>s and none of this kind.
    /// </summary>
    public class TalkOffTemplate : TelephoneTemplate
    {
        public TalkOffTemplate(IVacs parent)
            : base(parent)
        {
        }
    }
}
