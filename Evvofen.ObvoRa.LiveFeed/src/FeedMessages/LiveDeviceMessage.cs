/*
 * Wraps a DeviceMessage as a live-feed device record with message code 'V', and converts between
 * the bracketed attribute text and the wrapped object. The string constructor lets the base class
 * split the text into attributes. It then reads each attribute with AttValue and stores it in
 * Message through the properties below. MessageString goes the other way: it rebuilds the
 * attribute list from those properties and hands it to the base class to frame. Every property
 * reads and writes Message directly, so the only other state is the base class's attribute list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvofen.ObvoRa.LiveFeed.Messages;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.LiveFeed.FeedMessages {
   public class LiveDeviceMessage : LiveFeedMessage<DeviceMessage> {
      /// <summary>
      /// Wraps an existing DeviceMessage as it stands, with no parsing; the attribute list stays
      /// empty until MessageString is read.
      /// </summary>
      public LiveDeviceMessage(DeviceMessage msg) : base(msg) { }

      #region Constructors

      /// <summary>
      /// Create a LiveDeviceMessage from the message string given.
      /// </summary>
      /// <param name="message"></param>
      internal LiveDeviceMessage(string message)
         : base(message) {
         // not optional attributes
         // - IP Address
         var att = AttValue('I');
         // AttValue returns an empty string, never null, when 'I' is absent, so a missing IP list
         // is caught here.
         if (string.IsNullOrEmpty(att)) throw new LiveFeedMissingAttributesException("I");
         IPAddresses = att.Split(',').ToList();
         // - MAC Address
         att = AttValue('M');
         MACAddress = att;
         // - On-line state
         att = AttValue('O');
         if (att.Length == 0) throw new LiveFeedMissingAttributesException("O");
         // bool.Parse accepts "True" or "False" in any letter case and throws on anything else,
         // such as "1".
         IsOnline = bool.Parse(att);
         // - Description
         Description = AttValue('D');
         // - Location
         Location = AttValue('L');
         // optional
         // - Mic Number
         att = AttValue('N');
         // Numeric fields stay unset when their attribute is absent; a present but non-numeric
         // value makes int.Parse throw.
         if (att.Length > 0) MicNumber = int.Parse(att);
         // - Frame Number
         att = AttValue('F');
         if (att.Length > 0) FrameNumber = int.Parse(att);
         // - Group Number
         att = AttValue('G');
         if (att.Length > 0) GroupNumber = int.Parse(att);
         // - Local ID
         att = AttValue('A');
         if (att.Length > 0) LocalID = int.Parse(att);
         // - Type
         att = AttValue('T');
         // Enum.Parse takes the member name that MessageString writes through Type.ToString(), and
         // also accepts a numeric string.
         if (att.Length == 0) Type = null;
         else Type = (DeviceTypes) Enum.Parse(typeof(DeviceTypes), att);
         // - Model
         Model = AttValue('C');
         Version = AttValue('V');
         att = AttValue('S');
         // A blank 'S' leaves DanteNames untouched.
         if (!string.IsNullOrWhiteSpace(att))
            DanteNames = att.Split(',').ToList();
      }

      /// <summary>
      /// Create a LiveDeviceMessage with no content, to be used in a
      /// named array and interpreted later.
      /// </summary>
      public LiveDeviceMessage() {
         // Text fields start as empty strings, not null; AddAttribute ignores blank values, so
         // MessageString leaves these out until they are filled.
         MicNumber = null;
         FrameNumber = null;
         GroupNumber = null;
         Description = "";
         Location = "";
         MACAddress = "";
      }

      #endregion

      public List<string> IPAddresses
      {
         get {
            if (Message.IPAddresses == null) Message.IPAddresses = new List<string>();
            if (!Message.IPAddresses.Any())
               Message.IPAddresses.Add("0.0.0.0");
            return Message.IPAddresses;
         }
         set => Message.IPAddresses = value;
      }

      public List<string> DanteNames
      {
         get => Message.DanteNames;
         set => Message.DanteNames = value;
      }

      public string MACAddress
      {
         get => Message.MACAddress;
         set => Message.MACAddress = value;
      }

      public string Description
      {
         get => Message.Description;
         set => Message.Description = value;
      }

      public string Location
      {
         get => Message.Location;
         set => Message.Location = value;
      }

      public int? MicNumber
      {
         get => Message.MicNumber;
         set => Message.MicNumber = value;
      }

      public int? FrameNumber
      {
         get => Message.FrameNumber;
         set => Message.FrameNumber = value;
      }

      public int? GroupNumber
      {
         get => Message.GroupNumber;
         set => Message.GroupNumber = value;
      }

      public bool IsOnline
      {
         get => Message.IsOnline;
         set => Message.IsOnline = value;
      }

      public DeviceTypes? Type
      {
         get => Message.Type;
         set => Message.Type = value;
      }

      public int? LocalID
      {
         get => Message.LocalID;
         set => Message.LocalID = value;
      }

      public string Model
      {
         get => Message.Model;
         set => Message.Model = value;
      }

      public string Version
      {
         get => Message.Version;
         set => Message.Version = value;
      }

      public override string DebugString {
         get {
            var dbgTxt = new System.Text.StringBuilder();
            dbgTxt.AppendLine(DebugDivider);
            dbgTxt.AppendLine("        DEVICE MESSAGE");
            if (IPAddresses != null) {
               foreach (var t in IPAddresses)
                  dbgTxt.Append("IP Address: ").AppendLine(t);
            }
            dbgTxt.Append("MAC Address: ").AppendLine(MACAddress);
            dbgTxt.Append("Description: ").AppendLine(Description);
            dbgTxt.Append("Location: ").AppendLine(Location);
            dbgTxt.Append("Online: ").Append(IsOnline).AppendLine();
            dbgTxt.Append("Mic Number: ").Append(MicNumber).AppendLine();
            dbgTxt.Append("Frame Number: ").Append(FrameNumber).AppendLine();
            dbgTxt.Append("Group Number: ").Append(GroupNumber).AppendLine();
            dbgTxt.Append("Local ID: ").Append(LocalID).AppendLine();
            dbgTxt.Append("Type: ").Append(Type).AppendLine();
            dbgTxt.Append("Model: ").AppendLine(Model);
            dbgTxt.Append("Version: ").AppendLine(Version);
            if (DanteNames != null) {
               dbgTxt.Append("Dante Names: ").AppendLine(string.Join(", ", DanteNames));
            }
            // Reading MessageString here also rebuilds the attribute list from the current
            // property values.
            dbgTxt.AppendLine(MessageString);
            dbgTxt.AppendLine(DebugDivider);
            return dbgTxt.ToString();
         }
      }

      /// <summary>
      /// Gets/Sets the MessageString of this message.
      /// </summary>
      public override string MessageString {
         get {
            // The list is rebuilt on every read, so the output follows the current properties
            // rather than what was parsed; the order of the AddAttribute calls sets the attribute
            // order in the text.
            ClearAttributes();
            if (IPAddresses != null) AddAttribute('I', string.Join(",", IPAddresses));
            AddAttribute('M', MACAddress);
            AddAttribute('D', Description);
            AddAttribute('L', Location);
            // Online is always written because a bool never formats as blank, whereas empty M, D
            // and L values are dropped by AddAttribute.
            AddAttribute('O', IsOnline.ToString());
            if (MicNumber != null) AddAttribute('N', MicNumber.ToString());
            if (FrameNumber != null) AddAttribute('F', FrameNumber.ToString());
            if (GroupNumber != null) AddAttribute('G', GroupNumber.ToString());
            if (LocalID != null) AddAttribute('A', LocalID.ToString());
            if (Type != null) AddAttribute('T', Type.ToString());
            if (Model != null) AddAttribute('C', Model);
            if (Version != null) AddAttribute('V', Version);
            // 'S' is written only for a non-empty list; a null list short-circuits to false.
            if ((DanteNames?.Any() ?? false)) AddAttribute('S', string.Join(",", DanteNames));
            return base.MessageString;
         }
      }

      protected override char MessageCode => 'V';
   }
}
