/*
 * Declares a visual screen, the device that owns it and its messages, all as cloneable view
 * models. An owner holds a list of screens, and each screen points back to its owner. A screen
 * holds messages and alert image entries, a position and size, add and remove commands, and a
 * currently selected message. NextMessageID gives it a numbering source for messages, each of
 * which links back to its parent screen.
 */
using Evvofen.GUI.Interfaces;
using System.Collections.Generic;
using System.Windows.Input;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IVisScreenOwner : IDevice
    {
        IList<IVisScreen> VisScreens { get; set; }
    }

    public interface IVisScreen : IEvvofenViewModelBase, IModelParser<Evvofen.ObvoRa.Model.VisScreen>, ICloneable<IVisScreen>
    {
        IVisScreenOwner Owner { get; }
        string VisScreenMessageString { get; }
        IList<IVisScreenMessage> VisScreenMessages { get; set; }
        IList<IDeviceAlertImageEntry> AlertImageEntries { get; set; }
        int? ZoneID { get; set; }
        int? SignID { get; set; }
        int? DisplayID { get; set; }
        int Top { get; set; }
        int Left { get; set; }
        /// <summary>
        /// Top and Left are int while Width and Height are uint, so a position can be negative but
        /// a size cannot.
        /// </summary>
        uint Width { get; set; }
        uint Height { get; set; }
        ICommand AddMessageCommand { get; }
        ICommand RemoveMessageCommand { get; }
        IVisScreenMessage CurrentlySelectedMessage { get; set; }
        int NextMessageID();
    }

    public interface IVisScreenMessage : IEvvofenViewModelBase, IModelParser<Evvofen.ObvoRa.Model.VisScreenMessage>, ICloneable<IVisScreenMessage>
    {
        string MessageURL { get; set; }
        string Format { get; set; }
        int? Count { get; set; }
        int? Priority { get; set; }
        int? HoldTime { get; set; }
        int? RefreshRate { get; set; }
        IVisScreen ParentScreen { get; }
        int ID { get; set; }
    }
}
