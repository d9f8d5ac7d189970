/*
 * Extends the version record with a service name fixed at construction, plus a directory,
 * executable and last refresh time that are set afterwards and may stay null.
 */
using System;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Data
{
  [DataContract]
  public class FileSystemServiceVersion : VersionInfo
  {
    public FileSystemServiceVersion(String productName, String serviceName)
      : base(productName)
    {
      this.ServiceName = serviceName;
    }

    [DataMember]
    public String ServiceName { get; private set; }

    [DataMember]
    public String ServiceDirectory { get; set; }

    [DataMember]
    public String ServiceExe { get; set; }

    [DataMember]
    public DateTime? LastRefreshTime { get; set; }
  }
}
