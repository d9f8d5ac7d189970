/*
 * Holds two settable feature flags and a list of feature names that may be null.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    using System.Collections.Generic;
    using JetBrains.Annotations;

    public interface IVacsFeatures
    {
        bool SAFE { get; set; }

        bool CiscoSpark { get; set; }

        /// <summary>
        /// Marked CanBeNull, so check for null before enumerating.
        /// </summary>
        [CanBeNull]
        IEnumerable<string> FeatureList { get; }
    }
}
