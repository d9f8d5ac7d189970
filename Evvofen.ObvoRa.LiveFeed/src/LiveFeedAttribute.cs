/*
 * One attribute of a live-feed message: a one-character code and its value.
 */
namespace Evvofen.ObvoRa.LiveFeed {
   internal struct LiveFeedAttribute {
      public char Code;
      public string Value;
   }
}
