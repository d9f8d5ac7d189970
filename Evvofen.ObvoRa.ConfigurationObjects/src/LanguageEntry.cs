/*
 * Holds one language entry (code, description, numeric code and a PDRP flag) and copies it to and
 * from Model.LanguageEntry. Only the flag can be set from outside; the other values come from the
 * four-argument constructor or ParseModel, and no property raises change notifications.
 */
using Evvofen.ObvoRa.Model;
using COMIM = Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using GUITools = Evvofen.GUI.Tools;
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.GUI.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public class LanguageEntry : GUITools.EvvofenViewModelBase, ILanguageEntry, IModelParser<Model.LanguageEntry>
    {
        #region ctor
        public LanguageEntry(string langCode,string langDescription,int evvofenCode,bool pdrpEnabled)
        {
            this.LangCode = langCode;
            this.LangDescription = langDescription;
            this.EVVOFENCode = evvofenCode;
            this.PDRPEnabled = pdrpEnabled;
        }

        /// <summary>
        /// Leaves strings null, the code 0 and the flag false until ParseModel fills them.
        /// </summary>
        public LanguageEntry()
        {
        }
        #endregion
        #region Implementation of EvvofenViewModelBase

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get { yield break; }
        }

        public override string DisplayString
        {
            // Description "English" with code 1 gives "English - 1".
            get { return $"{this.LangDescription} - {this.EVVOFENCode}"; }
        }
        #endregion

        #region Implementation of ILanguageEntry

        public string LangCode { get; private set; }

        public string LangDescription { get; private set; }

        public int EVVOFENCode { get; private set; }

        /// <summary>
        /// The only publicly settable property; as a plain auto-property it raises no change
        /// notification.
        /// </summary>
        public bool PDRPEnabled { get; set; }
        #endregion

        #region Implementation of IModelParser

        public void ApplyToModel(Model.LanguageEntry model)
        {
            // The model uses different names: LangDescription maps to Description and LangCode to
            // LanguageCode.
            model.Description = this.LangDescription;
            model.EVVOFENCode = this.EVVOFENCode;
            model.LanguageCode = this.LangCode;
            model.PDRPEnabled = this.PDRPEnabled;
        }

        public void ParseModel(Model.LanguageEntry model)
        {
            this.LangDescription = model.Description;
            this.EVVOFENCode = model.EVVOFENCode;
            this.LangCode = model.LanguageCode;
            this.PDRPEnabled = model.PDRPEnabled;
        }

        #endregion
    }
}
