namespace Evvofen.ObvoRa.Devices.Dante.Obsania
{
    /// <summary>
    /// Adds no behaviour of its own; everything comes from ObsaniaAmp, with this type marking the
    /// model.
    /// </summary>
    public class DA22Sys : ObsaniaAmp
    {
        public DA22Sys(string danteServicePath, string danteName, string vendor)
            : base(danteServicePath, danteName, vendor)
        {
        }
    }
}
