using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// The whole configuration of a T112 frame (GET /); no caller reads its fields.
    /// </summary>
    [DataContract]
    public class T112
    {
    }
}
