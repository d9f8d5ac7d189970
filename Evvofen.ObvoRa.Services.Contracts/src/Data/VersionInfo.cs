/*
 * Holds a product name fixed at construction plus an optional version and revision date; KnownType
 * lets a FileSystemServiceVersion travel where a VersionInfo is declared.
 */
using System;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Data
{
  [DataContract]
  [KnownType(typeof(FileSystemServiceVersion))]
  public class VersionInfo
  {
    public VersionInfo(String productName)
    {
      this.ProductName = productName;
    }

    [DataMember]
    public String ProductName { get; private set; }

    [DataMember]
    public String Version { get; set; }

    [DataMember]
    public DateTime? RevisionDate { get; set; }
  }
}
