/*
 * A menu prompt holding child navigation items and optional greeting audio. A null children
 * sequence leaves Children null. Otherwise the items are copied into a new list, and an empty
 * input gives an empty list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://vendor.example/")]
    public class NavigationPrompt : Prompt
    {
        public NavigationPrompt(IEnumerable<NavigationItem> children) : this(children, null) { }

        public NavigationPrompt(IEnumerable<NavigationItem> children, string greetingAudio)
            : base(greetingAudio)
        {
            if (children != null)
            {
                Children = new List<NavigationItem>(children);
            }
        }

        [DataMember]
        public List<NavigationItem> Children { get; private set; }
    }
}
