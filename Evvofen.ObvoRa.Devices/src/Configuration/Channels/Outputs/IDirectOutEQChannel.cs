/*
 * Direct Out channel that also exposes the EQ curve bands applied to it.
 */
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    public interface IDirectOutEQChannel: IDirectOutChannel
    {
        IEnumerable<IEQCurveBand> DirectOutEQBands { get; }
    }
}
