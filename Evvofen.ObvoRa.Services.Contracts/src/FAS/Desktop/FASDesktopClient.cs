/*
 * WCF client proxy for the desktop FAS service: each method passes its arguments unchanged to the
 * matching operation on the channel that ClientBase builds from the given endpoint, and returns
 * the reply as is, with no checks, caching or conversion of its own.
 */
using System.Collections.Generic;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace Evvofen.ObvoRa.Services.Contracts.FAS.Desktop
{
  public class FASDesktopClient : ClientBase<IFASDesktopService>, IFASDesktopService
  {
    /// <summary>
    /// The endpoint supplies address, binding and contract, and ClientBase opens the channel on the
    /// first call if it is not yet open. Service errors surface as exceptions from these calls;
    /// after a communication failure the channel is faulted and this client has to be aborted and
    /// replaced.
    /// </summary>
    public FASDesktopClient(ServiceEndpoint endpoint)
      : base(endpoint) { }

    public bool IsLocked()
    {
      return Channel.IsLocked();
    }

    public EVVOFEN_DateTime GetCurrentDateTime()
    {
      return Channel.GetCurrentDateTime();
    }

    public List<string> GetGates()
    {
      return Channel.GetGates();
    }

    public List<Flight> GetFlightsByGate(string gate)
    {
      return Channel.GetFlightsByGate(gate);
    }

    public List<Flight> GetFlightsByAirline(string airlineCode)
    {
      return Channel.GetFlightsByAirline(airlineCode);
    }

    public List<Airline> GetAirlines()
    {
      return Channel.GetAirlines();
    }

    /// <summary>
    /// The password is sent as a plain string argument; how it is protected in transit depends on
    /// the endpoint's binding.
    /// </summary>
    public Airline GetAirlineFromPassword(string password)
    {
      return Channel.GetAirlineFromPassword(password);
    }

    public List<GeneralMessage> GetGeneralMessages()
    {
      return Channel.GetGeneralMessages();
    }

    public List<Evvofen.Services.FAS.Desktop.GeneralMessageWithFields> GetGeneralMessagesWithFields()
    {
      return Channel.GetGeneralMessagesWithFields();
    }

    public List<Sequence> GetSequencesByFlight(string flightNumber, string airlineCode, FlightADI adi)
    {
      return Channel.GetSequencesByFlight(flightNumber, airlineCode, adi);
    }

    /// <summary>
    /// Returns the service's reply to the given string; a successful call confirms that the
    /// endpoint is reachable and the channel is open.
    /// </summary>
    public string Echo(string message)
    {
      return Channel.Echo(message);
    }

    /// <summary>
    /// PlayStep names the step explicitly, while PlayNextStep takes no step number; both identify
    /// the sequence by entry code and the flight by number, airline code and ADI.
    /// </summary>
    public SimpleResponse PlayStep(int entryCode, int stepNumber, string flightNumber, string airlineCode, FlightADI adi)
    {
      return Channel.PlayStep(entryCode, stepNumber, flightNumber, airlineCode, adi);
    }

    public SimpleResponse PlayNextStep(int entryCode, string flightNumber, string airlineCode, FlightADI adi)
    {
      return Channel.PlayNextStep(entryCode, flightNumber, airlineCode, adi);
    }

    public SimpleResponse PauseSequence(string flightNumber, string airlineCode, FlightADI adi)
    {
      return Channel.PauseSequence(flightNumber, airlineCode, adi);
    }

    public SimpleResponse RepeatLastStep(string flightNumber, string airlineCode, FlightADI adi)
    {
      return Channel.RepeatLastStep(flightNumber, airlineCode, adi);
    }

    public SimpleResponse PlayGeneralMessage(int entryCode, string flightNumber, string airlineCode, FlightADI adi)
    {
      return Channel.PlayGeneralMessage(entryCode, flightNumber, airlineCode, adi);
    }

    /// <summary>
    /// Unlike PlayGeneralMessage, this takes no ADI but a list of name/value fields.
    /// </summary>
    public SimpleResponse PlayGeneralMessageWithFields(int entryCode, string flightNumber, string airlineCode, List<FASField> fields)
    {
      return Channel.PlayGeneralMessageWithFields(entryCode, flightNumber, airlineCode, fields);
    }

    public FlightLanguage GetFlightLanguage(string flightNumber, string airlineCode, FlightADI adi)
    {
      return Channel.GetFlightLanguage(flightNumber, airlineCode, adi);
    }

    public SimpleResponse ResetFlightLanguage(string flightNumber, string airlineCode, FlightADI adi, List<Language> addedLanguages)
    {
      return Channel.ResetFlightLanguage(flightNumber, airlineCode, adi, addedLanguages);
    }
  }
}
