/*
 * Represents one ambient message in both directions. The internal constructor reads single-letter
 * attributes from raw feed text into typed properties, and MessageString writes the properties
 * back as attributes under message code 'B'. Device ID and zone ID are always read and written,
 * while the other values are optional and stay null when their attribute is missing or blank.
 */
using System.Text;

namespace Evvofen.ObvoRa.LiveFeed.Messages {

    public class LiveAmbientMessage : LiveFeedMessage {

        /// <summary>
        /// Values travel as integers in the L attribute. On input, Enum.Parse also accepts member
        /// names case-insensitively and any integer, even one with no member here, so "8" and
        /// "ancsstopped" both give ancsStopped, and output writes 8 for both.
        /// </summary>
        public enum CalibrationStatus {
            ancsValid = 0,
            ancsStart = 1,
            ancsLowPgm = 2,
            ancsNoRem = 3,
            ancsStopped = 8,
            ancsInvChan = 9,
            ancsInvMode = 10,
            ancsIntError = 15,
            ancsCoast = 255
        }

        public int DeviceID { get; set; }

        public int ZoneID { get; set; }

        /// <summary>
        /// Null means the S attribute was absent or empty; like the other optional levels, it is
        /// written back only when it holds a value.
        /// </summary>
        public int? SensorLevel { get; set; }

        public int? AmbientLevel { get; set; }

        public int? ProgramLevel { get; set; }

        public int? FeedbackConstant { get; set; }

        public int? ChannelLevel { get; set; }

        public string IP { get; set; }

        public string ErrorString { get; set; }

        public CalibrationStatus? Calibration_Status { get; set; }

        /// <summary>
        /// A null optional value prints as empty text after its label, since a nullable without a
        /// value converts to an empty string; ErrorString is not included.
        /// </summary>
        public override string DebugString {
            get {

                //"Z" and "D" are required
                StringBuilder s = new StringBuilder();

                s.AppendLine( DebugDivider );
                s.AppendLine( "        AMBIENT MESSAGE" );
                s.AppendLine( "Device ID: " + DeviceID.ToString() );
                s.AppendLine( "Zone ID: " + ZoneID.ToString() );

                s.AppendLine( "Sensor Level: " + SensorLevel.ToString() );
                s.AppendLine( "Ambient Level: " + AmbientLevel.ToString() );
                s.AppendLine( "Channel Level: " + ChannelLevel.ToString() );
                s.AppendLine( "Program Level: " + ProgramLevel.ToString() );
                s.AppendLine( "Feedback Constant: " + FeedbackConstant.ToString() );

                s.AppendLine( "Calibration Status: " + Calibration_Status.ToString() );
                s.AppendLine( "IP: " + IP );

                s.AppendLine( DebugDivider );

                return s.ToString();
            }
        }

        public override string MessageString {
            get {

                //"Z" and "D" are required

                ClearAttributes();
                // D and Z are added on every read, so a message built with the parameterless
                // constructor writes 0 for both.
                AddAttribute( 'D', DeviceID.ToString() );
                AddAttribute( 'Z', ZoneID.ToString() );

                if ( SensorLevel != null )
                    AddAttribute( 'S', SensorLevel.ToString() );
                if ( AmbientLevel != null )
                    AddAttribute( 'A', AmbientLevel.ToString() );
                if ( ProgramLevel != null )
                    AddAttribute( 'P', ProgramLevel.ToString() );
                if ( FeedbackConstant != null )
                    AddAttribute( 'F', FeedbackConstant.ToString() );
                if ( ChannelLevel != null )
                    AddAttribute( 'C', ChannelLevel.ToString() );
                if ( Calibration_Status != null )
                    AddAttribute( 'L', ( (int)Calibration_Status ).ToString() );

                // IP and ErrorString are skipped when they are empty or only whitespace, so a
                // blank value is never written.
                if ( !string.IsNullOrWhiteSpace( IP ) )
                    AddAttribute( 'I', IP );

                if ( !string.IsNullOrWhiteSpace( ErrorString ) )
                    AddAttribute( 'E', ErrorString );

                // The text comes from the base getter after the attributes have been cleared and
                // re-added from the current property values.
                return base.MessageString;
            }
        }

        public LiveAmbientMessage() { }

        protected override char MessageCode {
            get {
                return 'B';
            }
        }

        internal LiveAmbientMessage( string message ) : base( message ) {

            //"Z" and "D" are required

            var s = AttValue( 'D' );
            // int.Parse throws on a missing or non-numeric value, so text without a usable D or Z
            // cannot become a message.
            DeviceID = int.Parse( s );

            s = AttValue( 'Z' );
            ZoneID = int.Parse( s );

            s = AttValue( 'S' );
            // An empty value leaves the property null, but a non-empty value that is not an
            // integer still throws.
            if ( s != "" )
                SensorLevel = int.Parse( s );

            s = AttValue( 'A' );
            if ( s != "" )
                AmbientLevel = int.Parse( s );

            s = AttValue( 'P' );
            if ( s != "" )
                ProgramLevel = int.Parse( s );

            s = AttValue( 'F' );
            if ( s != "" )
                FeedbackConstant = int.Parse( s );

            s = AttValue( 'C' );
            if ( s != "" )
                ChannelLevel = int.Parse( s );

            s = AttValue( 'L' );
            if ( s != "" )
                Calibration_Status = (LiveAmbientMessage.CalibrationStatus)System.Enum.Parse( typeof( LiveAmbientMessage.CalibrationStatus ), s, true );

            s = AttValue( 'E' );
            if ( s != "" )
                ErrorString = s;

            // Text values are stored exactly as given, without trimming.
            s = AttValue( 'I' );
            if ( s != "" )
                IP = s;

        }
    }
}
