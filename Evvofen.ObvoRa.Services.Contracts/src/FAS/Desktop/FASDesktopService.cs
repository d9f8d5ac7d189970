  /*
   * Declares the WCF contract for the desktop FAS service, which also inherits IFASService and
   * ISequenceService, and the data types it exchanges: airlines, flights with codeshares and extra
   * fields, languages, general messages, and sequences made of steps. Flight, Language and
   * Sequence validate required values in their constructors, and Flight, FlightLanguage and
   * Sequence copy incoming sequences into new lists, so a caller's later changes do not reach the
   * object. These checks run only when an object is built in code, because the data contract
   * serializer does not call constructors on received data.
   */
  using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.FAS.Desktop
{
  [ServiceContract(Namespace = "http://zendeza.com/")]
  public interface IFASDesktopService : IFASService, ISequenceService
  {
    [OperationContract]
    bool IsLocked();

    [OperationContract]
    EVVOFEN_DateTime GetCurrentDateTime();

    [OperationContract]
    List<string> GetGates();

    [OperationContract]
    List<Flight> GetFlightsByGate(string gate);

    [OperationContract]
    List<Flight> GetFlightsByAirline(string airlineCode);

    [OperationContract]
    List<Airline> GetAirlines();

    [OperationContract]
    Airline GetAirlineFromPassword(string password);

    [OperationContract]
    List<GeneralMessage> GetGeneralMessages();

    [OperationContract]
    List<Evvofen.Services.FAS.Desktop.GeneralMessageWithFields> GetGeneralMessagesWithFields();

    [OperationContract]
    List<Sequence> GetSequencesByFlight(string flightNumber, string airlineCode, FlightADI adi);

    [OperationContract]
    string Echo(string message);

    [OperationContract]
    SimpleResponse PlayStep(int entryCode, int stepNumber, string flightNumber, string airlineCode, FlightADI adi);

    [OperationContract]
    SimpleResponse PlayNextStep(int entryCode, string flightNumber, string airlineCode, FlightADI adi);

    [OperationContract]
    SimpleResponse PauseSequence(string flightNumber, string airlineCode, FlightADI adi);

    [OperationContract]
    SimpleResponse RepeatLastStep(string flightNumber, string airlineCode, FlightADI adi);

    [OperationContract]
    SimpleResponse PlayGeneralMessage(int entryCode, string flightNumber, string airlineCode, FlightADI adi);

    [OperationContract]
    SimpleResponse PlayGeneralMessageWithFields(int entryCode, string flightNumber, string airlineCode, List<FASField> fields);

    [OperationContract]
    FlightLanguage GetFlightLanguage(string flightNumber, string airlineCode, FlightADI adi);

    [OperationContract]
    SimpleResponse ResetFlightLanguage(string flightNumber, string airlineCode, FlightADI adi, List<Language> addedLanguages);
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class Airline
  {
    [DataMember]
    public string Code { get; set; }

    [DataMember]
    public string Description { get; set; }

    public Airline(string code, string description)
    {
      this.Code = code;
      this.Description = description;
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class FASField
  {
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public string Value { get; set; }

    public FASField(string name, string value)
    {
      this.Name = name;
      this.Value = value;
    }
  }

  /// <summary>
  /// The DataAnnotations Key attribute marks Key as the identifying property. Value and
  /// PotentialValues are typed object, so this class does not fix the concrete types of their
  /// contents.
  /// </summary>
  public class FlightField
  {
    [DataMember(EmitDefaultValue = false), Key]
    public string Key { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string Name { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string ShortDescription { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public object Value { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public IList<Object> PotentialValues { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public bool IsReadOnly { get; set; }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class Flight
  {
    [DataMember]
    public FlightADI ADI { get; set; }

    /// <summary>
    /// Required and Key are DataAnnotations markers for validators; the constructor enforces the
    /// same rule by rejecting null or empty codes.
    /// </summary>
    [DataMember, Required]
    public string PrimaryAirlineCode { get; set; }

    [DataMember, Required, Key]
    public string PrimaryFlightNumber { get; set; }

    /// <summary>
    /// Stays null, rather than holding an empty list, when the constructor receives no codeshares.
    /// </summary>
    [DataMember]
    public List<Codeshare> Codeshares { get; set; }

    /// <summary>
    /// The lowercase string fields hold empty strings, not null, when the constructor's optional
    /// arguments are omitted.
    /// </summary>
    [DataMember]
    public string schedule { get; set; }

    [DataMember]
    public string actual { get; set; }

    [DataMember]
    public string gate { get; set; }

    [DataMember]
    public string claim { get; set; }

    [DataMember]
    public string status { get; set; }

    /// <summary>
    /// The constructor never sets this, so it is null until a caller assigns it.
    /// </summary>
    [DataMember]
    public Dictionary<string, FlightField> ExtraFields { get; set; }

    public Flight(string primaryAirlineCode, string primaryFlightNumber, FlightADI adi, IEnumerable<Codeshare> codeshares, string _schedule = "", string _actual = "", string _status = "", string _gate = "", string _claim = "")
    {
      // An empty string fails this check just as null does, and the exception's message is only
      // the parameter name.
      if (String.IsNullOrEmpty(primaryAirlineCode))
      {
        throw new ArgumentException("primaryAirlineCode");
      }
      if (String.IsNullOrEmpty(primaryFlightNumber))
      {
        throw new ArgumentException("primaryFlightNumber");
      }

      this.ADI = adi;
      this.PrimaryAirlineCode = primaryAirlineCode;
      this.PrimaryFlightNumber = primaryFlightNumber;
      this.schedule = _schedule;
      this.actual = _actual;
      this.status = _status;
      this.gate = _gate;
      this.claim = _claim;

      // Reuses the argument when it is already a list, so the sequence is not enumerated twice.
      // codeshares must not be null, because ToList on a null sequence throws
      // ArgumentNullException. With an empty array, Any is false and Codeshares stays null; with
      // two codeshares, a new list of those two is stored.
      IList<Codeshare> codesharesList = codeshares as IList<Codeshare> ?? codeshares.ToList();
      if (codesharesList.Any())
      {
        this.Codeshares = new List<Codeshare>(codesharesList);
      }
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class Codeshare
  {
    [DataMember]
    public string AirlineCode { get; set; }

    [DataMember]
    public string FlightNumber { get; set; }

    public Codeshare(string airlineCode, string flightNumber)
    {
      this.AirlineCode = airlineCode;
      this.FlightNumber = flightNumber;
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class FlightLanguage
  {
    [DataMember]
    public List<Language> Fixed { get; set; }

    [DataMember]
    public List<Language> Added { get; set; }

    [DataMember]
    public List<Language> Available { get; set; }

    /// <summary>
    /// Each null argument leaves the matching list null instead of empty, so readers must check all
    /// three; non-null sequences are copied.
    /// </summary>
    public FlightLanguage(IEnumerable<Language> @fixed, IEnumerable<Language> added, IEnumerable<Language> available)
    {
      if (@fixed != null)
      {
        this.Fixed = new List<Language>(@fixed);
      }
      if (added != null)
      {
        this.Added = new List<Language>(added);
      }
      if (available != null)
      {
        this.Available = new List<Language>(available);
      }
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class GeneralMessage
  {
    [DataMember]
    public string Code { get; set; }

    [DataMember]
    public string Description { get; set; }

    public GeneralMessage(string code, string description)
    {
      this.Code = code;
      this.Description = description;
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class EVVOFEN_DateTime
  {
    [DataMember]
    public string datetime = "";

    /// <summary>
    /// Captures the machine's local time at construction, formatted as year-month-day, a literal T,
    /// then hours:minutes:seconds in 24-hour form, with no fraction or offset. A deserialized
    /// instance skips this constructor and keeps the string that was sent.
    /// </summary>
    public EVVOFEN_DateTime() {
      this.datetime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class Language
  {
    [DataMember]
    public string Id { get; private set; }

    [DataMember]
    public string Description { get; set; }

    /// <summary>
    /// Description stays null through this overload; only the id is required.
    /// </summary>
    public Language(string id)
      : this(id, null) { }

    public Language(string id, string description)
    {
      // Rejects both null and empty ids with an ArgumentException whose message is the parameter
      // name.
      if (String.IsNullOrEmpty(id))
      {
        throw new ArgumentException("id");
      }

      this.Id = id;
      this.Description = description;
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class Sequence
  {
    [DataMember]
    public Int32 EntryCode { get; set; }

    [DataMember]
    public String Description { get; set; }

    /// <summary>
    /// The private setter fixes the list reference after construction, but the list's contents can
    /// still be changed through it.
    /// </summary>
    [DataMember]
    public List<SequenceStep> Steps { get; private set; }

    [DataMember]
    public Int32 NextStepNumber { get; set; }

    [DataMember]
    public Boolean IsAutoPlayPaused { get; set; }

    [DataMember]
    public Boolean LockSequenceSteps { get; set; }

    /// <summary>
    /// The shorter constructors chain down to the full one, defaulting nextStepNumber to -1 and
    /// both isAutoPlayPaused and lockSequenceSteps to false.
    /// </summary>
    public Sequence(Int32 entryCode, String description, IEnumerable<SequenceStep> steps)
      : this(entryCode, description, steps, -1) { }

    public Sequence(Int32 entryCode, String description, IEnumerable<SequenceStep> steps, Int32 nextStepNumber)
      : this(entryCode, description, steps, nextStepNumber, false) { }


    public Sequence(Int32 entryCode, String description, IEnumerable<SequenceStep> steps, Int32 nextStepNumber, Boolean isAutoPlayPaused)
      : this(entryCode, description, steps, nextStepNumber, isAutoPlayPaused, false) { }

    public Sequence(Int32 entryCode, String description, IEnumerable<SequenceStep> steps, Int32 nextStepNumber, Boolean isAutoPlayPaused, Boolean lockSequenceSteps)
    {
      // Reuses the caller's list when possible and otherwise materializes the sequence once; with
      // null steps both sides yield null, and the check below throws before steplist is used.
      IList<SequenceStep> steplist = steps as IList<SequenceStep> ?? steps?.ToList();

      // Null and empty step sequences both throw ArgumentException, so a Sequence built through a
      // constructor has at least one step; NextStepNumber is not checked against the step numbers.
      if (steps == null || !steplist.Any())
      {
        throw new ArgumentException("steps");
      }

      this.EntryCode = entryCode;
      this.Description = description;
      this.NextStepNumber = nextStepNumber;
      this.Steps = new List<SequenceStep>(steplist);
      this.IsAutoPlayPaused = isAutoPlayPaused;
      this.LockSequenceSteps = lockSequenceSteps;
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class SequenceStep
  {
    [DataMember]
    public Int32 StepNumber { get; set; }

    [DataMember]
    public String Description { get; set; }

    [DataMember]
    public Int32? SecondsToNextSequenceStep { get; set; }

    /// <summary>
    /// Chains with null, so SecondsToNextSequenceStep stays null.
    /// </summary>
    public SequenceStep(Int32 stepNumber, String description)
      : this(stepNumber, description, null)
    {
      StepNumber = stepNumber;
      Description = description;
    }

    public SequenceStep(Int32 stepNumber, String description, Int32? secondsToNextSequenceStep)
    {
      StepNumber = stepNumber;
      Description = description;
      SecondsToNextSequenceStep = secondsToNextSequenceStep;
    }
  }
}
