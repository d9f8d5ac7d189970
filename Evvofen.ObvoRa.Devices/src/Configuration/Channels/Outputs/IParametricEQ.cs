/*
 * Parametric EQ that reports its band count and bands; the out variance lets a more specific
 * filter type convert to a broader one.
 */
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    public interface IParametricEQ<out TParametricFilter>
        where TParametricFilter : IParametricEQFilter
    {
        int ParametricBandCount { get; }

        IEnumerable<TParametricFilter> ParametricBands { get; }
    }
}
