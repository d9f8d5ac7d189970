/*
 * Holds two feature flags as a view model and derives from them a list of enabled feature names
 * and a comma-joined display string. Each flag setter notifies only on a real change, and then
 * also notifies FeatureList and DisplayString, since both are recomputed from the flags on every
 * read.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.Model;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public class VacsFeatures : EvvofenViewModelBase, IVacsFeatures
    {
        bool safe;
        bool ciscoSpark;

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }
        /// <summary>
        /// Display string of all features in use,
        /// or None if no features are used
        /// </summary>
        public override string DisplayString
        {
            get
            {
                // For example, both flags set give "SAFE,Cisco Spark" with no space after the
                // comma, and neither set gives "None".
                return String.Join(",",FeatureList);
            }
        }

        public IEnumerable<string> FeatureList
        {
            get
            {
                // Tracks whether any flag yielded a name, so "None" is produced only when both
                // flags are off.
                bool none = true;
                if (SAFE)
                {
                    yield return "SAFE";
                    none = false;
                }
                if (CiscoSpark)
                {
                    yield return "Cisco Spark";
                    none = false;
                }

                if(none == true)
                {
                    yield return "None";
                }
            }
        }

        public bool SAFE
        {
            get { return safe; }
            set
            {
                // Skipping unchanged values avoids sending bindings notifications when nothing
                // changed.
                if(safe != value)
                {
                    safe = value;
                    RaisePropertyChanged(() => SAFE);
                    RaisePropertyChanged(() => FeatureList);
                    RaisePropertyChanged(() => DisplayString);
                }
            }
        }
        public bool CiscoSpark
        {
            get { return ciscoSpark; }
            set
            {
                if(ciscoSpark != value)
                {
                    ciscoSpark = value;
                    RaisePropertyChanged(() => CiscoSpark);
                    RaisePropertyChanged(() => FeatureList);
                    RaisePropertyChanged(() => DisplayString);
                }
            }
        }
    }
}
