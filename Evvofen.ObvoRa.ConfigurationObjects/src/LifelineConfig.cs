/*
 * View model for a lifeline configuration that holds a list of remote systems, with commands to
 * add and remove them and the current selection. The add and remove commands read the list and the
 * selection to decide whether they can run, so any change to the selection re-queries both.
 * ParseModel fills the list from a model through the RemoteSystems setter, and ApplyToModel writes
 * the list back as fresh model objects. The add command allows at most one remote system, while a
 * parsed model may supply any number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using ILifelineConfig = Evvofen.ObvoRa.ConfigurationObjects.Interfaces.ILifelineConfig;
using IRemoteVACSSystem = Evvofen.ObvoRa.ConfigurationObjects.Interfaces.IRemoteVACSSystem;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public class LifelineConfig : EvvofenViewModelBase, ILifelineConfig, IModelParser<Evvofen.ObvoRa.Model.LifelineConfig>
    {
        public LifelineConfig()
        {
            // Each command is bound to a private action and its availability check; availability
            // is re-queried by RaiseCanExecuteChanged calls elsewhere in the class.
            AddRemoteSystemCommand = new GalaSoft.MvvmLight.Command.RelayCommand(AddRemoteSystem, CanAddRemoteSystem, false);
            RemoveRemoteSystemCommand= new GalaSoft.MvvmLight.Command.RelayCommand(RemoveRemoteSystem, CanRemoveRemoteSystem, false);
        }

        /// <summary>
        /// Yields no child view models, so the remote systems are not reported to the base as owned
        /// objects.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get { yield break; }
        }

        private ObservableCollection<IRemoteVACSSystem> _remoteSystems =
            new ObservableCollection<IRemoteVACSSystem>();

        public IList<IRemoteVACSSystem> RemoteSystems

        {
            get { return _remoteSystems; }
            set
            {
                // This is a reference comparison; assigning the current collection again does
                // nothing.
                if ((object)_remoteSystems == value) return;
                // A non-null value is copied into a new ObservableCollection, so later changes to
                // the caller's list do not reach this object.
                _remoteSystems = value != null ? new ObservableCollection<IRemoteVACSSystem>(value) : null;
                RaisePropertyChanged(()=>RemoteSystems);
            }
        }

        private IRemoteVACSSystem _currentlySelectedRemoteSystem;

        public IRemoteVACSSystem CurrentlySelectedRemoteSystem
        {
            get { return _currentlySelectedRemoteSystem; }
            set
            {
                // Reassigning the same system skips the notifications. A real change also
                // re-queries both commands, because their availability depends on the selection.
                if (value == _currentlySelectedRemoteSystem) return;
                _currentlySelectedRemoteSystem = value;
                RaisePropertyChanged(()=>CurrentlySelectedRemoteSystem);
                (RemoveRemoteSystemCommand as GalaSoft.MvvmLight.Command.RelayCommand)?.RaiseCanExecuteChanged();
                (AddRemoteSystemCommand as GalaSoft.MvvmLight.Command.RelayCommand)?.RaiseCanExecuteChanged();
            }
        }

        public ICommand AddRemoteSystemCommand { get; }

        #region AddRemoteSystemCommand

        /// <summary>
        /// The new system is selected at once, so the remove command becomes available without
        /// another click.
        /// </summary>
        private void AddRemoteSystem()
        {
            var newRemoteSystem = new RemoteVACSSystem();
            RemoteSystems.Add(newRemoteSystem);
            CurrentlySelectedRemoteSystem = newRemoteSystem;
            (AddRemoteSystemCommand as GalaSoft.MvvmLight.Command.RelayCommand)?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Limits the list to one entry through this command: with 0 systems it returns true, and
        /// after one add it returns false.
        /// </summary>
        private bool CanAddRemoteSystem()
        {
            return RemoteSystems.Count < 1;
        }
        #endregion

        public ICommand RemoveRemoteSystemCommand { get; }

        #region RemoveRemoteSystemCommand

        /// <summary>
        /// This is async void because it awaits the user's confirmation. Nothing changes if no
        /// system is selected or the user declines.
        /// </summary>
        private async void RemoveRemoteSystem()
        {
            if (CurrentlySelectedRemoteSystem != null &&
                await Messages.UserVerifyDeletion($"System {CurrentlySelectedRemoteSystem.SystemNumber}"))
            {
                // The index is read before removal so that a neighbour can be selected afterwards.
                var itemIndex = RemoteSystems.IndexOf(CurrentlySelectedRemoteSystem);
                RemoteSystems.Remove(CurrentlySelectedRemoteSystem);
                if (RemoteSystems.Any())
                {
                    // Clamping keeps the selection in range. With 3 systems, removing index 2
                    // leaves Count 2 and selects Min(1, 2) = 1. Removing index 0 selects Min(1, 0)
                    // = 0, which is the former second entry.
                    CurrentlySelectedRemoteSystem = RemoteSystems[Math.Min(RemoteSystems.Count - 1, itemIndex)];
                }
                else
                {
                    CurrentlySelectedRemoteSystem = null;
                }
            }

        }

        private bool CanRemoveRemoteSystem()
        {
            return CurrentlySelectedRemoteSystem != null;
        }
        #endregion

        public override string DisplayString => "Lifeline Config";

        public void ParseModel(Evvofen.ObvoRa.Model.LifelineConfig model)
        {
            // A model without a list leaves the current remote systems untouched.
            if (model.RemoteSystems == null)
                return;

            var remoteSystems = new List<IRemoteVACSSystem>();

            foreach (var remoteSystem in model.RemoteSystems)
            {
                var newRemoteVacsSystem =
                    new RemoteVACSSystem();
                newRemoteVacsSystem.ParseModel(remoteSystem);
                remoteSystems.Add(newRemoteVacsSystem);
            }

            // Assigning through the setter copies the list and raises the change notification.
            RemoteSystems = remoteSystems;
        }


        public void ApplyToModel(Evvofen.ObvoRa.Model.LifelineConfig model)
        {
            // Returning early here leaves the model's existing list as it is.
            if (RemoteSystems == null)
                return;
            var remoteSystemModels = new List<Evvofen.ObvoRa.Model.RemoteVacsSystem>();
            foreach (var remoteSystem in RemoteSystems)
            {
                var newRemoteVacsSystemModel = new Evvofen.ObvoRa.Model.RemoteVacsSystem();
                remoteSystem.ApplyToModel(newRemoteVacsSystemModel);
                remoteSystemModels.Add(newRemoteVacsSystemModel);
            }

            // The model's list is replaced whole, never merged, so entries the model held before
            // are dropped.
            model.RemoteSystems = remoteSystemModels;
        }
    }
}
