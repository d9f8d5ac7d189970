/*
 * Holds one configuration entry's id, description, text value and selection state, plus lists of
 * XML elements and JSON tokens, as properties that raise change notifications when they are set.
 */
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

using System.Xml.Linq;

namespace Evvofen.Discover.ViewModels.Operations
{
    public class ConfigEntryViewModel : ReactiveObject
    {
        [Reactive]
        public string Id { get; set; }
        [Reactive]
        public string Description { get; set; }
        [Reactive]
        public string Value { get; set; }

        [Reactive]
        public bool IsSelected { get; set; }
        [Reactive]
        public bool Selectable { get; set; }

        [Reactive]
        public List<XElement> ValueElements { get; set; }

        [Reactive]
        public List<JToken> JsonValueElements { get; set; }
    }
}
