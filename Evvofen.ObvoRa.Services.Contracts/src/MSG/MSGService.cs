/*
 * Declares the WCF contract for playing, routing, recording and delaying messages, setting their
 * language, stopping them all, and generating and playing text-to-speech, plus the request and
 * configuration types it uses. The request types defined here derive from MSGRequest, which
 * carries the announcement id. Each request constructor here checks its endpoint arguments for
 * null and throws ArgumentNullException. Data members with private setters are filled only by the
 * constructor or by the serializer.
 */
using Evvofen.ObvoRa.Services.Contracts.Data;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.MSG
{
  [ServiceContract(Namespace = "http://zendeza.com/")]
  public interface IMSGService
  {
    [OperationContract]
    List<Announcement> Announcements();

    [OperationContract]
    Announcement GetAnnouncement(int id);

    [OperationContract]
    Response PlayMessage(PlayMSGRequest request);

    [OperationContract]
    Response RouteMessage(RouteMSGRequest request);

    [OperationContract]
    Response SetMSGLanguage(SetMSGLanguageRequest request);

    [OperationContract]
    MSGConfigData GetMsgConfigData();

    /// <summary>
    /// Takes no request, unlike the other playback operations.
    /// </summary>
    [OperationContract]
    Response StopAllMessages();

    [OperationContract]
    Response DelayMessage(DelayMSGRequest request);

    [OperationContract]
    Response RecordMessage(RecordMSGRequest request);

    [OperationContract]
    Response PlayDelayedMessage(PlayDelayedMSGRequest request);

    /// <summary>
    /// Returns the same Voice type that MSGConfigData lists under TTSVoices.
    /// </summary>
    [OperationContract]
    List<Voice> GetTTSVoices();

    [OperationContract]
    Response GenerateTTS(GenerateTTSRequest request);

    [OperationContract]
    Response PlayTTS(PlayTTSRequest request);
  }


  [DataContract(Namespace = "http://zendeza.com/")]
  public class MSGConfigData
  {
    /// <summary>
    /// Plain settings holder with no constructor logic; every member is settable and starts as null
    /// or zero.
    /// </summary>
    [DataMember]
    public int ID { get; set; }

    [DataMember]
    public List<Transceiver> Transmitters { get; set; }

    [DataMember]
    public List<Transceiver> Receivers { get; set; }

    [DataMember]
    public string LocalIpEndpoint { get; set; }

    [DataMember]
    public string ControllerIp { get; set; }

    [DataMember]
    public string SoundcardIp { get; set; }

    [DataMember]
    public string Description { get; set; }

    [DataMember]
    public string Location { get; set; }

    [DataMember]
    public List<Voice> TTSVoices { get; set; }
  }

  /// <summary>
  /// Each request subtype must be listed here for the serializer to accept it where an MSGRequest
  /// is declared; a new subtype without an entry fails to serialize in that position.
  /// </summary>
  [KnownType(typeof(PlayMSGRequest))]
  [KnownType(typeof(RouteMSGRequest))]
  [KnownType(typeof(DelayMSGRequest))]
  [KnownType(typeof(RecordMSGRequest))]
  [KnownType(typeof(PlayDelayedMSGRequest))]
  [KnownType(typeof(GenerateTTSRequest))]
  [KnownType(typeof(PlayTTSRequest))]
  [DataContract(Namespace = "http://zendeza.com/")]
  public class MSGRequest : JsonSerializableDTO
  {
    [DataMember]
    public int AnnouncementId { get; set; }

    public MSGRequest(int announcementId)
    {
      this.AnnouncementId = announcementId;
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class PlayDelayedMSGRequest : MSGRequest
  {
    [DataMember]
    public Endpoint OutputEndpoint { get; private set; }

    [DataMember]
    public int ChimeTake { get; private set; }

    /// <summary>
    /// Defaults ChimeTake to 0.
    /// </summary>
    public PlayDelayedMSGRequest(int announcementId, Endpoint outputEndpoint)
      : this(announcementId, outputEndpoint, 0) { }

    public PlayDelayedMSGRequest(int announcementId, Endpoint outputEndpoint, int chimeTake)
      : base(announcementId)
    {
      // The base constructor has already stored the announcement id by the time this runs, but a
      // null endpoint still aborts construction.
      if (outputEndpoint == null)
      {
        throw new ArgumentNullException("outputEndpoint");
      }

      this.OutputEndpoint = outputEndpoint;
      this.ChimeTake = chimeTake;
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class PlayMSGRequest : MSGRequest
  {
    [DataMember]
    public Endpoint OutputEndpoint { get; private set; }

    [DataMember]
    public List<CategorizedTakes> Takes { get; private set; }

    /// <summary>
    /// takes may be empty but not null; it is copied into a new list, so later changes to the
    /// caller's collection do not affect the request.
    /// </summary>
    public PlayMSGRequest(int announcementId, Endpoint outputEndpoint, IEnumerable<CategorizedTakes> takes)
      : base(announcementId)
    {
      if (outputEndpoint == null)
      {
        throw new ArgumentNullException("outputEndpoint");
      }
      if (takes == null)
      {
        throw new ArgumentNullException("takes");
      }

      this.OutputEndpoint = outputEndpoint;
      this.Takes = new List<CategorizedTakes>(takes);
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class PlayTTSRequest : MSGRequest
  {
    [DataMember]
    public Endpoint OutputEndpoint { get; private set; }

    [DataMember]
    public int ChimeTake { get; private set; }

    /// <summary>
    /// Defaults ChimeTake to 0.
    /// </summary>
    public PlayTTSRequest(int announcementId, Endpoint outputEndpoint)
      : this(announcementId, outputEndpoint, 0) { }

    public PlayTTSRequest(int announcementId, Endpoint outputEndpoint, int chimeTake)
      : base(announcementId)
    {
      if (outputEndpoint == null)
      {
        throw new ArgumentNullException("outputEndpoint");
      }

      this.OutputEndpoint = outputEndpoint;
      this.ChimeTake = chimeTake;
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class RecordCobranetEndpoint : CobranetEndpoint
  {
    [DataMember]
    public int SubChannel { get; private set; }

    /// <summary>
    /// Adds a sub-channel to the base endpoint's channel; bundle and gain default to null through
    /// the shorter constructors.
    /// </summary>
    public RecordCobranetEndpoint(int channel, int subChannel)
      : this(channel, subChannel, null, null) { }
    public RecordCobranetEndpoint(int channel, int subChannel, int? bundle)
      : this(channel, subChannel, bundle, null) { }
    public RecordCobranetEndpoint(int channel, int subChannel, int? bundle, int? gain)
      : base(channel, bundle, gain)
    {
      this.SubChannel = subChannel;
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class RecordMSGRequest : MSGRequest
  {
    [DataMember]
    public Endpoint InputEndpoint { get; private set; }
    /// <summary>
    /// Not validated, so it may be null or empty.
    /// </summary>
    [DataMember]
    public string Language { get; private set; }
    [DataMember]
    public int TakeNumber { get; set; }
    [DataMember]
    public bool AudioDetect { get; set; }
    [DataMember]
    public int RequestDuration { get; set; }

    /// <summary>
    /// Defaults RequestDuration to 0.
    /// </summary>
    public RecordMSGRequest(int announcementId, Endpoint inputEndpoint, bool audioDetect, int takeNumber, string language)
      :this(announcementId, inputEndpoint, audioDetect, takeNumber, language, 0) { }

    public RecordMSGRequest(int announcementId, Endpoint inputEndpoint, bool audioDetect, int takeNumber, string language, int requestDuration)
      : base(announcementId)
    {
      // Only the endpoint is checked; take number and duration are stored as given, negative
      // values included.
      if (inputEndpoint == null)
      {
        throw new ArgumentNullException("inputEndpoint");
      }

      this.InputEndpoint = inputEndpoint;
      this.AudioDetect = audioDetect;
      this.TakeNumber = takeNumber;
      this.Language = language;
      this.RequestDuration = requestDuration;
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class RouteMSGRequest : MSGRequest
  {
    [DataMember]
    public Endpoint InputEndpoint { get; private set; }

    [DataMember]
    public Endpoint OutputEndpoint { get; private set; }

    /// <summary>
    /// The input endpoint is checked first, so when both are null the exception names
    /// inputEndpoint.
    /// </summary>
    public RouteMSGRequest(int announcementId, Endpoint inputEndpoint, Endpoint outputEndpoint)
      : base(announcementId)
    {
      if (inputEndpoint == null)
      {
        throw new ArgumentNullException("inputEndpoint");
      }
      if (outputEndpoint == null)
      {
        throw new ArgumentNullException("outputEndpoint");
      }

      this.InputEndpoint = inputEndpoint;
      this.OutputEndpoint = outputEndpoint;
    }
  }

  [DataContract(Namespace = "http://zendeza.com/")]
  public class Voice
  {
    [DataMember]
    public string Name { get; private set; }
    [DataMember]
    public int Speed { get; private set; }
    [DataMember]
    public int Volume { get; private set; }
    [DataMember]
    public int BitRate { get; private set; }
    [DataMember]
    public int SampleRate { get; private set; }


    /// <summary>
    /// Only name and bitRate are checked. A bitRate of 16 passes because 16 % 8 is 0, while 12
    /// leaves a remainder of 4 and throws; 0 and negative multiples such as -8 also pass, since -8
    /// % 8 is 0. Speed, volume and sample rate are stored unchecked.
    /// </summary>
    public Voice(string name, int speed, int volume, int bitRate, int sampleRate)
    {
      if (String.IsNullOrEmpty(name))
      {
        throw new ArgumentException("'name' cannot be null or empty");
      }
      if (bitRate % 8 != 0)
      {
        throw new ArgumentException("'bitRate' must be a multiple of 8, ex: 8, 16, etc");
      }

      this.Name = name;
      this.Speed = speed;
      this.Volume = volume;
      this.BitRate = bitRate;
      this.SampleRate = sampleRate;
    }
  }

}
