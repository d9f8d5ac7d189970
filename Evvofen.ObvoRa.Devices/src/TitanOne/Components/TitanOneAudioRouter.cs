using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.TitanOne.Components
{
    /// <summary>
    /// Represents some audio routing functionality of the device
    /// </summary>
    public class TitanOneAudioRouter
    {
        private readonly TitanOnePaging paging;

        private readonly DynamicRouter dynamicRouter;

        /// <summary>
        /// Initializes a new instance of the <see cref="TitanOneAudioRouter"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public TitanOneAudioRouter(TitanOneConnection connection)
        {
            paging = new TitanOnePaging(connection);
            dynamicRouter = new DynamicRouter(connection);
        }

        /// <summary>
        /// Asynchronously route an input to multiple outputs.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="outputs">The outputs to route.</param>
        /// <returns>Task.</returns>
        /// <exception cref="ArgumentNullException">outputs</exception>
        public Task RouteAsync(int input, IEnumerable<int> outputs)
        {
            if (outputs == null)
            {
                throw new ArgumentNullException(nameof(outputs));
            }

            // The sequence is turned into a list so it is enumerated only once, as it is used
            // twice below.
            var outputCollection = outputs as IList<int> ?? outputs.ToList();

            // Integers are cast to enum values without checking their range.
            dynamicRouter.Connect((DynamicRouter.Input)input, outputCollection.Cast<DynamicRouter.Output>());
            foreach (var output in outputCollection)
            {
                // The output numbers are also used as indexes into the paging channels. Every
                // listed channel is marked to page before one push sends them all.
                paging.Channels[output].Page = true;
            }
            return paging.PushAsync();
        }
    }
}
