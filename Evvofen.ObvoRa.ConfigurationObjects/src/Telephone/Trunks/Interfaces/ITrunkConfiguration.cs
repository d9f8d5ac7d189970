using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces
{
    /// <summary>
    /// Interface for trunk configuration
    /// </summary>
    public interface ITrunkConfiguration : IEvvofenViewModelBase, IModelParser<Trunk>
    {
        /// <summary>
        /// Gets the parent system
        /// </summary>
        IVacs ParentSystem { get; }
        
        /// <summary>
        /// Gets or sets the common trunk configuration 
        /// </summary>
        ICommonTrunkConfiguration Common { get; set; }

        /// <summary>
        /// Gets or sets the inbound trunk configuration
        /// </summary>
        IInboundTrunkConfiguration Inbound { get; set; }

        /// <summary>
        /// Gets or sets the outbound trunk configuration
        /// </summary>
        IOutboundTrunkConfiguration Outbound { get; set; }
    }
}
