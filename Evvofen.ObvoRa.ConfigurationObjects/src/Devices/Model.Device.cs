/*
 * Contract for one alert image entry of a device in a Vacs system. A settable Category chooses
 * where images come from, and an image is then picked either as a custom ID or from the
 * PotentialImages catalog list. Which picker shows is governed by the IsCustomImagePicker and
 * IsCatalogImagePicker conditions, and both re-evaluate when Category or ParentSystem changes.
 * Entries can be cloned through ICloneable<IDeviceAlertImageEntry>.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.GUI.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using System.Collections.Generic;
namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
	public interface IDeviceAlertImageEntry : IEvvofenViewModelBase, ICloneable<IDeviceAlertImageEntry>
	{
		IVacs ParentSystem
		{
			[Hidden]
			get;
		}

		/// <summary>
		/// CategoryID is read-only and hidden; changes go through the Category object instead.
		/// </summary>
		[DisplayValueChoice("AlertImageChoices")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "AlertImageCategory")]
		[Hidden]
		Int32 CategoryID { get; }

		/// <summary>
		/// The source of the images that will be available.
		/// </summary>
		[Display(ResourceType = typeof(ApplicationStrings), Name = "AlertImageCategory")]
		[SmallField]
		[IfOwnerHasChanged("ParentSystem")]
		IAlertImageCategory Category
		{
			get;
			set;
		}

		/// <summary>
		/// The nullable AlertImageID and the Image object are both settable, and the interface does
		/// not link one to the other.
		/// </summary>
		[IntegerField]
		[StandaloneField]
		[VisibilityControlled("IsCustomImagePicker")]
		[IfOwnerHasChanged("Category")]
		[IfOwnerHasChanged("ParentSystem")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "AlertImageChoices")]
		Int32? AlertImageID { get; set; }

		[Hidden]
		IAlertImage Image { get; set; }

		[CatalogAlertImageCategoryRequired("Category")]
		[StandaloneField]
		[VisibilityControlled("IsCatalogImagePicker")]
		[IfOwnerHasChanged("Category")]
		[IfOwnerHasChanged("ParentSystem")]
		[DisplayValueChoice("PotentialImages")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "AlertImageChoices")]
		IEnumerable<IAlertImage> PotentialImages { get; }
	}
}
