/*
 * Names one receive channel; the name is the only data it carries.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteReceiveChannel {
        public string Name { get; set; }
    }
}
