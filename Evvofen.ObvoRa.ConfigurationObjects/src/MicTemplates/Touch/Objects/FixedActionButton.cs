/*
 * Binds a button to one action from the parent system's action list, chosen by the ID given at
 * construction.
 */
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects
{
    public sealed class FixedActionButton : ActionButton
    {
        private readonly int actionId;

        public bool IsIntercom
        {
            get
            {
                return ButtonAction?.Type == ActionTypes.ButtonIntercom;
            }
        }

        public bool IsMonitor
        {
            get
            {
                return ButtonAction?.Type == ActionTypes.ButtonMonitor;
            }
        }

        public FixedActionButton(ITouchMicTemplatePage page, int actionId) : base(page, false)
        {
            this.actionId = actionId;
        }

        public override VACSAction ButtonAction
        {
            // The action is looked up on every read, so it follows changes to the list and is null
            // when no action has the ID; IsIntercom and IsMonitor then read false.
            get { return ParentSystem?.ActionList?.FirstOrDefault(a => a.ID == this.actionId); }

            set
            {
            }
        }
    }
}
