/*
 * Base for event decoders: it reuses the inherited reply decoding and exposes an event ID through
 * an overridable property.
 */
using Evvofen.Garrinor.I24.Types;
using System.Collections.Generic;

namespace Evvofen.Garrinor.I24
{
    public abstract class i24EventInterpreter : i24Interpreter
    {
        protected i24EventInterpreter()
        {
            replyTypeList = new List<i24Parameter>();
        }

        public virtual aesEVENT_ID EventID { get; protected set; }
    }
}
