/*
 * Declares an event that owns both actions and an image. It keeps action IDs beside the actions
 * from IActionOwner, along with a selected action, image addresses, acknowledgement and console
 * flags, and a read-only default short identifier with its brush.
 */
using GalaSoft.MvvmLight.Messaging;
using Evvofen.ObvoRa.Types;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Media;
using System;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    public interface IEvent : IActionOwner, IImageOwner, IModelParser<Model.Event>
    {
        IList<int> ActionIDs { get; set; }

        string HostAbsoluteAddress { get; }
        Uri ImageUri { get; }
        Uri ClientUri { get; }

        int ID { get; set; }

        string Description { get; set; }

        bool ShowOnPagingConsole { get; set; }

        bool RequiresAcknowledgement { get; set; }
        VACSAction CurrentlySelectedAction { get; set; }

        Brush DefaultShortIdentifierColor { get; }

        string DefaultShortIdentifier { get; }
    }
}
