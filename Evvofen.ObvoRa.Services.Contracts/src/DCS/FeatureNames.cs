using System.Collections.Generic;

namespace Evvofen.ObvoRa.Services.Contracts.DCS
{
    /// <summary>
    /// The feature names a zone can have (Zone.Features), as IDCSService.FeatureNames returns them.
    /// </summary>
    public class FeatureNames : List<string>
    {
        public FeatureNames() { }
        public FeatureNames(List<string> featureNames) : base(featureNames) { }
    }
}
