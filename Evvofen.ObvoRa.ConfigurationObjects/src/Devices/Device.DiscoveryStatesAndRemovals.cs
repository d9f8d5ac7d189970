/*
 * Holds the discovery states, two lazily built lists of child items, and the removal commands for
 * the selected co-controller, vis screen and Ext8000 zone. Each removal reads the current
 * selection, asks the user to confirm, and removes the item from its collection. It then selects
 * the item now at the same index, or the last item if the removed one was last, or null when the
 * collection is empty. The enumerations are built on demand, so they show the collections as they
 * are when iterated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.GUI;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice
    {
        #region Enums

        public enum DiscoveryStates
        {
            Discovered,
            Unreachable
        }

        #endregion

        public IEnumerable<ILevel> AllLevelStatuses
        {
            get
            {
                // LevelsDictionary is read once, so every lookup in this pass uses the same
                // dictionary.
                var levels = LevelsDictionary;
                
                // Levels come out in a fixed order: MIC, MICA, MICB, then AUX1 to AUX4. A key is
                // skipped when Get returns null for it.
                if (levels.Get(LEVEL_MIC) != null)
                    yield return levels[LEVEL_MIC];
                if (levels.Get(LEVEL_MICA) != null)
                    yield return levels[LEVEL_MICA];
                if (levels.Get(LEVEL_MICB) != null)
                    yield return levels[LEVEL_MICB];
                if (levels.Get(LEVEL_AUX1) != null)
                    yield return levels[LEVEL_AUX1];
                if (levels.Get(LEVEL_AUX2) != null)
                    yield return levels[LEVEL_AUX2];
                if (levels.Get(LEVEL_AUX3) != null)
                    yield return levels[LEVEL_AUX3];
                if (levels.Get(LEVEL_AUX4) != null)
                    yield return levels[LEVEL_AUX4];
            }
        }

        public async void RemoveSelectedCoController()
        {
            var cc = CurrentlySelectedCoController;

            if (cc == null)
                return;

            // The prompt shows the co-controller through its string form.
            var result = await string.Format("Are you sure you wish to remove CoController at {0}?", cc).UserVerify();

            if (!result)
                return;

            // The index is taken before removal so the selection can stay in the same place. With
            // three items, removing index 0 selects the item that moved to index 0. Removing index
            // 2 gives Min(1, 2) = 1, the new last item.
            var removeIndex = CoControllers.IndexOf(cc);
            CoControllers.Remove(cc);

            CurrentlySelectedCoController = !CoControllers.Any() ? null : CoControllers[Math.Min(CoControllers.Count - 1, removeIndex)];
        }

        public async void RemoveSelectedVisScreen()
        {
            var visScreen = CurrentlySelectedVisScreen;

            if (visScreen == null)
                return;

            var result = await visScreen.DisplayString.UserVerifyDeletion();

            if (!result)
                return;

            var removeIndex = VisScreens.IndexOf(visScreen);

            VisScreens.Remove(visScreen);

            // Same rule as for co-controllers: same index, capped at the last item, or null when
            // empty.
            CurrentlySelectedVisScreen = VisScreens.Any() ? VisScreens[Math.Min(removeIndex, VisScreens.Count - 1)] : null;
        }

        public async void RemoveSelectedExt8000Zone()
        {
            var ext8000Zone = CurrentlySelectedExt8000Zone;

            if (ext8000Zone == null)
                return;

            var result = await ext8000Zone.DisplayString.UserVerifyDeletion();

            if (!result)
                return;

            var removeIndex = Ext8000Zones.IndexOf(ext8000Zone);

            Ext8000Zones.Remove(ext8000Zone);

            // Uses the same clamp to the last remaining item.
            CurrentlySelectedExt8000Zone = Ext8000Zones.Any() ? Ext8000Zones[Math.Min(Ext8000Zones.Count - 1, removeIndex)] : null;
        }

        /// <summary>
        /// Yields zones, Dante modules, receivers, transmitters and audio feeds in that order. A
        /// collection that is null is skipped, not treated as an error.
        /// </summary>
        IEnumerable<IEvvofenViewModelBase> AllTreeItems
        {
            get
            {
                if (Zones != null)
                    foreach (var zone in Zones)
                        yield return zone;

                if (DanteModules != null)
                    foreach (var dv in DanteModules)
                        yield return dv;

                if (Receivers != null)
                    foreach (var cbr in Receivers)
                        yield return cbr;

                if (Transmitters != null)
                    foreach (var cbt in Transmitters)
                        yield return cbt;

                if (AudioFeeds != null)
                    foreach (var af in AudioFeeds)
                        yield return af;
            }
        }
    }
}
