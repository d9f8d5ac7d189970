using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.FAS.Desktop
{
    /// <summary>
    /// Base contract of IFASDesktopService. FASDesktopClient implements no operation beyond those
    /// IFASDesktopService declares itself, so this base adds none.
    /// </summary>
    [ServiceContract(Namespace = "http://zendeza.com/")]
    public interface IFASService
    {
    }

    /// <summary>
    /// Base contract of IFASDesktopService; like IFASService it adds no operation of its own.
    /// </summary>
    [ServiceContract(Namespace = "http://zendeza.com/")]
    public interface ISequenceService
    {
    }
}
