/*
 * Holds one mutable status entry: when it occurred, which device it concerns, its message and
 * whether it is an error.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using DynamicData.Binding;
using System.Windows.Forms;
using Evvofen.Discover.Models;
using Evvofen.Discover.Repositories;
using Evvofen.ObvoRa.Logging;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using File = System.IO.File;

namespace Evvofen.Discover.ViewModels
{
    public class StatusEventViewModel
    {
        /// <summary>
        /// Defaults to the local time at which the instance is created, unless a caller sets it.
        /// </summary>
        public DateTime TimeOccurred { get; set; } = DateTime.Now;
        public string DeviceDescription { get; set; }
        public string Message { get; set; }
        public bool IsError { get; set; }
    }
}
