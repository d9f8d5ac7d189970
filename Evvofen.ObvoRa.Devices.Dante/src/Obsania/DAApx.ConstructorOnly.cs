namespace Evvofen.ObvoRa.Devices.Dante.Obsania
{
    public class DAApx : ObsaniaAmp
    {
        /// <summary>
        /// Arguments pass unchanged to ObsaniaAmp; the separate type is what distinguishes this
        /// model.
        /// </summary>
        public DAApx(string danteServicePath, string danteName, string vendor)
            : base(danteServicePath, danteName, vendor)
        {
        }
    }
}
