/*
 * Models one sound-masking EQ band whose center frequency and bandwidth can be pinned at
 * construction, after which their setters are ignored. Type always reads Normal, while Class and
 * Slope read null and drop any assigned value. Gain is clamped to the range -12 to 12. Changes to
 * frequency and gain also raise a notification for BandDescription, the text shown as "frequency
 * Hz: gaindB".
 */
using System;
using System.CodeDom.Compiler;
using System.Linq.Expressions;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using EQBand = Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.EQBand;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ
{
    public sealed class SoundMaskBand : EQBand
    {
        private int? centerFrequency;
        private readonly int? fixedCenterFrequency;
        private double? bandWidth;
        private readonly double? fixedBandwidth;

        /// <summary>
        /// Pins frequency and bandwidth; getters return the pinned values from then on.
        /// </summary>
        public SoundMaskBand(ISoundMaskEQObject parent, int id, int fixedCenterFrequency, double fixedBandwidth)
            : base(parent, id, EQType.Normal)
        {

            this.fixedCenterFrequency = fixedCenterFrequency;
            this.fixedBandwidth = fixedBandwidth;
        }

        /// <summary>
        /// Leaves frequency and bandwidth editable, starting the frequency at 0.
        /// </summary>
        public SoundMaskBand(ISoundMaskEQObject parent)
            : base(parent)
        {
            CenterFrequency = 0;
        }


        public override double? Bandwidth
        {
            get
            {
                // A pinned bandwidth takes precedence over the editable field.
                return fixedBandwidth ?? bandWidth;
            }
            set
            {
                if (fixedBandwidth != null) return;
                if (bandWidth != value)
                {
                    bandWidth = value;
                    RaisePropertyChanged(() => Bandwidth);
                }
            }
        }


        public override int? CenterFrequency
        {
            get
            {
                return fixedCenterFrequency ?? centerFrequency;
            }
            set
            {
                if (fixedCenterFrequency != null) return;
                if (centerFrequency != value)
                {
                    // When the owning EQ's device is a Dna amp, a null frequency is stored as 0;
                    // otherwise null is kept.
                    if (Owner?.EQDevice?.IsDnaAmp ?? false)
                    {
                        centerFrequency = value ?? 0;
                    }
                    else
                    {
                        centerFrequency = value;
                    }
                    RaisePropertyChanged(() => CenterFrequency);
                    RaisePropertyChanged(() => BandDescription);
                }
            }
        }

        public override EQClass? Class
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public override double? Gain
        {
            get
            {
                return gain;
            }
            set
            {
                // The comparison is against the stored, already clamped value. Example: setting 15
                // stores 12; setting 15 again compares 12 to 15, clamps again and raises
                // notifications again. A null gain stays null because both range checks are false
                // for null.
                if (!Equals(gain, value))
                {
                    gain = value;
                    if (gain < -12) gain = -12;
                    if (gain > 12) gain = 12;
                    RaisePropertyChanged(() => Gain);
                    RaisePropertyChanged(() => BandDescription);
                }
            }
        }

        public override string DisplayString
        {
            // A null frequency yields an empty string.
            get { return CenterFrequency.ToString(); }
        }

        public override int? Slope
        {
            get { return null; }
            set
            {
            }
        }

        public override EQType Type
        {
            get { return EQType.Normal; }
            set
            {
            }
        }

        public bool IsMinimalist
        {
            // More than 20 bands on the owning EQ counts as minimalist.
            get { return Owner.Bands.Count > 20; }
        }

        public string BandDescription
        {
            get
            {
                // Example: frequency 1000 and gain -3 give "1000 Hz: -3dB"; null values format as
                // empty text.
                return string.Format("{0} Hz: {1}dB", CenterFrequency, Gain);
            }
        }
    }
}
