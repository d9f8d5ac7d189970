/*
 * Ties a device to an alert-image category and an optional image, keeping only their integer IDs
 * and resolving the objects again from the parent system's lists on every read. Setting `Category`
 * or `Image` stores just the ID of the given object. `PotentialImages` offers the parent's images
 * for the current category. `Clone` copies the IDs and shares the same parent reference.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Evvofen.GUI.Interfaces;
    using Evvofen.GUI.Tools;
    using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;

    public class DeviceAlertImageEntry : EvvofenViewModelBase, IDeviceAlertImageEntry
    {
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects { get { yield break; } }

        public DeviceAlertImageEntry(IVacs parent, int categoryID, int? alertImageID)
        {
            this.ParentSystem = parent;
            this.CategoryID = categoryID;
            this.AlertImageID = alertImageID;
        }

        public IVacs ParentSystem { get; }

        public int CategoryID { get; private set; }

        public IAlertImageCategory Category
        {
            // Searches again on each read, so it returns null when there is no parent or no
            // category has the stored ID.
            get { return this.ParentSystem?.AlertImageCategories.FirstOrDefault(c => c.ID == this.CategoryID); }
            // Assigning null stores category ID 0 rather than clearing it.
            set { this.CategoryID = value != null ? value.ID : 0; }
        }

        public int? AlertImageID { get; set; }

        public IAlertImage Image
        {
            // Returns null when there is no parent or no image has the stored ID.
            get { return this.ParentSystem?.AlertImages.FirstOrDefault(i => i.ID == this.AlertImageID); }
            set { this.AlertImageID = value?.ID; }
        }

        public IEnumerable<IAlertImage> PotentialImages
        {
            get
            {
                // When there is no parent, the result is an empty read-only list rather than null.
                List<IAlertImage> potentialImages = new List<IAlertImage>();
                if (this.ParentSystem != null)
                {
                    potentialImages.AddRange(this.ParentSystem.AlertImages.Where(img => img.CategoryID == this.CategoryID));
                }

                return new ReadOnlyCollection<IAlertImage>(potentialImages);
            }
        }

        public IDeviceAlertImageEntry Clone()
        {
            // Shallow copy: the ID values are copied, while `ParentSystem` still points to the
            // same object as the original.
            return MemberwiseClone() as DeviceAlertImageEntry;
        }

        public override string DisplayString => "Alert Image Entry: " + this.CategoryID;
    }
}
