/*
 * Connect and disconnect operations, each reporting its outcome as a boolean.
 */
namespace Evvofen.Dante.Api.Contracts {
    public interface IConnectableClient {
        bool Connect();
        bool Disconnect();
    }
}
