using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using DeviceTypes = Evvofen.ObvoRa.Types.DeviceTypes;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
	public partial class Device : EvvofenViewModelBase, 
		IMonitorTestOwner, 
		IZoneOwner, 
		IDevice,
		IIPv4Device,
		IModelParser<Model.Devices.Device>,
		IAudioZoneOwner,
		IAmpSlotOwner, 
		ICobranetTransmitterOwner, 
		IVisScreenOwner, 
		IDanteModuleOwner, 
		ICobranetReceiverOwner,
		ISipExtensionOwner,
		IActionOwner,
		ILogicInputOwner,
        IAudioSourceDevice,
        ILevelOwner
	{
        #region IAmpSlotOwner Members

        /// <summary>
        /// Slot 0 of ipAddresses is the device's own address. For HIM types, the later slots hold
        /// one address per Dante module. When this returns, the list always has at least one entry,
        /// and every null or blank entry has been replaced by EmptyIP.
        /// </summary>
        private void CalculateIP()
        {
            string myip = null;

            //dumb media decoders have their IP filled in by the IP based on the MCU, which gets its IP from the lifeline controller or local (if single local controller).
            //dumb media decoders will use the audiology idea that has the lowest node ID, which will get its IP updated when it goes through this method.
            //check audiology devices and lifeline audio sources, but not audiology channels
            if(Type != DeviceTypes.IconNGC
                && Type != DeviceTypes.IconNxa
                && Type != DeviceTypes.AudiologyChannel
                && Type != DeviceTypes.AudiologyDSPChannel
                && Type != DeviceTypes.Audiology2
                && Type != DeviceTypes.IROpenAudiology
                && Type != DeviceTypes.IRAudiology)
            {
                // An owning device takes priority over the -1 (local) and -2 (lifeline) owner IDs.
                // The device's own address is overwritten with the owner's address.
                if(OwnerDevice != null)
                {
                    myip = OwnerDevice.IP;                                        
                    
                    if (ipAddresses.Count == 0)
                        ipAddresses.Add(myip);
                    else
                        ipAddresses[0] = myip;
                }
                else if(OwnerDeviceID == -1)
                {
                    if(ParentSystem?.LocalSystem != null)
                    {
                        myip = ParentSystem.LocalSystem.IP;
                        if (ipAddresses.Count == 0)
                            ipAddresses.Add(myip);
                        else
                            ipAddresses[0] = myip;
                    }
                }
                else if(OwnerDeviceID == -2)
                {
                    if(ParentSystem?.LocalSystem?.LifelineSystem != null)
                    {
                        myip = ParentSystem.LocalSystem.LifelineSystem.IP;
                        if (ipAddresses.Count == 0)
                            ipAddresses.Add(myip);
                        else
                            ipAddresses[0] = myip;
                    }
                }
                else
                    myip = ipAddresses.Any() ? ipAddresses[0] : null;
            }
            else
                myip = ipAddresses.Any() ? ipAddresses[0] : null;

            if(Type != null)
            {
                // first IP is the MCU, all others are the PLA.
                switch(Type.Value)
                {
                    case DeviceTypes.HIM:
                    case DeviceTypes.HIMV3:
                    {
                        //we need an ip for each dante at THIS point
                        while(ipAddresses.Count < 1 + DanteModules.Count)
                            ipAddresses.Add(string.Empty);
                        // Trim extra slots as well, so the list is exactly 1 + DanteModules.Count
                        // long. Without this, addresses of removed modules would linger.
                        while(ipAddresses.Count > 1 + DanteModules.Count)
                            ipAddresses.RemoveAt(ipAddresses.Count - 1);

                        for(int i = 0; i < DanteModules.Count; i++)
                            ipAddresses[i + 1] = DanteModules[i].IpAddress;
                        // Re-read slot 0, because padding may have just created it as an empty
                        // string, which then falls through to dynamic IP processing.
                        myip = ipAddresses.Any() ? ipAddresses[0] : null;
                        break;
                    }
                }//end switch device type
            }//END IF TYPE NOT NULL

            // Process DynaMIc IP
            if(String.IsNullOrWhiteSpace(myip))
            {
                if(Type != null)
                {
                    switch(Type.Value)
                    {
                        case DeviceTypes.Ext8000S:
                        case DeviceTypes.CobranetReceiver:
                        case DeviceTypes.CobranetBiDirChannel:
                            // These types have no address of their own. A null here leaves slot 0
                            // as it is, and if the list is empty it ends up as EmptyIP.
                            myip = null;
                            break;
                        // for ICON-Duet or ICON-Quattro, the device IP is simply the Controller IP.
                        case DeviceTypes.IconDuet:
                        case DeviceTypes.IconQuattro:
                            if(OwnerDeviceID == -1)
                            {
                                if(ParentSystem?.LocalSystem != null)
                                    myip = ParentSystem.LocalSystem.IP;
                            }
                            else if(OwnerDevice != null)
                                myip = OwnerDevice.IP;
                            break;
                        // dynamic ip is based on controller IP for ICON Next Generation Controllers (ICON-4GC and ICON-NXA-USB)
                        case DeviceTypes.IconNGC:
                        case DeviceTypes.IconNxa:
                            if(OwnerDeviceID == -1)
                            {
                                // myip is already known to be blank here. The EmptyIP check only
                                // matters when that value is itself whitespace.
                                if (myip == null || myip.Equals(EmptyIP))
                                {
                                    // Only the local controller with the lowest ID gets a derived
                                    // address. Other NGC/NXA controllers under the local system
                                    // keep whatever they already had, which may be nothing.
                                    var localController =
                                        ParentSystem?.LocalSystem?.DeviceList.OrderBy(i => i.ID).FirstOrDefault(i => i.Type.Value.IsController());
                                    if (localController != null && ID == localController.ID)
                                    {
                                        System.Net.IPAddress address;
                                        if (ParentSystem.LocalSystem.IP != EmptyIP &&
                                            System.Net.IPAddress.TryParse(ParentSystem.LocalSystem.IP, out address))
                                        {
                                            byte[] newaddress = address.GetAddressBytes();
                                            if (newaddress[3] < 240)
                                                newaddress[3] += 1;
                                            else if (newaddress[2] < 240)
                                                newaddress[2] += 1;
                                            else if (newaddress[1] < 240)
                                                newaddress[1] += 1;
                                            else if (newaddress[0] < 240)
                                                newaddress[0] += 1;

                                            myip = new System.Net.IPAddress(newaddress).ToString();
                                        }
                                    }
                                }
                            }
                            else if (OwnerDeviceID == -2)
                            {
                                if (myip == null || myip.Equals(EmptyIP))
                                {
                                    var lifelineController =
                                        ParentSystem?.LocalSystem?.LifelineSystem?.DeviceList.OrderBy(i => i.ID).FirstOrDefault(i => i.Type.Value.IsController());
                                    if (lifelineController != null && ID == lifelineController.ID)
                                    {
                                        System.Net.IPAddress address;
                                        if (System.Net.IPAddress.TryParse(ParentSystem.LocalSystem.LifelineSystem.IP,
                                                out address))
                                        {
                                            byte[] newaddress = address.GetAddressBytes();
                                            // Same octet bump as for the local controller, here
                                            // based on the lifeline system IP. Unlike the local
                                            // case, this one does not check the lifeline IP
                                            // against EmptyIP before parsing.
                                            if (newaddress[3] < 240)
                                                newaddress[3] += 1;
                                            else if (newaddress[2] < 240)
                                                newaddress[2] += 1;
                                            else if (newaddress[1] < 240)
                                                newaddress[1] += 1;
                                            else if (newaddress[0] < 240)
                                                newaddress[0] += 1;

                                            myip = new System.Net.IPAddress(newaddress).ToString();
                                        }
                                    }
                                }
                            }
                            else if(OwnerDevice != null)
                            {
                                if (myip == null || myip.Equals(EmptyIP))
                                    if (OwnerDevice.IP != null && !OwnerDevice.IP.Equals(EmptyIP))
                                    {
                                        System.Net.IPAddress address;
                                        if(System.Net.IPAddress.TryParse(OwnerDevice.IP, out address))
                                        {
                                            byte[] newaddress = address.GetAddressBytes();
                                            if (newaddress[3] < 240)
                                                newaddress[3] += 1;
                                            else if (newaddress[2] < 240)
                                                newaddress[2] += 1;
                                            else if(newaddress[1] < 240)
                                                newaddress[1] += 1;
                                            else if(newaddress[0] < 240)
                                                newaddress[0] += 1;

                                            myip = new System.Net.IPAddress(newaddress).ToString();
                                        }
                                    }
                            }
                            break;
                        case DeviceTypes.Virtual:
                        case DeviceTypes.Ext16:
                        case DeviceTypes.Ext16SS:
                        case DeviceTypes.Ext16SR:
                            // These types address the local system's broadcast address rather than
                            // a single host.
                            if (ParentSystem?.LocalSystem != null)
                                myip = ParentSystem.LocalSystem.Broadcast;
                            break;
                    }//END SWITCH DEVICE TYPE
                }//END IF TYPE NOT NULL
            }//end process dynamic ip address

            // A null myip leaves slot 0 untouched, so a previously stored address survives a
            // failed lookup.
            if (myip != null)
            {
                if (!ipAddresses.Any())
                    ipAddresses.Add(myip);
                else
                    ipAddresses[0] = myip;
            }

            // Callers can rely on slot 0 existing.
            if(!ipAddresses.Any())
                ipAddresses.Add(EmptyIP);

            for(int i = 0; i < ipAddresses.Count; i++)
            {
                if(String.IsNullOrWhiteSpace(ipAddresses[i]))
                    ipAddresses[i] = EmptyIP;
            }
        }

        private void FillZones()
        {        
            // A null Total counts as zero connections, which removes every zone below unless the
            // type overrides the count.
            int configuredConnections = Total ?? default(int);
            if(Type == DeviceTypes.Evolution100 || Type == DeviceTypes.Evolution40ST || Type == DeviceTypes.Evolution500xPlus)
            {
                // Evolution units always get 16 zones, whatever Total says.
                configuredConnections = 16;
            }
            else if(Type == DeviceTypes.Ext16SS || Type == DeviceTypes.Ext16SR || Type == DeviceTypes.Ext16)
            {
                int offset = NodeIDOffset ?? default(int);
                // get devices with zone owner
                var owners = DeviceList.OfType<IZoneOwner>().Where(i => i.Zones.Count > 0).ToList();

                //mapping device zones to ext16 zones
                var validZones = new List<IZone>();
                foreach(var dev in owners)
                {
                    // Ext16 zone IDs are device node IDs minus NodeIDOffset. Example: with an
                    // offset of 100, node 105 maps to zone 5.
                    var tzone = zones.FirstOrDefault(i => i.ID == dev.NodeID - offset);
                    if(tzone == null)
                    {
                        // A device with no NodeID is treated as node 1.
                        tzone = GenerateZone((dev.NodeID ?? 1) - offset, dev.DisplayString);
                        if(tzone != null)
                            zones.Add(tzone);
                    }
                    tzone?.SetOwner(dev);
                    // A null tzone can be added here when GenerateZone fails. It never matches a
                    // real zone in the Contains check, so it does no harm.
                    validZones.Add(tzone);
                }

                // we want to remove zones from the Ext if they are no longer assigned a device
                // and there is at least one device on the ext
                if(owners.Any())
                {
                    // Stale zones are only removed while at least one owner exists, so an Ext16
                    // with no devices keeps its zones and filledZones stays false.
                    var toRemove = zones.Where(i => !validZones.Contains(i)).ToList();

                    toRemove.ForEach(RemoveUnassignedZone);

                    filledZones = true;
                }
                // Ext16 types skip the count-based resize and the Ext8000 pairing below.
                return;
            }

            // DELETE
            while (zones.Count > configuredConnections)
                zones.Remove(zones[zones.Count - 1]);
            // if there should have been zones, but they were somehow removed along the way, this will fail.  As an example, if you paste a device,
            // the ui does not refresh with the necessary tabs/zones to get the node ID or zone ID set.
            if (configuredConnections <= 0 || Start == null) return;
            // ADD
            while (zones.Count < configuredConnections)
            {                
                // complicated generation of zone
                var zone = GenerateZone(zones.Count + 1, null);
                // If GenerateZone keeps returning null, this loop never ends.
                if(zone != null)
                    zones.Add(zone);
            }

            // Exts have 8 outputs and multiple ext8000 zones
            // this is the equivilent of a max of 1 devanno per device (only for hardware validation)
            if(Type == DeviceTypes.Ext8000S)
            {
                // Keep exactly one Ext8000Zone per zone, matched by index and carrying the same
                // ID.
                while (Ext8000Zones.Count < zones.Count)
                    Ext8000Zones.Add(new Ext8000Zone(this));
                while (Ext8000Zones.Count > zones.Count)
                    Ext8000Zones.RemoveAt(Ext8000Zones.Count - 1);
                for(int i = 0; i < zones.Count; i++)
                    Ext8000Zones[i].ID = zones[i].ID;
            }

            // Only reached when zones were actually resized. The early return above leaves
            // filledZones unchanged.
            filledZones = true;
        }

	    #endregion

		#region IActionOwner members

	    /// <summary>
		/// build my actions list.
		/// </summary>
		public void BuildEffectiveActions()
		{
			// first add my actions, excluding default device action
			foreach (var act in Actions.Where(i => !i.IsDefaultAction).ToList())
				myActions.Add(act);

			// initialize default device action
            // default device action is always exist as we currently have controller in our system
            // so by design we don't have to postpone this action
		    IActionOwner defaultDevice = ParentSystem.DefaultDeviceList?.FirstOrDefault(i => i.Type == DeviceTypes.Virtual) as IActionOwner;
			// avoid references to self
			if (defaultDevice != null && defaultDevice != this)
			{
				// try each option from the default device clobbering existing actions (specific first, then input specific, then generic, then the default device system option, like 5030)
				foreach (var defaultAction in defaultDevice.Actions)
				{
					// Fire-detect default actions with a nonzero entry code apply only to
					// Evolution500. Other devices skip them and keep their own actions of that
					// type.
					if (defaultAction.Type == ActionTypes.FD && defaultAction.EntryCode != 0 && this.Type != DeviceTypes.Evolution500)
						continue;

                    // Remove every action of this type, not just the first, so the default action
                    // fully replaces it.
                    VACSAction action = myActions.FirstOrDefault(a => a.Type == defaultAction.Type);
					while (action != null)
					{
						myActions.Remove(action);
						action = myActions.FirstOrDefault(a => a.Type == defaultAction.Type);
					}

					// if there is no key specific option, then the default device option is added (like 5030 -> fire)
					if (myActions.Count(a => a.EntryCode == null) == 0)
					{
						// A default action with entry code 0 is added for every device type.
						// Nonzero codes are withheld from Everbridge and TunstallRCM devices.
						if (defaultAction.EntryCode == 0)
							myActions.Add(defaultAction);
						else // DN-851 overrides map fully to VACSAlert
						{
							if (this.Type != DeviceTypes.Everbridge && this.Type != DeviceTypes.TunstallRCM)
								myActions.Add(defaultAction);
						}
					}
				}

				// clean up whatever generic actions we aren't using
				foreach (var act in myActions.ToList().Where(i => i.EntryCode == null))
					myActions.Remove(act);
			}
			else // now clean up whatever generic actions we aren't using if it's a paging request
			{
                // With no default device found, or when this device is the default device, generic
                // actions (null entry code) are still removed.
                foreach (var act in myActions.ToList().Where(i => i.EntryCode == null))
                    myActions.Remove(act);
            }
		}

		// bool to ensure action button slots are only built once per session.
		// this way when a user removes or edits an action in the editor, it won't regenerate it from scratch and remove whatever they did
		public void ResetActionStatus()
		{
			// The next build will recreate the action slots, which discards any edits the user
			// made in the editor.
			builtActionSlots = false;
		}

		#endregion

        void AmpSlotsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any change to the amp slots makes the zones stale.
            InvalidateZones();
        }

        #region ILogicInputOwner members

        //indicates if the device has at least one action of the appropriate logic id and logic type
        private bool HasLogicIDandState(int logicId, LogicStates logicState)
        {
            // The result is false for a device with no actions.
            return Actions.Any(act => act.LogicID == logicId && act.LogicState == logicState);
        }

        #endregion
	}

}
