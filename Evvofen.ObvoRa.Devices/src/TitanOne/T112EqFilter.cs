/*
 * Exposes one equalizer band of a channel as an IParametricEQFilter backed by a filter record on
 * the device. CreateAsync finds that record in the owner device's cached filter list by a name
 * built from the channel number, band number and sound-mask flag, and keeps it as Model. Plain
 * property setters change only Model in memory. Each Set...Async changes Model and then posts the
 * whole record, and each Get...Async reloads the record from the device before reading it. Slope
 * and filter class are never sent to the device.
 */
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Dsp;
using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.TitanOne
{
    public sealed class T112EqFilter : IParametricEQFilter
    {
        private T112EqFilter(ITitanOneChannel owner, int bandNumber, bool isSoundmask)
        {
            IsSoundMask = isSoundmask;
            Owner = owner;
            BandNumber = bandNumber;
        }



        /// <summary>
        /// The constructor is private because finding the band's record needs an await. If no
        /// cached filter has the composed name, Find leaves Model null.
        /// </summary>
        public static async Task<T112EqFilter> CreateAsync(ITitanOneChannel owner, int bandNumber, bool isSoundmask)
        {
            var filter = new T112EqFilter(owner, bandNumber, isSoundmask);
            var filters = await owner.Owner.GetCachedFiltersAsync().ConfigureAwait(false);
            // The instance must exist first, because BandName is computed from its Owner,
            // BandNumber and IsSoundMask.
            filter.Model = filters.Find(f => f.Name == filter.BandName);
            return filter;
        }

        private string BandName => GetBandName();

        public int BandNumber { get; }

        public ITitanOneChannel Owner { get; }
        public bool IsSoundMask { get; }
        internal Filter Model { get; private set; }

        public int Slope { get; set; }



        /// <summary>
        /// Slope lives only in this object, so the task is already complete.
        /// </summary>
        public Task SetSlopeAsync(int slope)
        {
            Slope = slope;
            return Task.CompletedTask;
        }

        public  Task<int> GetSlopeAsync()
        {
            return Task.FromResult(Slope);
        }

        #region IEQCurveBand
        #region Bypass interface

        public bool? IsBypassed
        {
            // Any nonzero Bypass value reads as bypassed; setting null or false writes 0.
            get => Model.Bypass != 0;
            set => Model.Bypass = value == true ? 1 : 0;
        }
        public double CenterFrequency
        {
            // A record with no frequency reads as 0.
            get => Model.Frequency ?? default(double);
            set => Model.Frequency = value;
        }

        public EQFilterClasses FilterClass { 
            get => EQFilterClasses.Butterworth;
            // The assigned value is discarded, so FilterClass always reports Butterworth.
            set => _ = value; 
        }
        public FilterTypes FilterType
        {
            // Unknown strings, including "Bypass", map to Disabled.
            get => StringToFilterType(Model.Type);
            set => Model.Type = FilterTypeToString(value);
        }

        public Task SetCenterFrequencyAsync(double centerFrequency)
        {
            CenterFrequency = centerFrequency;
            return SaveAsync();
        }

        /// <summary>
        /// Reloading first returns the device's value and drops any unsaved in-memory changes.
        /// </summary>
        public async Task<double> GetCenterFrequencyAsync()
        {
            await LoadAsync().ConfigureAwait(false);
            return CenterFrequency;
        }


        #endregion

        #region Is Bypassable interface
        public Task SetIsBypassedAsync(bool isBypassed)
        {
            IsBypassed = isBypassed;
            return SaveAsync();
        }

        public async Task<bool> GetIsBypassedAsync()
        {
            await LoadAsync().ConfigureAwait(false);
            return IsBypassed ?? false;
        }
        #endregion

        #region Save and Load interface

        /// <summary>
        /// The whole Model is posted, so changes made earlier through plain setters are sent as
        /// well.
        /// </summary>
        public async Task SaveAsync()
        {

            // High-pass, low-pass and all-pass types are saved with bandwidth 1.7 and Q 0.8,
            // replacing any bandwidth set before. Every other type is saved with Q cleared.
            if (FilterType == FilterTypes.HighPass || FilterType == FilterTypes.LowPass || FilterType == FilterTypes.AllPass)
            {
                Model.Bandwidth = 1.7;
                Model.Q = 0.8;
            }
            else
            {
                Model.Q = null;
            }

            var connection = await Owner.Owner.GetConnectionAsync().ConfigureAwait(false);
            // A false result from the post is raised as an exception.
            if (!await connection.PostAsync($"/dsp/filters/{Model.Id}", Model).ConfigureAwait(false))
                throw new Exception("Could not save EQ filter");
        }

        /// <summary>
        /// Replaces Model with the object fetched from the device, so references to the previous
        /// Model no longer track this band.
        /// </summary>
        public async Task LoadAsync()
        {
            var model = await GetFilterAsync().ConfigureAwait(false);
            Model = model;
        }

        #endregion
        #region Gain interface


        public double Gain
        {
            get => Model.GainDB ?? default(double);
            set => Model.GainDB = value;
        }

        public Task SetGainAsync(double gain)
        {
            Gain = gain;
            return SaveAsync();
        }

        public async Task<double> GetGainAsync()
        {
            await LoadAsync().ConfigureAwait(false);
            return Gain;
        }

        public double Bandwidth
        {
            get => Model.Bandwidth ?? default(double);
            set => Model.Bandwidth = value;
        }

        public Task SetBandwidthAsync(double bandwidth)
        {
            Bandwidth = bandwidth;
            return SaveAsync();
        }

        public async Task<double> GetBandwidthAsync()
        {
            await LoadAsync().ConfigureAwait(false);
            return Bandwidth;
        }

        #endregion
        #endregion

        #region Private helper methods

        private string GetBandName()
        {
            if (IsSoundMask)
            {
                // Bands 98 and 99 name the masking-noise low-pass and high-pass filters. Other
                // numbers select 16-band groups of masking-noise EQ filters.
                switch (BandNumber)
                {
                    case 98:
                        return $"Chan Proc {Owner.ChannelNumber}.Masking Noise.NoiseFilterLP.1";
                    case 99:
                        return $"Chan Proc {Owner.ChannelNumber}.Masking Noise.NoiseFilterHP.1";
                    default:
                        // Band 17 gives filterNumber (16 / 16) + 1 = 2 and filterBand (16 % 16) +
                        // 1 = 1, which yields "NoiseFilter2EQ.1". Band 1 yields
                        // "NoiseFilter1EQ.1".
                        int filterNumber = ((BandNumber - 1) / 16) + 1;
                        int filterBand = ((BandNumber - 1) % 16) + 1;
                        return $"Chan Proc {Owner.ChannelNumber}.Masking Noise.NoiseFilter{filterNumber}EQ.{filterBand}";
                }
              

            }
            else
            {
                return $"Chan Proc {Owner.ChannelNumber}.Gen EQ.{BandNumber}";
            }
        }

        /// <summary>
        /// The cached list is only used to resolve the record Id from the band name. The returned
        /// filter is fetched fresh from the device. Model is assigned here before LoadAsync assigns
        /// it again.
        /// </summary>
        private async Task<Filter> GetFilterAsync()
        {
            var filters = await Owner.Owner.GetCachedFiltersAsync().ConfigureAwait(false);
            Model = filters.Find(f => f.Name == BandName);
            // Throws when the cache has no filter with this band's name.
            if (Model == null)
                throw new Exception("Could not find filter");

            var connection = await Owner.Owner.GetConnectionAsync().ConfigureAwait(false);
            return await connection.GetAsync<Filter>($"/dsp/filters/{Model.Id}").ConfigureAwait(false);
        }

        public static FilterTypes StringToFilterType(string type) => type switch
        {
            "HP" => FilterTypes.HighPass,
            "LP" => FilterTypes.LowPass,
            "Peak" => FilterTypes.Peaking,
            "Notch" => FilterTypes.Notch,
            "Bypass" => FilterTypes.Disabled,
            _ => FilterTypes.Disabled
        };

        /// <summary>
        /// Disabled and unlisted types such as AllPass become an empty string, which
        /// StringToFilterType reads back as Disabled.
        /// </summary>
        public static string FilterTypeToString(FilterTypes type) => type switch
        {
            FilterTypes.HighPass => "HP",
            FilterTypes.LowPass => "LP",
            FilterTypes.Peaking => "Peak",
            FilterTypes.Notch => "Notch",
            FilterTypes.Disabled => string.Empty,
            _ => string.Empty
        };

        /// <summary>
        /// Takes no input and always returns Butterworth.
        /// </summary>
        public static EQFilterClasses IntToFilterClass()
        {
            return EQFilterClasses.Butterworth;
        }

        #endregion
    }
}
