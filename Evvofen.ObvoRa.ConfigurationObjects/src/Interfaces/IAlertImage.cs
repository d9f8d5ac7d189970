/*
 * Declares an alert image, an image owner whose category is held as both a nullable ID and an
 * object, plus a read-only host address and URIs. The category belongs to a parent system and has
 * an ID and a name.
 */
using System;
using System.ComponentModel;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IAlertImage : IImageOwner, IModelParser<Model.AlertImage>
    {
        int ID { get; set; }
        IAlertImageCategory Category { get; set; }
        int? CategoryID { get; set; }
        string Description { get; set; }
        string HostAbsoluteAddress { get; }
        Uri ImageUri { get; }
        Uri ClientUri { get; }
    }

    public interface IAlertImageCategory : IEvvofenViewModelBase, IModelParser<Model.AlertImageCategory>
    {
        IVacs ParentSystem { get; }
        int ID { get; set; }
        string Name { get; set; }
    }
}
