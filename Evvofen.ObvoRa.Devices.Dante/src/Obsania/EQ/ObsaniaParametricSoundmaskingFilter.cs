/*
 * A parametric EQ band for the masking path. It reuses the base class's reads of frequency,
 * bandwidth and gain from the owner's data block. Bypass state comes from the owner's
 * masking-enabled flag instead. Changes go out as a masking EQ message, and the owner's cache is
 * cleared once the send finishes.
 */
using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.EQ
{
    public class ObsaniaParametricSoundmaskingFilter : ObsaniaParametricFilter
    {

        #region Constructors (1) 

        /// <summary>
        /// The enabled index passed to the base is VOL_MASTER. The overridden GetIsBypassedAsync
        /// never reads it, so bypass state comes only from the owner's masking flag.
        /// </summary>
        public ObsaniaParametricSoundmaskingFilter(ObsaniaAmp owner, int index, AccParameter frequencyHighIndex, AccParameter frequencyLowIndex, AccParameter qHighIndex, AccParameter qLowIndex, AccParameter gainIndex)
            : base(owner, index, frequencyHighIndex, frequencyLowIndex, qHighIndex, qLowIndex, gainIndex, AccParameter.VOL_MASTER)
        {
        }

        #endregion Constructors 

        #region Methods (2) 

        // Public Methods (1) 

        public override async Task<bool> GetIsBypassedAsync()
        {
            // The value is the inverse of the masking flag: masking enabled gives IsBypassed
            // false, and masking disabled gives true.
            IsBypassed = !await Owner.GetMaskingEnabledAsync();
            return IsBypassed.Value;
        }

        // Protected Methods (1) 

        protected override async Task SetFilterPropertiesAsync(bool isBypassed, double gain, int centerFrequency, double bandwidth)
        {
            // Index is cast to byte, so only its low eight bits reach the message. Unlike the base
            // version, bandwidth is not clamped here; only SetBandwidthAsync clamps it before
            // calling.
            var msg = new AL003MSetMaskingEqFilter((byte)Index, !isBypassed, gain, centerFrequency, bandwidth);
            // A null DanteName throws InvalidOperationException before anything is sent.
            await msg.SendConmonMessageAsync(Owner.DanteServicePath, Owner.DanteName ?? throw new InvalidOperationException("Must provide dante name"), Owner.Vendor, Owner.CommunicationLocker);
            // This runs only after the send completes, so a failed send leaves the cache as it
            // was.
            Owner.ClearCache();
        }

        #endregion Methods 
    }
}
