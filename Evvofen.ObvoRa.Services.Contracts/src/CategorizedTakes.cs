/*
 * Carries a list of integer takes tagged with a language string; both constructors copy the input
 * and reject a null sequence. The one-argument form uses an empty string, not null, for the
 * language.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts
{
    [DataContract(Namespace = "http://vendor.example/")]
    public class CategorizedTakes
    {
        public CategorizedTakes(IEnumerable<int> takes)
            : this(takes, "")
        { }

        public CategorizedTakes(IEnumerable<int> takes, string language)
        {
            if (takes == null)
            {
                throw new ArgumentNullException("takes");
            }

            Language = language;
            // Copies the sequence into a new list, so later changes to the caller's collection
            // don't reach this object.
            Takes = new List<int>(takes);
        }

        [DataMember]
        public string Language { get; private set; }

        [DataMember]
        public List<int> Takes { get; private set; }
    }
}
