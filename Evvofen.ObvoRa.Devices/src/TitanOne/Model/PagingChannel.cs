using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// One paging channel of the page supervisor (/pagesupervisor/pagingchannels/{Id}); written from
    /// its callers. Unset levels are left out of a post, so a post changes only what it sets.
    /// </summary>
    [DataContract]
    public class PagingChannel
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public double? BgmLevel { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public double? OverallLevel { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public double? PageLevel { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? PageOnOff { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? PriorityOnOff { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? DuckMode { get; set; }
    }

    /// <summary>
    /// The page supervisor (/pagesupervisor) and its paging channels.
    /// </summary>
    [DataContract]
    public class PageSupervisor
    {
        [DataMember]
        public List<PagingChannel> Pagingchannels { get; set; }
    }
}
