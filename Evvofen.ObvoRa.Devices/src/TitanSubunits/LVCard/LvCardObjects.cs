/*
 * Declares the four contact groups of this card, each with a fixed handle, and registers every one
 * in the inherited Objects registry keyed by that handle.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits;

namespace Evvofen.ObvoRa.Devices.TitanSubunits.LVCard
{
    public sealed class LVCardObjects : Configuration.I24.I24ObjectSet<TitanSubunitManager>
    {
        #region ContactGroup

        /// <summary>
        /// Handles run consecutively from 0x0000EA61, and other cards' object sets reuse these same
        /// values, so they are distinct only within this set.
        /// </summary>
        public TitanLvioContactGroup ContactGroup1 = new TitanLvioContactGroup(0x0000EA61);
        public TitanLvioContactGroup ContactGroup2 = new TitanLvioContactGroup(0x0000EA62);
        public TitanLvioContactGroup ContactGroup3 = new TitanLvioContactGroup(0x0000EA63);
        public TitanLvioContactGroup ContactGroup4 = new TitanLvioContactGroup(0x0000EA64);

        #endregion

        public LVCardObjects()
        {
            #region ContactGroup

            Objects.Add(ContactGroup1.Handle, ContactGroup1);
            Objects.Add(ContactGroup2.Handle, ContactGroup2);
            Objects.Add(ContactGroup3.Handle, ContactGroup3);
            Objects.Add(ContactGroup4.Handle, ContactGroup4);

            #endregion
        }
    }
}
