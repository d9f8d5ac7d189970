/*
 * Base classes for live-feed messages. Each message travels as text framed by the control
 * characters 0x02 and 0x03, around a one-character message code and a bracketed,
 * semicolon-separated list of attributes, each a one-character code followed by its value. The
 * static factory reads the code in front of the last '[' and hands the string to the matching
 * subclass. That subclass's constructor first runs InterpretMessage here to fill the private
 * attribute list, then pulls values out with AttValue. Going the other way, a subclass's
 * MessageString clears the list, refills it with AddAttribute and returns the framed text built
 * here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Evvofen.ObvoRa.LiveFeed.Messages;

namespace Evvofen.ObvoRa.LiveFeed.FeedMessages {
   public abstract class LiveFeedMessage<T> : LiveFeedMessage where T : new() {
      protected LiveFeedMessage() {
         Message = new T();
      }
      /// <summary>
      /// The base constructor parses the string before Message exists; Message then starts as a
      /// fresh T for the subclass constructor to fill.
      /// </summary>
      protected LiveFeedMessage(string message) : base(message) {
         Message = new T();
      }
      protected LiveFeedMessage(T message) {
         Message = message;
      }
      public T Message { get; }
   }
   public abstract class LiveFeedMessage {
      protected const string DebugDivider = "****************************************";

      private readonly List<LiveFeedAttribute> _attributes = new List<LiveFeedAttribute>();

      protected LiveFeedMessage(string messageString) {
         // InterpretMessage reads the abstract MessageCode before the subclass constructor body
         // runs, so an override must not depend on anything set in that body.
         InterpretMessage(messageString);
      }

      protected LiveFeedMessage() { }

      protected abstract char MessageCode { get; }


      /// <summary>
      /// For a lifeline message with '#' = 3 and 'M' = True, this yields 0x02 + "L[#3;MTrue]" +
      /// 0x03; values are already escaped by AddAttribute.
      /// </summary>
      public virtual string MessageString => $"{Convert.ToChar(0x02)}{MessageCode}" +
                                             $"[{string.Join(";", _attributes.Select(a => $"{a.Code}{a.Value}"))}]" +
                                             $"{Convert.ToChar(0x03)}";

      public virtual string DebugString {
         get {
            var info = new StringBuilder();
            info.AppendLine(DebugDivider);
            foreach (var g in _attributes) {
               info.Append(g.Code).Append(": ").AppendLine(g.Value);
            }
            info.AppendLine(MessageString);
            info.AppendLine(DebugDivider);
            return info.ToString();
         }
      }

      public string AttributeDebugString {
         get {
            var info = new System.Text.StringBuilder();
            for (var i = 0; i < _attributes.Count; i++) {
               info.Append(_attributes[i].Code).Append(" = ").AppendLine(_attributes[i].Value);
            }
            return info.ToString();
         }
      }

      /// <summary>
      /// Splitting on 0x03 leaves a trailing empty piece after the last message, which gets the
      /// blank code and a null result that is skipped. As an iterator, this parses, and throws any
      /// parse exception, only while the caller enumerates.
      /// </summary>
      public static IEnumerable<LiveFeedMessage> CreateEVVOFENLiveFeedMessages(string messagesString) {
         var messages = messagesString.Split(Convert.ToChar(0x03));
         foreach (var messageString in messages) {
            var tmpMessage = CreateEVVOFENLiveFeedMessage(messageString);
            if (tmpMessage != null) {
               yield return tmpMessage;
            }
         }
      }

      public static LiveFeedMessage CreateEVVOFENLiveFeedMessage(string messageString) {
         var code = GetMessageCode(messageString);
         switch (code) {
         case 'A':
            return new LiveAnnouncementMessage(messageString);
         case 'N':
            return new LiveInternalMessage(messageString);
         case 'V':
            return new LiveDeviceMessage(messageString);
         case 'F':
            return new LiveFaultMessage(messageString);
         case 'M':
            return new LiveMonTestMessage(messageString);
         case 'R':
            return new LiveMeterMessage(messageString);
         case 'B':
            return new LiveAmbientMessage(messageString);
         case 'T':
            return new LiveScheduledToneMessage(messageString);
         case 'L':
            return new LiveLifelineMessage(messageString);
         case 'H':
            return new LiveHeartbeatMessage(messageString);
         case 'E':
            return new LiveEventActivityMessage(messageString);
         }
         // Unknown codes, including the blank one from GetMessageCode, give null rather than an
         // exception.
         return null;
      }

      protected void ClearAttributes() {
         _attributes.Clear();
      }

      protected string AttValue(char code) {
         var value = string.Empty;
         for (var i = 0; i < _attributes.Count; i++) {
            if (_attributes[i].Code == code) {
               // Undoes ScrubCharacters and trims; the loop keeps going after a match, so the last
               // match wins, and an absent code gives an empty string.
               value = _attributes[i].Value.Replace("&sc!", ";").
                  Replace("&sbl!", "[").
                  Replace("&sbr!", "]").
                  Trim();
            }
         }
         return value;
      }

      protected void AddAttribute(char code, string value) {
         LiveFeedAttribute att;
         // Null or whitespace values are never stored, and a code already present has its value
         // replaced in place, so each code appears at most once and keeps its first position.
         if (!string.IsNullOrWhiteSpace(value)) {
            for (var i = 0; i < _attributes.Count; i++) {
               if (_attributes[i].Code == code) {
                  //remove duplicates
                  att = _attributes[i];
                  att.Value = ScrubCharacters(value);
                  _attributes[i] = att;
                  return;
               }
            }
            att.Code = code;
            att.Value = ScrubCharacters(value);
            _attributes.Add(att);
         }
      }

      private static string ScrubCharacters(string message) {
         // Escapes the three delimiter characters, so "a;b" is stored as "a&sc!b".
         return message.Replace(";", "&sc!").Replace("[", "&sbl!").Replace("]", "&sbr!");
      }

      private void ParseAttributes(string attStr) {
         var attributes = attStr.Split(';');
         _attributes.Clear();
         for (var i = 0; i < attributes.Length; i++) {
            // Pieces shorter than two characters, such as the empty piece in "#3;;MTrue", carry no
            // value and are dropped.
            if (attributes[i].Length >= 2)
               AddAttribute(attributes[i][0],
                            attributes[i].
                               Substring(1, attributes[i].Length - 1));
         }
      }

      private void InterpretMessage(string msg) {
         // remove message headers/footers
         msg = msg.Replace(Convert.ToChar(0x02).ToString(CultureInfo.InvariantCulture), string.Empty);
         msg = msg.Replace(Convert.ToChar(0x03).ToString(CultureInfo.InvariantCulture), string.Empty);
         // find brackets
         var startPos = msg.LastIndexOf('[');
         var endPos = msg.LastIndexOf(']');
         // '[' must not be at index 0, because the character before it is the message code checked
         // next.
         if (startPos <= 0 || endPos < 0) {
            throw new LiveFeedBadFormatException("Bad message string", null);
         }
         if (msg[startPos - 1] != MessageCode) throw new LiveFeedBadFormatException("Incorrect message code", null);
         // For "L[#3;MTrue]", startPos is 1 and endPos is 10, so the content is the 8 characters
         // "#3;MTrue".
         var content = msg.Substring(startPos + 1, endPos - startPos - 1);
         // parse attributes
         ParseAttributes(content);
      }

      private static char GetMessageCode(string messageString) {
         char c = ' ';
         var startPos = messageString.LastIndexOf('[');
         // With no '[', or a '[' at index 0, the code stays blank and matches no case in the
         // factory.
         if (startPos > 0) {
            c = messageString[startPos - 1];
         }
         return c;
      }
   }
}
