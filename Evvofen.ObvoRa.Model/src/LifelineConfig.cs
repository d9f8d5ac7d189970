/*
 * Wraps the list of RemoteVacsSystem entries. A null list is omitted, but an empty list is
 * written.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "LifelineConfig")]
    public class LifelineConfig
	{
		[DataMember(EmitDefaultValue = false)]
		public List<RemoteVacsSystem> RemoteSystems { get; set; }
	}
}
