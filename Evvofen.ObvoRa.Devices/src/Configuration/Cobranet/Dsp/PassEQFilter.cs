/*
 * Abstract base for a CobraNet DSP pass filter whose settings are SNMP properties a_1, a_2, b_1,
 * b_2, c_1 and c_2, each located through the object's Mib, Path and Type. Filter order, bypass and
 * slope are all encoded in the c_1/c_2 pair, and center frequency in the a/b coefficients, which
 * DspHelper computes from the current order. The synchronous setters change only local property
 * values; the Set*Async and SaveAsync methods then write them to the owning device, and the
 * Get*Async and LoadAsync methods read them back before decoding.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Helpers;
    using Mibs;
    using SNMP;
    using SNMP.Types;
    
    public abstract class PassEQFilter : IEQPassFilter, IEQCurveBand, IBypassable, ICobranetDspObject
    {
        protected abstract string Type { get; }
        protected abstract FilterTypes FilterType { get; }
        
        /// <summary>
        /// Path and Mib must be assigned before any coefficient property is read, because every one
        /// of them builds its SnmpProperty from these values.
        /// </summary>
        string ICobranetDspObject.Path { get; set; }
        string ICobranetDspObject.Type => Type;
        CobranetDspMib ICobranetDspObject.Mib { get; set; }

        public FilterOrders FilterOrder
        {
            // Decodes the c_1/c_2 pair: (0,-1) is One, (1,-1) is Two, (1,0) is Three, and any
            // other pair, including the bypass pair (-1,-1), reads as Disabled.
            get => C1.Value == 0 && C2.Value == -1 ? FilterOrders.One :
                   C1.Value == 1 && C2.Value == -1 ? FilterOrders.Two :
                   C1.Value == 1 && C2.Value ==  0 ? FilterOrders.Three : FilterOrders.Disabled;
            private set
            {
                switch (value)
                {
                    case FilterOrders.One:
                        C1.Value = 0;
                        C2.Value = -1;
                        break;
                    
                    case FilterOrders.Two:
                        C1.Value = 1;
                        C2.Value = -1;
                        break;
                    
                    case FilterOrders.Three:
                        C1.Value = 1;
                        C2.Value = 0;
                        break;
                    
                    case FilterOrders.Disabled:
                        C1.Value = -1;
                        C2.Value = -1;
                        break;
                    
                    // An undefined enum value leaves c_1 and c_2 as they were.
                    default:
                        break;
                }
            }
        }
        
        public enum FilterOrders
        {
            Disabled = -1,
            One = 1,
            Two = 2,
            Three = 3
        }

        public SnmpProperty<Integer32> A1 =>
            ((ICobranetDspObject)this).Mib.InstantiateProperty<Integer32>(
                ((ICobranetDspObject)this).Path, ((ICobranetDspObject)this).Type, "a_1");

        public SnmpProperty<Integer32> A2 =>
            ((ICobranetDspObject)this).Mib.InstantiateProperty<Integer32>(
                ((ICobranetDspObject)this).Path, ((ICobranetDspObject)this).Type, "a_2");

        public SnmpProperty<Integer32> B1 =>
            ((ICobranetDspObject)this).Mib.InstantiateProperty<Integer32>(
                ((ICobranetDspObject)this).Path, ((ICobranetDspObject)this).Type, "b_1");

        public SnmpProperty<Integer32> B2 =>
            ((ICobranetDspObject)this).Mib.InstantiateProperty<Integer32>(
                ((ICobranetDspObject)this).Path, ((ICobranetDspObject)this).Type, "b_2");

        public SnmpProperty<Integer32> C1 =>
            ((ICobranetDspObject)this).Mib.InstantiateProperty<Integer32>(
                ((ICobranetDspObject)this).Path, ((ICobranetDspObject)this).Type, "c_1");

        public SnmpProperty<Integer32> C2 =>
            ((ICobranetDspObject)this).Mib.InstantiateProperty<Integer32>(
                ((ICobranetDspObject)this).Path, ((ICobranetDspObject)this).Type, "c_2");

        /// <summary>
        /// Filter order expressed as 6, 12 or 18 per order step.
        /// </summary>
        public int Slope
        {
            get
            {
                switch (FilterOrder)
                {
                    case FilterOrders.One:
                        return 6;
                    
                    case FilterOrders.Two:
                        return 12;
                    
                    case FilterOrders.Three:
                        return 18;
                        
                    // Disabled also reports 6, so a bypassed filter cannot be told apart from
                    // order One by its slope.
                    default:
                        return 6;
                }
            }
            set
            {
                // Only 6, 12 and 18 are accepted; any other value, such as 24, leaves the filter
                // order unchanged.
                switch (value)
                {
                    case 6:
                        FilterOrder = FilterOrders.One;
                        break;
                    
                    case 12:
                        FilterOrder = FilterOrders.Two;
                        break;
                    
                    case 18:
                        FilterOrder = FilterOrders.Three;
                        break;
                }
            }
        }
        
        EQFilterClasses IEQCurveBand.FilterClass
        {
            // Always reports Butterworth; the setter discards what it is given.
            get => EQFilterClasses.Butterworth;
            // ReSharper disable once ValueParameterNotUsed
            set { }
        }

        public double CenterFrequency
        {
            // Frequency is recovered from b_1 alone, which is why GetCenterFrequencyAsync
            // refreshes only B1.
            get => DspHelper.CrunchFrequency(DspHelper.CrunchOmegaWithB((int)B1.Value));
            set
            {
                double omega   = DspHelper.CrunchOmega(value);

                // The a coefficients depend on the current filter order, cast to its enum number
                // (Disabled is -1). Set the slope before the frequency, or a_1 and a_2 will hold
                // values computed for the old order.
                A1.Value = DspHelper.CrunchA1((int)FilterOrder, omega);
                A2.Value = DspHelper.CrunchA2((int)FilterOrder, omega);
                B1.Value = DspHelper.CrunchB(omega);
                // b_1 and b_2 are given the same value.
                B2.Value = DspHelper.CrunchB(omega);
            }
        }
        
        FilterTypes IEQCurveBand.FilterType
        {
            get => FilterType;
            // ReSharper disable once ValueParameterNotUsed
            set { }
        }
        
        public bool? IsBypassed
        {
            // Bypass is the pair (-1,-1), the same pair FilterOrders.Disabled writes.
            get => C1.Value == -1 && C2.Value == -1;
            set
            {
                // Any value other than true, null included, takes the else branch.
                if(value == true)
                {
                    C1.Value = -1;
                    C2.Value = -1;
                }
                else
                {
                    // Leaving bypass always resets the order to One (slope 6), so an earlier order
                    // of Two or Three is not restored.
                    FilterOrder = FilterOrders.One;
                }
            }
        }
        
        public Task SetIsBypassedAsync(bool isBypassed)
        {
            IsBypassed = isBypassed;
            // Only c_1 and c_2 are written, since bypass lives entirely in that pair. Writes pass
            // "private" and reads pass "public" throughout the class.
            return SnmpMib.SetAsync(((ICobranetDspObject)this).Mib.Owner.IP, new List<ISnmpProperty>{ C1, C2 },
                ((ICobranetDspObject)this).Mib.Owner, null, null, "private", true);
        }
        
        public async Task<bool> GetIsBypassedAsync()
        {
            await SnmpMib.GetAsync(((ICobranetDspObject)this).Mib.Owner.IP, new List<ISnmpProperty>{ C1, C2 },
                ((ICobranetDspObject)this).Mib.Owner, null, null, "public", true).ConfigureAwait(false);
            // A null from IsBypassed is mapped to false here.
            return IsBypassed.GetValueOrDefault();
        }
        
        public Task SetSlopeAsync(int slope)
        {
            Slope = slope;
            // A rejected slope still sends the unchanged c_1/c_2 values to the device.
            return SnmpMib.SetAsync(((ICobranetDspObject)this).Mib.Owner.IP, new List<ISnmpProperty>{ C1, C2 },
                ((ICobranetDspObject)this).Mib.Owner, null, null, "private", true);
        }

        public async Task<int> GetSlopeAsync()
        {
            await SnmpMib.GetAsync(((ICobranetDspObject)this).Mib.Owner.IP, new List<ISnmpProperty>{ C1, C2 },
                ((ICobranetDspObject)this).Mib.Owner, null, null, "public", true).ConfigureAwait(false);
            return Slope;
        }
        
        public Task SetCenterFrequencyAsync(double centerFrequency)
        {
            CenterFrequency = centerFrequency;
            // The a and b coefficients go out together, because all four are recomputed on every
            // frequency change.
            return SnmpMib.SetAsync(((ICobranetDspObject)this).Mib.Owner.IP,
                new List<ISnmpProperty>{ A1, A2, B1, B2 },
                ((ICobranetDspObject)this).Mib.Owner, null, null, "private", true);
        }
        
        public async Task<double> GetCenterFrequencyAsync()
        {
             await B1.GetAsync().ConfigureAwait(false);
             return CenterFrequency;
        }

        public Task SaveAsync()
        {
            // Writes every coefficient in one call, which pushes the complete local filter state
            // to the device.
            return SnmpMib.SetAsync(((ICobranetDspObject)this).Mib.Owner.IP,
                new List<ISnmpProperty> { A1, A2, B1, B2, C1, C2 },
                ((ICobranetDspObject)this).Mib.Owner, null, null, "private", true);
        }
        
        public Task LoadAsync()
        {
            // Reads every coefficient in one call, so later synchronous reads of FilterOrder,
            // Slope, IsBypassed and CenterFrequency reflect the device.
            return SnmpMib.GetAsync(((ICobranetDspObject)this).Mib.Owner.IP,
                new List<ISnmpProperty> { A1, A2, B1, B2, C1, C2 },
                ((ICobranetDspObject)this).Mib.Owner, null, null, "public", true);
        }
    }
}
