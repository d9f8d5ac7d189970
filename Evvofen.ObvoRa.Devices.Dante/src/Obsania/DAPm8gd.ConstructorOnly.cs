namespace Evvofen.ObvoRa.Devices.Dante.Obsania
{
    public class DAPm8gd : ObsaniaAmp
    {
        /// <summary>
        /// Same shape as its siblings: only the type differs, so all behaviour is ObsaniaAmp's.
        /// </summary>
        public DAPm8gd(string danteServicePath, string danteName, string vendor)
            : base(danteServicePath, danteName, vendor)
        {
        }
    }
}
