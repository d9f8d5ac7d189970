using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Helpers
{
    /// <summary>
    /// Removes an entity from its system together with what depends on it: an action leaves its
    /// owner and the system's action list; a user group or mic password leaves its list, and the
    /// system then drops the references that no longer resolve.
    /// </summary>
    public static class EntityDeletionHelper
    {
        public static void RemoveAction(VACSAction action)
        {
            if (action == null)
                return;

            var system = action.ParentSystem;
            action.Parent?.RemoveAction(action);
            if (system?.ActionList != null && system.ActionList.Contains(action))
                system.ActionList.Remove(action);
        }

        public static void RemoveUserGroup(IUserGroup group)
        {
            var system = group?.ParentSystem;
            if (system?.GroupList == null || !system.GroupList.Contains(group))
                return;

            system.GroupList.Remove(group);
            (system as VACS)?.CleanupReferences();
        }

        public static void RemoveMicPassword(IMicPassword password)
        {
            var system = password?.ParentSystem;
            if (system?.MicPasswordList == null || !system.MicPasswordList.Contains(password))
                return;

            system.MicPasswordList.Remove(password);
            (system as VACS)?.CleanupReferences();
        }
    }
}
