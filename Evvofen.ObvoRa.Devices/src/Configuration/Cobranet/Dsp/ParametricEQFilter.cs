/*
 * A parametric peaking band that keeps gain, center frequency and bandwidth in nullable fields and
 * converts them to and from three device coefficients, A, B and G. Setting a parameter recomputes
 * the coefficients through CalcCoefficients. Reading frequency or bandwidth derives the fields
 * back from the coefficients through CalcEqParams. The async methods move coefficients over SNMP
 * through the owning MIB, batching several properties into one request where more than one
 * changes. A gain of zero counts as bypassed.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp;

using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Helpers;
using Mibs;
using SNMP;
using SNMP.Types;

/// <summary>
/// Parametric peaking filter band
/// </summary>
public class ParametricEQFilter : IParametricEQFilter, IEQCurveBand, IBypassable, ICobranetDspObject
{
    /// <summary>
    /// Mib and Path are set by CobranetDspMib.InstantiateDspObject, and A, B and G cannot be
    /// resolved until both are set.
    /// </summary>
    string ICobranetDspObject.Path { get; set; }

    string ICobranetDspObject.Type => "equalizer_parametric_transposed_direct_II";

    CobranetDspMib ICobranetDspObject.Mib { get; set; }

    /// <inheritdoc />
    public SnmpProperty<Integer32> A =>
        ((ICobranetDspObject) this).Mib.InstantiateProperty<Integer32>(((ICobranetDspObject) this).Path, ((ICobranetDspObject) this).Type, "a");

    /// <inheritdoc />
    public SnmpProperty<Integer32> B =>
        ((ICobranetDspObject) this).Mib.InstantiateProperty<Integer32>(((ICobranetDspObject) this).Path, ((ICobranetDspObject) this).Type, "b");

    /// <inheritdoc />
    public SnmpProperty<Gain> G =>
        ((ICobranetDspObject) this).Mib.InstantiateProperty<Gain>(((ICobranetDspObject) this).Path, ((ICobranetDspObject) this).Type, "g");


    /// <summary>
    /// Null means not yet set or derived, and CalcCoefficients computes A and B only once all three
    /// fields hold values.
    /// </summary>
    private double? _gain;

    public double Gain
    {
        get => _gain.GetValueOrDefault();
        set
        {
            _gain = value;
            // Writes G at once, and also writes A and B when frequency and bandwidth are already
            // known.
            CalcCoefficients();
        }
    }

    private double? _centerFrequency;
    private double? _bandwidth;

    public double Bandwidth
    {
        get
        {
            // Refreshes the fields from the current A, B and G first, so values just loaded from
            // the device show here, and it returns 0 while nothing is known.
            CalcEqParams();
            return _bandwidth.GetValueOrDefault();
        }
        set
        {
            _bandwidth = value;
            CalcCoefficients();
        }
    }

    public double CenterFrequency
    {
        get
        {
            CalcEqParams();
            return _centerFrequency.GetValueOrDefault();
        }
        set
        {
            _centerFrequency = value;
            CalcCoefficients();
        }
    }

    public EQFilterClasses FilterClass
    {
        // Always Butterworth, and the setter discards its value.
        get => EQFilterClasses.Butterworth;
        set {}
    }

    FilterTypes IEQCurveBand.FilterType
    {
        get => IsBypassed == true ? FilterTypes.Disabled : FilterTypes.Peaking;
        set
        {
        }
    }

    public bool? IsBypassed
    {
        // Bypassed when G is within 0.00001 of zero, so this never returns null.
        get => Math.Abs((double)G.Value - 0) <= 0.00001;
        set
        {
            // Only true acts, and false leaves G as it is.
            if (value == true)
            { 
                G.Value = 0;
            }
        }
    }

    public Task SetIsBypassedAsync(bool isBypassed)
    {
        IsBypassed = isBypassed;
        // G is sent whether or not it changed.
        return G.SetAsync(G.Value);
    }

    public async Task<bool> GetIsBypassedAsync()
    {
        await G.GetAsync().ConfigureAwait(false);
        return IsBypassed.GetValueOrDefault();
    }

    public async Task SetGainAsync(double gain)
    {
        Gain = gain;
        // A depends on gain, so once frequency and bandwidth are known A is sent with G in one
        // request; otherwise only G goes out.
        if (_centerFrequency.HasValue && _bandwidth.HasValue)
        {
            await SnmpMib.SetAsync(((ICobranetDspObject) this).Mib.Owner.IP, new ISnmpProperty[] {A, G}, ((ICobranetDspObject) this).Mib.Owner).ConfigureAwait(false);
            return;
        }

        await G.SetAsync(gain).ConfigureAwait(false);
    }

    public async Task<double> GetGainAsync()
    {
        var gain = await G.GetAsync().ConfigureAwait(false);
        // The setter writes G back and recomputes A and B when frequency and bandwidth are known.
        Gain = gain;
        return Gain;
    }

    public Task SetBandwidthAsync(double bandwidth)
    {
        Bandwidth = bandwidth;
        return SnmpMib.SetAsync(((ICobranetDspObject) this).Mib.Owner.IP, new[] {A, B}, ((ICobranetDspObject) this).Mib.Owner);
    }

    public async Task<double> GetBandwidthAsync()
    {
        // The Bandwidth getter then derives from these values, and it also needs a nonzero G.
        await SnmpMib.GetAsync(((ICobranetDspObject) this).Mib.Owner.IP, new[] {A, B}, ((ICobranetDspObject) this).Mib.Owner).ConfigureAwait(false);
        return Bandwidth;
    }

    public Task SetCenterFrequencyAsync(double centerFrequency)
    {
        CenterFrequency = centerFrequency;
        return SnmpMib.SetAsync(((ICobranetDspObject) this).Mib.Owner.IP, new[] {A, B}, ((ICobranetDspObject) this).Mib.Owner);
    }

    public async Task<double> GetCenterFrequencyAsync()
    {
        // Only B is fetched here, so CalcEqParams combines it with the A and G already held.
        await B.GetAsync().ConfigureAwait(false);
        return CenterFrequency;
    }

    public async Task SaveAsync()
    {
        // At zero gain only G is written, and A and B are not sent.
        if (Math.Abs((double)G.Value - 0) < 0.00001)
        {
            // turn off this filter band
            await G.SetAsync(0).ConfigureAwait(false);
            return;
        }

        // For example, with gain and frequency set but bandwidth still null, this returns false
        // and the band throws.
        if (CalcCoefficients())
        {
            await SnmpMib.SetAsync(((ICobranetDspObject) this).Mib.Owner.IP, new ISnmpProperty[] {A, B, G}, ((ICobranetDspObject) this).Mib.Owner).ConfigureAwait(false);
            return;
        }

        throw new InvalidOperationException("All parameters need set before saving the band");
    }

    public async Task LoadAsync()
    {
        await SnmpMib.GetAsync(((ICobranetDspObject) this).Mib.Owner.IP, new ISnmpProperty[] {A, B, G}, ((ICobranetDspObject) this).Mib.Owner).ConfigureAwait(false);
        // If any coefficient is zero, the fields keep their previous values.
        CalcEqParams();
    }

    private bool CalcCoefficients()
    {
        if (_gain.HasValue)
        {
            // G is written even when frequency or bandwidth is missing.
            G.Value = _gain;
        }

        if (_gain.HasValue && _centerFrequency.HasValue && _bandwidth.HasValue)
        {
            A.Value = DspHelper.CrunchA(_centerFrequency.Value, _bandwidth.Value, _gain.Value);
            // B depends only on center frequency, through omega, while A needs all three fields.
            B.Value = DspHelper.CrunchB(DspHelper.CrunchOmega(_centerFrequency.Value));
            return true;
        }

        return false;
    }

    private void CalcEqParams()
    {
        // If any coefficient's integer form is zero, derivation is skipped.
        if ((int)G.Value != 0 && (int)A.Value != 0 && (int)B.Value != 0)
        {
            _gain = (double)G.Value;
            _centerFrequency = DspHelper.CrunchFrequency(DspHelper.CrunchOmegaWithB((int)B.Value));
            // Bandwidth is computed from the frequency derived on the line above, so this order is
            // required.
            _bandwidth = DspHelper.CrunchBandwidth(_centerFrequency.Value, (int)A.Value, _gain.Value);
        }
    }
}
