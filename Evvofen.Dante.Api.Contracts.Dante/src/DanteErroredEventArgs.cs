/*
 * Binds the generic error args to DanteDeviceErrorCode and adds a settable State through
 * IStateful. ErrorCode and ErrorMessage stay get-only from the base.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public class DanteErroredEventArgs : ErroredEventArgs<DanteDeviceErrorCode>, IStateful {
        public object State { get; set; }
        
        public DanteErroredEventArgs(DanteDeviceErrorCode errorCode, string errorMessage, object state) : base(errorCode, errorMessage) {
            State = state;
        }
    }
}
