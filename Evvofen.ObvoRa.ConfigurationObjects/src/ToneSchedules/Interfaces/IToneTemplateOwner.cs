using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces
{
    /// <summary>
    /// Interface representing an object that owns tone templates
    /// </summary>
    public interface IToneTemplateOwner
    {
        /// <summary>
        /// Gets the parent system
        /// </summary>
        IVacs ParentSystem { get; }

        /// <summary>
        /// Gets the next tone template id.
        /// </summary>
        /// <returns></returns>
        int GetNextToneTemplateID();
    }
}
